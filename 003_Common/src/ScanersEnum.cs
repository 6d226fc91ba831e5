using System;

namespace Common
{
    /// <summary>
    /// The registry scanners, one flag each, so a set of them can be asked for at once. A
    /// RegistryError may take its scanner from the calling method's name, so the members carry the
    /// scanners' names.
    /// </summary>
    [Flags]
    public enum ScanersEnum
    {
        None = 0,
        ActivexComObjects = 1,
        ApplicationInfo = 2,
        ApplicationPaths = 4,
        ApplicationSettings = 8,
        SharedDLLs = 16,
        StartupFiles = 32,
        SystemDrivers = 64,
        UserMRUList = 128,
        WindowsFonts = 256,
        WindowsHelpFiles = 512,
        WindowsSounds = 1024
    }
}
