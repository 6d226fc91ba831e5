namespace Alvario.Common.Helper.RecycleBin
{
    /// <summary>
    /// What is known of a file that went to the recycle bin.
    /// </summary>
    public static class RecycledFileInfo
    {
        /// <summary>
        /// The extension of a shortcut file.
        /// </summary>
        public const string LnkFileExtension = ".lnk";
    }
}
