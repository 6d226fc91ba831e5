/*
 * Checks the sound files named by event scheme keys. The constructor walks every key under the
 * paths GetUsersSubKeyNames yields for AppEvents\Schemes\Apps and stores each key's full name.
 * StartScaning reopens each stored key and looks only at subkeys named exactly ".Current" or
 * ".Default". It records the subkey when its default value names a file that cannot be found. The
 * key list is built once, at construction.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
    sealed class WindowsSounds : BaseScanner {
		private static readonly string ScanerValue = @"Windows Sounds";
		public override string ScannerName => @"Clearing of Invalid Windows Sounds Events";

        readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public WindowsSounds(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            foreach (string path in HelpfulClass.GetUsersSubKeyNames(@"AppEvents\Schemes\Apps")) {
                RegistryKey keyResult = this.helpfulClass.OpenRegKey(path);
                if (keyResult == null)
                    continue;
                CreateScanPathes(keyResult);
            }
        }

        public override bool StartScaning() {
            // A single try covers the whole scan, so the first exception stops all remaining paths
            // and the scan returns false.
            try {
                Logger.Log(@"Started scaning "  + ScanerValue);
                foreach (string path in ScanPaths) {
                    // Paths are full key names from RegistryKey.Name, reopened here through
                    // the helper that resolves their hive.
                    RegistryKey keyAppEvent = helpfulClass.OpenRegKey(path);
                    if(keyAppEvent == null) continue;
                    foreach (string subKeyName in keyAppEvent.GetSubKeyNames()) {
                        RegistryScannerMasterClass.WaitWhilePause();
                        if (string.IsNullOrEmpty(subKeyName)) continue;
                        // The comparison is ordinal and case-sensitive, so a subkey named
                        // ".current" is skipped.
                        if (string.Compare(subKeyName, @".Current", StringComparison.Ordinal)!=0
                            && string.Compare(subKeyName, @".Default", StringComparison.Ordinal)!=0)
                            continue;
                        RegistryKey keySoundKey = keyAppEvent.OpenSubKey(subKeyName);
                        if (keySoundKey == null) continue;
                        PathChanged(keySoundKey);
                        // The empty name reads the key's default value, which holds the sound file
                        // path.
                        string soundPath = keySoundKey.GetValue(string.Empty) as string;
                        if (!string.IsNullOrEmpty(soundPath)) {
                            if (!HelpfulClassBase.FileExists(soundPath)) {
                                // The error uses a fixed "Register Path" label as its final
                                // argument instead of a value name.
                                helpfulClass.AddNewRegKeyError(ScanersEnum.WindowsSounds, ScanerValue, RegErrorTypes.NotExistingFile, keySoundKey.ToString(), @"Register Path");
                            }
                        }
                    }
                    keyAppEvent.Close();
                }
                Logger.Log(@"Completed scaning " + ScanerValue);
                return true;
            }
            catch {
                Logger.Log(@"Error while scaning " + ScanerValue);
                return false; 
            }
        }

        /// <summary>
        /// Depth-first recursion that adds each key before its children, at every depth. For
        /// example, Apps, then Apps\.Default, then its subkeys. Even the .Current and .Default keys
        /// are stored and are later scanned for subkeys of their own. The WaitWhilePause call here
        /// runs during construction.
        /// </summary>
        private void CreateScanPathes(RegistryKey parrent) {
            ScanPaths.Add(parrent.Name);
            foreach (string subKeyName in parrent.GetSubKeyNames()) {
                RegistryScannerMasterClass.WaitWhilePause();
                RegistryKey subKey = parrent.OpenSubKey(subKeyName);
                if (subKey == null)
                    continue;
                CreateScanPathes(subKey);
            }
        }
    }
}
