using Microsoft.Win32;

namespace SearchHelper.PrivacyFinder
{
    public static class RemovingHelper
    {
        /// <summary>
        /// Deletes a key given with its hive, such as "HKEY_CURRENT_USER\Software\X", with all its
        /// subkeys. A key that is not there counts as deleted; an unknown hive throws.
        /// </summary>
        public static void DeleteRegKey(string path)
        {
            string[] parts = path.Split(new[] { '\\' }, 2);

            GetHive(parts[0]).DeleteSubKeyTree(parts[1], false);
        }

        /// <summary>
        /// The hive of a long or short name, such as "HKEY_LOCAL_MACHINE" or "HKLM"; null when the
        /// name is none.
        /// </summary>
        public static RegistryKey GetHive(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    return Registry.ClassesRoot;
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    return Registry.LocalMachine;
                case "HKEY_USERS":
                case "HKU":
                    return Registry.Users;
                case "HKEY_CURRENT_CONFIG":
                case "HKCC":
                    return Registry.CurrentConfig;
                default:
                    return null;
            }
        }
    }
}
