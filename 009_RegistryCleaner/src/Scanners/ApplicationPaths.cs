using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    /// <summary>
    /// Reports App Paths entries whose program file or search folder cannot be found.
    /// </summary>
    sealed class ApplicationPaths : BaseScanner {
        private static readonly string ScanerValue = @"Application Paths";
        public override string ScannerName => @"Clearing of Invalid Application Paths";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public ApplicationPaths(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths");
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\App Paths"));
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning " + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    retState &= ScanAppPaths(helpfulClass.OpenRegKey(path));
                }
                catch (System.Security.SecurityException) { }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanAppPaths(RegistryKey keyAppPaths) {
            if (keyAppPaths == null)
                return false;
            foreach (string exeName in keyAppPaths.GetSubKeyNames()) {
                RegistryScannerMasterClass.WaitWhilePause();
                RegistryKey keyExe = keyAppPaths.OpenSubKey(exeName);
                if (keyExe == null) continue;
                PathChanged(keyExe);
                // The default value is the program itself; Path holds folders searched for its
                // libraries, separated by semicolons.
                string exePath = keyExe.GetValue(string.Empty) as string;
                string folders = keyExe.GetValue(@"Path") as string;
                keyExe.Close();
                bool missing = !string.IsNullOrEmpty(exePath) && !HelpfulClassBase.FileExists(exePath);
                if (!missing && !string.IsNullOrEmpty(folders)) {
                    foreach (string folder in folders.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)) {
                        missing |= !HelpfulClassBase.FileExists(folder);
                    }
                }
                if (missing)
                    helpfulClass.AddNewRegKeyError(ScanersEnum.ApplicationPaths, ScanerValue, RegErrorTypes.NotExistingFile, keyAppPaths + @"\" + exeName, exeName);
            }
            keyAppPaths.Close();
            return true;
        }
    }
}
