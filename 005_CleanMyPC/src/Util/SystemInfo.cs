using System;
using System.Globalization;

namespace CleanMyPC.Util
{
    /// <summary>
    /// A one-line description of the system the program runs on, for the logs.
    /// </summary>
    public class SystemInfo
    {
        public static SystemInfo Current { get; } = new SystemInfo();

        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "OS: {0}; 64-bit OS: {1}; 64-bit process: {2}; processors: {3}; CLR: {4}; UI culture: {5}",
                Environment.OSVersion,
                Environment.Is64BitOperatingSystem,
                Environment.Is64BitProcess,
                Environment.ProcessorCount,
                Environment.Version,
                CultureInfo.InstalledUICulture.Name);
        }
    }
}
