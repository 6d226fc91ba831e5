namespace CleanMyPC.Common
{
    /// <summary>
    /// Where the programs find their language files and what the installer recorded.
    /// </summary>
    public static class CleanMyPCPaths
    {
        /// <summary>
        /// The language files' folder, beside the program (the current folder once it starts).
        /// </summary>
        public const string sandrafolder = @"Languages\";

        /// <summary>
        /// The program's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string alvarioRunnPath = @"SOFTWARE\SelbeTo\CleanMyPC";
    }
}
