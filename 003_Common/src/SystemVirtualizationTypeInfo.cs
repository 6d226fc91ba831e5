using System.Management;

namespace Common
{
    public static class SystemVirtualizationTypeInfo
    {
        /// <summary>
        /// The system manufacturer that WMI reports, or null when there is none.
        /// </summary>
        public static string GetManufacturer()
        {
            foreach (ManagementObject mo in new ManagementObjectSearcher(@"root\CIMV2", "SELECT Manufacturer FROM Win32_ComputerSystem").Get())
                return mo["Manufacturer"]?.ToString();
            return null;
        }
    }
}
