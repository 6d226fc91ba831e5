namespace CleanMyPC.Common
{
    public static class PathsSoftware
    {
        /// <summary>
        /// The program's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string CleanMyPCRegistryPath = CleanMyPCPaths.alvarioRunnPath;
    }
}
