namespace Common.Helper
{
    /// <summary>
    /// Process names of the program's executables.
    /// </summary>
    public static class ProcessNames
    {
        public const string CleanMyPc = "CleanMyPC";
    }
}
