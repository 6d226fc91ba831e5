/*
 * Runs three independent checks over per-user history keys, and each check only records entries
 * through AddNewRegKeyError. ClearMuiCash tests value names that look like file paths.
 * ClearOpenSaveMru records every value it finds without testing it. ClearExplorerDocs decodes the
 * binary RecentDocs entries and looks for a matching shortcut in the Recent folder. StartScaning
 * calls the three in order and combines their results.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Common;

namespace RegistryCleaner.Scanners{

    sealed class UserMruLists : BaseScanner {
        private static readonly string ScanerValue = @"User MRU List";
        public override string ScannerName => @"Clearing of Invalid User MRU Lists";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public UserMruLists(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"software\microsoft\windows\currentversion\explorer\ComDlg32\LastVisitedMRU");
            ScanPaths.Add(@"Software\Microsoft\Windows\ShellNoRoam\MUICache");
        }

        public override bool StartScaning() {
            // Using an int with &= means all three checks always run, with no short-circuit.
            // Example: true, false, true gives 1, then 0, then 0, so the scan returns false.
            int result = 1;
            Logger.Log(@"Started scaning " + ScanerValue);
            result &= ClearMuiCash() ? 1 : 0;
            result &= ClearOpenSaveMru() ? 1 : 0;
            result &= ClearExplorerDocs() ? 1 : 0;
            Logger.Log(@"Completed scaning " + ScanerValue);
            return (result > 0);
        }

        /// <summary>
        /// Goes through each ScanPaths entry expanded by GetUsersSubKeyNames. Keys that fail to
        /// open are skipped and exceptions are swallowed per key, so the method always returns
        /// true.
        /// </summary>
        public bool ClearMuiCash() {
            foreach (string scanPath in ScanPaths) {
                foreach (string fullPath in HelpfulClass.GetUsersSubKeyNames(scanPath)) {
                    try {
                        RegistryKey keyMui = helpfulClass.OpenRegKey(fullPath);
                        if (keyMui == null) continue;
                        foreach (string valueName in keyMui.GetValueNames()) {
                            RegistryScannerMasterClass.WaitWhilePause();
                            // The LangID value and names starting with @ are never treated as file
                            // paths.
                            if (valueName == "LangID")
                                continue;
                            if (valueName.StartsWith("@"))
                                continue;
                            PathChanged(keyMui, valueName);

                            // Any name containing .dll or .exe is kept without a file check.
                            // Names with no backslash, such as MRU letters, are not file paths.
                            if (valueName.Contains(".dll") || !valueName.Contains("\\")
                                || valueName.Contains(".exe") || HelpfulClassBase.FileExists(valueName)) continue;

                            // A name with no backslash has already been skipped, so lastIndex is
                            // at least 0 here. If lastIndex is above 0, the error shows only the
                            // file name; for example, "C:\Tools\old.txt" shows "old.txt". A name
                            // that starts with a backslash keeps the whole name.
                            int lastIndex = valueName.LastIndexOf("\\", StringComparison.Ordinal);
                            RegErrorTypes errorType = RegErrorTypes.NotExistingFile;
                            if (lastIndex > 0) {
                                helpfulClass.AddNewRegKeyError(ScanersEnum.UserMRUList, ScanerValue, errorType, keyMui.ToString(), valueName, valueName.Substring(lastIndex + 1));
                            } else {
                                helpfulClass.AddNewRegKeyError(ScanersEnum.UserMRUList, ScanerValue, errorType, keyMui.ToString(), valueName, valueName);
                            }
                        }
                    }
                    catch { }
                }
            }
            return true;
        }

        /// <summary>
        /// Every value under every subkey is recorded as an error with no existence test. The key
        /// path is taken from keySubKey.Name rather than ToString.
        /// </summary>
        public bool ClearOpenSaveMru() {
            bool retState = true;
            foreach (string scanPath in HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSavePidlMRU")) {
                try {
                    RegistryKey keyOpenSaveMru = helpfulClass.OpenRegKey(scanPath);
                    // Returning here ends the method, so any remaining expanded paths are not
                    // scanned.
                    if (keyOpenSaveMru == null)
                        return false;
                    string[] subKeysNames = keyOpenSaveMru.GetSubKeyNames();
                    foreach (string subKeyName in subKeysNames) {
                        RegistryScannerMasterClass.WaitWhilePause();
                        RegistryKey keySubKey = keyOpenSaveMru.OpenSubKey(subKeyName);
                        if (keySubKey == null) continue;
                        var valuesNames = keySubKey.GetValueNames();
                        foreach (string valueName in valuesNames) {
                            RegistryScannerMasterClass.WaitWhilePause();
                            PathChanged(keySubKey, valueName);
                            helpfulClass.AddNewRegKeyError(ScanersEnum.UserMRUList, ScanerValue, RegErrorTypes.NotExistingFile, keySubKey.Name, valueName, valueName);
                        }
                    }
                }
                catch { retState = false; }
            }
            return retState;
        }

        public bool ClearExplorerDocs() {
            // Matches names made only of digits, such as "0" or "17", so a name like "MRUListEx"
            // is skipped.
            const string scanRglug = @"^\d+$";
            bool retState = true;
            foreach (string scanPath in HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Explorer\RecentDocs")) {
                try {
                    string recent = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                    RegistryKey keyRecentDocs = helpfulClass.OpenRegKey(scanPath);
                    if (keyRecentDocs == null )
                        return false;
                    foreach (string subKeyName in keyRecentDocs.GetSubKeyNames()) {
                        RegistryScannerMasterClass.WaitWhilePause();
                        RegistryKey keySubKey = keyRecentDocs.OpenSubKey(subKeyName);
                        if (keySubKey != null) {
                            foreach (string valueName in keySubKey.GetValueNames()) {
                                RegistryScannerMasterClass.WaitWhilePause();
                                if (!Regex.IsMatch(valueName, scanRglug)) continue;
                                PathChanged(keyRecentDocs, valueName);
                                // The binary value is decoded by ExtractUnicodeStringFromBinary,
                                // and an empty result is skipped.
                                string path = helpfulClass.ExtractUnicodeStringFromBinary(keySubKey.GetValue(valueName));
                                if (string.IsNullOrEmpty(path)) continue;
                                // The decoded name plus ".lnk" is looked up in the Recent folder.
                                // For example, "report.docx" is checked as
                                // "<Recent>\report.docx.lnk". The error shows the decoded name
                                // rather than the value name.
                                if (HelpfulClassBase.FileExists(string.Format("{0}\\{1}.lnk", recent, path))) continue;
                                helpfulClass.AddNewRegKeyError(ScanersEnum.UserMRUList, ScanerValue, RegErrorTypes.NotExistingFile, keySubKey.ToString(), valueName, path);
                            }
                        }
                    }
                }
                catch { retState = false; }
            }
            return retState;
        }
    }
}
