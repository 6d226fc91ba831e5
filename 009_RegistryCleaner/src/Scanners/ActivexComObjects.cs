using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    /// <summary>
    /// Reports COM classes whose in-process or local server names a file that cannot be found.
    /// </summary>
    sealed class ActivexComObjects : BaseScanner {
        private static readonly string ScanerValue = @"ActiveX and COM Objects";
        public override string ScannerName => @"Clearing of Invalid ActiveX and COM Objects";

        private static readonly string[] ServerKeys = { @"InprocServer32", @"LocalServer32" };

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public ActivexComObjects(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"HKEY_CLASSES_ROOT\CLSID");
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Classes\CLSID"));
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning " + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    retState &= ScanClasses(helpfulClass.OpenRegKey(path));
                }
                catch (System.Security.SecurityException) { }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanClasses(RegistryKey keyClasses) {
            if (keyClasses == null)
                return false;
            foreach (string classId in keyClasses.GetSubKeyNames()) {
                RegistryScannerMasterClass.WaitWhilePause();
                foreach (string serverKey in ServerKeys) {
                    RegistryKey keyServer = keyClasses.OpenSubKey(classId + @"\" + serverKey);
                    if (keyServer == null) continue;
                    PathChanged(keyServer);
                    string path = keyServer.GetValue(string.Empty) as string;
                    keyServer.Close();
                    // A server given by bare name is found on the search path, and one given with
                    // switches is resolved by GetPathAndArgs, as for startup entries.
                    if (string.IsNullOrEmpty(path) || HelpfulClassBase.FileExists(path)) continue;
                    string filePath, fileArgs;
                    if (HelpfulClass.GetPathAndArgs(path, out filePath, out fileArgs)) continue;
                    // The whole class key is reported, so a fix removes the class with its server.
                    helpfulClass.AddNewRegKeyError(ScanersEnum.ActivexComObjects, ScanerValue, RegErrorTypes.NotExistingFile, keyClasses + @"\" + classId, classId);
                    break;
                }
            }
            keyClasses.Close();
            return true;
        }
    }
}
