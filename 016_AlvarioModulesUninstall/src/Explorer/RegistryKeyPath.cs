using System;
using Microsoft.Win32;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Opens and deletes keys named by their full path, e.g. "HKEY_CURRENT_USER\Software\X". The
    /// 64-bit view is used, so the 32-bit keys are reached through their WOW6432Node path.
    /// </summary>
    internal static class RegistryKeyPath
    {
        public static bool IsRegistryPath(string path)
        {
            return path != null && path.StartsWith("HKEY_", StringComparison.OrdinalIgnoreCase);
        }

        public static RegistryKey Open(string path, bool writable)
        {
            var baseKey = OpenBaseKey(path, out string subKey);
            return baseKey == null || subKey.Length == 0 ? null : baseKey.OpenSubKey(subKey, writable);
        }

        public static bool Exists(string path)
        {
            using (var key = Open(path, false))
            {
                return key != null;
            }
        }

        public static void Delete(string path)
        {
            var baseKey = OpenBaseKey(path, out string subKey);
            if (baseKey != null && subKey.Length > 0)
            {
                baseKey.DeleteSubKeyTree(subKey, false);
            }
        }

        private static RegistryKey OpenBaseKey(string path, out string subKey)
        {
            subKey = string.Empty;
            if (!IsRegistryPath(path))
            {
                return null;
            }

            int separator = path.IndexOf('\\');
            subKey = separator < 0 ? string.Empty : path.Substring(separator + 1).Trim('\\');
            switch ((separator < 0 ? path : path.Substring(0, separator)).ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE":
                    return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                case "HKEY_CURRENT_USER":
                    return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                case "HKEY_USERS":
                    return RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64);
                case "HKEY_CLASSES_ROOT":
                    return RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                default:
                    return null;
            }
        }
    }
}
