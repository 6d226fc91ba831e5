using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    /// <summary>
    /// Reports the vendor and application keys under Software that an uninstalled program left
    /// empty: no values and no subkeys.
    /// </summary>
    sealed class ApplicationSettings : BaseScanner {
        private static readonly string ScanerValue = @"Application Settings";
        public override string ScannerName => @"Clearing of Empty Application Settings";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public ApplicationSettings(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"HKEY_LOCAL_MACHINE\SOFTWARE");
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software"));
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning " + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    retState &= ScanEmptyKeys(helpfulClass.OpenRegKey(path), 2);
                }
                catch (System.Security.SecurityException) { }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        /// <summary>
        /// Walks the given number of levels below the key, vendor and then application.
        /// </summary>
        private bool ScanEmptyKeys(RegistryKey keyParent, int depth) {
            if (keyParent == null)
                return false;
            foreach (string subKeyName in keyParent.GetSubKeyNames()) {
                RegistryScannerMasterClass.WaitWhilePause();
                RegistryKey keySettings = keyParent.OpenSubKey(subKeyName);
                if (keySettings == null) continue;
                PathChanged(keySettings);
                // A key holding only its default value counts as holding a value.
                if (keySettings.SubKeyCount == 0 && keySettings.ValueCount == 0) {
                    helpfulClass.AddNewRegKeyError(ScanersEnum.ApplicationSettings, ScanerValue, RegErrorTypes.NotExistingFile, keySettings.ToString(), subKeyName);
                    keySettings.Close();
                }
                else if (depth > 1) {
                    ScanEmptyKeys(keySettings, depth - 1);
                }
                else {
                    keySettings.Close();
                }
            }
            keyParent.Close();
            return true;
        }
    }
}
