namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Where Safari keeps its extensions, below a user's application data folders, and the info
    /// file inside an extension folder.
    /// </summary>
    public static class SafariHelpers
    {
        public const string PathToExtensions = @"Apple Computer\Safari\Extensions";

        public const string PathToInfo = @"\Info.plist";
    }
}
