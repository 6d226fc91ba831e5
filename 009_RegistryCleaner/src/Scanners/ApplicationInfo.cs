using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    /// <summary>
    /// Reports uninstall entries whose install folder or uninstaller no longer exists.
    /// </summary>
    sealed class ApplicationInfo : BaseScanner {
        private static readonly string ScanerValue = @"Application Info";
        public override string ScannerName => @"Clearing of Invalid Application Info";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public ApplicationInfo(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Uninstall"));
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning " + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    retState &= ScanApplications(helpfulClass.OpenRegKey(path));
                }
                catch (System.Security.SecurityException) { }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanApplications(RegistryKey keyUninstall) {
            if (keyUninstall == null)
                return false;
            foreach (string appName in keyUninstall.GetSubKeyNames()) {
                RegistryScannerMasterClass.WaitWhilePause();
                RegistryKey keyApp = keyUninstall.OpenSubKey(appName);
                if (keyApp == null) continue;
                PathChanged(keyApp);
                string folder = keyApp.GetValue(@"InstallLocation") as string;
                string uninstaller = keyApp.GetValue(@"UninstallString") as string;
                string displayName = keyApp.GetValue(@"DisplayName") as string;
                keyApp.Close();
                string filePath, fileArgs;
                bool folderMissing = !string.IsNullOrEmpty(folder) && !HelpfulClassBase.FileExists(folder);
                bool uninstallerMissing = !string.IsNullOrEmpty(uninstaller) && !HelpfulClassBase.FileExists(uninstaller)
                                          && !HelpfulClass.GetPathAndArgs(uninstaller, out filePath, out fileArgs);
                if (!folderMissing && !uninstallerMissing) continue;
                // The whole entry is reported, named as the uninstall list shows it.
                helpfulClass.AddNewRegKeyError(ScanersEnum.ApplicationInfo, ScanerValue, RegErrorTypes.NotExistingFile, keyUninstall + @"\" + appName,
                                               string.IsNullOrEmpty(displayName) ? appName : displayName);
            }
            keyUninstall.Close();
            return true;
        }
    }
}
