using Common;

namespace Singletons
{
    /// <summary>
    /// The running system's version, as SystemProfiler reads it.
    /// </summary>
    public static class OSVersionInfo
    {
        public static ReadableOSVersion OSVersion => SystemProfiler.OsVersion;
    }
}
