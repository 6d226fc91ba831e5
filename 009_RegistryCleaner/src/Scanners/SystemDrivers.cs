/*
 * Walks the single device-map key and tests each named value's string data as a registry path
 * below \Registry\Machine\. A value is recorded when that path cannot be opened under
 * HKEY_LOCAL_MACHINE.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    /// <summary>
    /// Reports video device map values whose string data names a registry key that does not exist.
    /// </summary>
    sealed class SystemDrivers : BaseScanner {
		private static readonly string ScanerValue = @"Missing System Drivers";
		public override string ScannerName => @"Clearing of Missing System Drivers";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public SystemDrivers(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"HARDWARE\DEVICEMAP\VIDEO");
        }

        /// <summary>
        /// A null key or any exception makes the result false. Otherwise ScanMissingDrivers returns
        /// true.
        /// </summary>
        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning "  + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    retState &= ScanMissingDrivers(helpfulClass.OpenRegKey(path));
                }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanMissingDrivers(RegistryKey keyDriver) {
            if (keyDriver == null)
                return false;
            string[] valuesNames = keyDriver.GetValueNames();
            foreach (string valueName in valuesNames) {
                RegistryScannerMasterClass.WaitWhilePause();
                // The unnamed default value is skipped.
                if (string.IsNullOrEmpty(valueName)) continue;
                string path = keyDriver.GetValue(valueName) as string;
                // Progress is reported before the data is checked, so empty and non-string values
                // are shown too.
                PathChanged(keyDriver, valueName);
                if (string.IsNullOrEmpty(path)) continue;
                if (RegistryPathExists(path)) continue;
                helpfulClass.AddNewRegKeyError(ScanersEnum.SystemDrivers, ScanerValue, RegErrorTypes.NotExistingFile, keyDriver.ToString(), valueName, valueName);
            }
            keyDriver.Close();
            // Once the key has opened, the result is true however many errors were recorded.
            return true;
        }

        /// <summary>
        /// Data without the \Registry\Machine\ prefix is treated as existing and is never reported.
        /// Example: "\Registry\Machine\System\X" opens "System\X" under HKLM, and a null result
        /// means the path is missing. The key that was opened is disposed by the using block.
        /// </summary>
        private static bool RegistryPathExists(string path) {
            const string prefix = @"\Registry\Machine\";
            if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) return true;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path.Substring(prefix.Length))) {
                return key != null;
            }
        }
    }
}
