namespace Alvario.Common.RegistryUtilities
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Flags the program keeps in its registry key, and the hibernation file. A name given without
    /// a path is a value of the program's key; a name that starts with a root key
    /// (HKEY_LOCAL_MACHINE\...) is a full path whose last part is the value.
    /// </summary>
    public class RegistryHelper
    {
        public const string CleanMyPCKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\SelbeTo\CleanMyPC";

        public const string PrivacyKeeperTutorial = "PrivacyKeeperTutorial";

        private const string PowerKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Power";

        /// <summary>
        /// HKEY_LOCAL_MACHINE, for callers that open their own keys.
        /// </summary>
        public readonly RegistryKey rkHKLM = Registry.LocalMachine;

        /// <summary>
        /// Writes the flag, creating the key if needed; false when it could not be written.
        /// </summary>
        public static bool SetDataValue(string name, bool value)
        {
            try
            {
                SplitName(name, out string key, out string valueName);
                Registry.SetValue(key, valueName, value.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A tutorial is shown until its flag says otherwise, so a missing flag reads true.
        /// </summary>
        public static bool CheckTutorialBoolValue(string name)
        {
            return ReadBool(name) ?? true;
        }

        /// <summary>
        /// A missing flag reads false.
        /// </summary>
        public static bool CheckBoolValue(string name)
        {
            return ReadBool(name) ?? false;
        }

        /// <summary>
        /// Removes a value of the program's key; false when it could not be removed.
        /// </summary>
        public static bool DeleteCleanMyPCValue(string valueName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CleanMyPCKey.Substring(CleanMyPCKey.IndexOf('\\') + 1), true))
                {
                    key?.DeleteValue(valueName, false);
                    return key != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Size in bytes of hiberfil.sys on the system drive, 0 when there is none.
        /// </summary>
        public long GetHiberfileSize()
        {
            try
            {
                string drive = Environment.GetEnvironmentVariable("SystemDrive") ?? "C:";
                var file = new FileInfo(drive + @"\hiberfil.sys");
                return file.Exists ? file.Length : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public bool IsHibernateFileEnabled()
        {
            try
            {
                return Convert.ToInt32(Registry.GetValue(PowerKey, "HibernateEnabled", 0) ?? 0) != 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns hibernation off, which makes Windows delete hiberfil.sys.
        /// </summary>
        public bool DeleteHibernateFile()
        {
            return RunPowerCfg("/hibernate off");
        }

        public bool EnableHibernateFile()
        {
            return RunPowerCfg("/hibernate on");
        }

        private static bool RunPowerCfg(string arguments)
        {
            try
            {
                var startInfo = new ProcessStartInfo("powercfg", arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool? ReadBool(string name)
        {
            try
            {
                SplitName(name, out string key, out string valueName);
                string text = Convert.ToString(Registry.GetValue(key, valueName, null));
                if (bool.TryParse(text, out bool value))
                {
                    return value;
                }

                return int.TryParse(text, out int number) ? number != 0 : (bool?)null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void SplitName(string name, out string key, out string valueName)
        {
            if (name.StartsWith("HKEY_", StringComparison.OrdinalIgnoreCase))
            {
                int last = name.LastIndexOf('\\');
                key = name.Substring(0, last);
                valueName = name.Substring(last + 1);
            }
            else
            {
                key = CleanMyPCKey;
                valueName = name;
            }
        }
    }
}
