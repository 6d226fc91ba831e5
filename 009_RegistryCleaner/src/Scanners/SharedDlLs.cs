using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    /// <summary>
    /// Reports shared library counters whose value name, the library's path, names a missing file.
    /// </summary>
    sealed class SharedDlLs : BaseScanner {
        private static readonly string ScanerValue = @"Shared DLLs";
        public override string ScannerName => @"Clearing of Missing Shared DLLs";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public SharedDlLs(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs");
            if (HelpfulClass.IsWinX64 && HelpfulClass.Is64BitProcess)
                ScanPaths.Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\SharedDLLs");
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning " + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    retState &= ScanMissingDlls(helpfulClass.OpenRegKey(path));
                }
                catch (System.Security.SecurityException) { }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanMissingDlls(RegistryKey keyDlls) {
            if (keyDlls == null)
                return false;
            foreach (string valueName in keyDlls.GetValueNames()) {
                RegistryScannerMasterClass.WaitWhilePause();
                if (string.IsNullOrEmpty(valueName)) continue;
                PathChanged(keyDlls, valueName);
                if (HelpfulClassBase.FileExists(valueName)) continue;
                helpfulClass.AddNewRegKeyError(ScanersEnum.SharedDLLs, ScanerValue, RegErrorTypes.NotExistingFile, keyDlls.ToString(), valueName, valueName);
            }
            keyDlls.Close();
            return true;
        }
    }
}
