/*
 * Finds values in startup-related registry keys whose string data names a file that cannot be
 * found. The constructor fixes the key list once: first the plain paths, then whatever
 * HelpfulClass.GetUsersSubKeyNames yields for each policy and multimedia path, then Wow6432Node
 * copies of both groups. StartScaning opens each path through helpfulClass.OpenRegKey and hands
 * the key to ScanInvalidFiles. ScanInvalidFiles reports progress with PathChanged and records each
 * bad value through AddNewRegKeyError.
 */
using System.Collections.Generic;
using System.Security;
using Microsoft.Win32;
using Common;

namespace RegistryCleaner.Scanners{
    sealed class StartupFiles : BaseScanner {
        /// <summary>
        /// Used as the category label in the log lines and in every error this scanner records.
        /// </summary>
        private static readonly string ScanerValue = @"Missing Startup Files";
        public override string ScannerName => @"Clearing of Missing Startup Files";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        /// <summary>
        /// The list is created on first use. The constructor is the only place that fills it, so
        /// the order of scanning is the order of the Add calls.
        /// </summary>
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public StartupFiles(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\Run");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\RunOnce");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\RunOnceEx");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\RunOnce\Setup");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\RunOnceEx\Setup");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\Runservices");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
            ScanPaths.Add(@"Software\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders");
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Policies"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Multimedia\Audio Compression Manager\Priority"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Multimedia\Audio Compression Manager\Exclusive"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Multimedia\Video Compression Manager"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Multimedia\Drawing Compression Manager"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Background"));
            ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Extensions\Approved"));
            // The Wow6432Node copies are added only when both the OS and the running process
            // report 64-bit.
            if (HelpfulClass.IsWinX64 && HelpfulClass.Is64BitProcess) {
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnceEx");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce\Setup");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnceEx\Setup");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Runservices");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
                ScanPaths.Add(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders");
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Policies"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Multimedia\Audio Compression Manager\Priority"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Multimedia\Audio Compression Manager\Exclusive"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Multimedia\Video Compression Manager"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Multimedia\Drawing Compression Manager"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Background"));
                ScanPaths.AddRange(HelpfulClass.GetUsersSubKeyNames(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Shell Extensions\Approved"));
            }
        }

        /// <summary>
        /// Results are combined with &amp;=, so one failed path makes the whole result false, but
        /// the later paths are still scanned. A SecurityException on a path leaves the result as it
        /// was. Any other exception sets it to false. Example: results true, then a null key
        /// (false), then a SecurityException give false overall.
        /// </summary>
        public override bool StartScaning() {
            bool returnState = true;
            Logger.Log(@"Started scaning for "  + ScanerValue);
            foreach (string path in ScanPaths) {
                try {
                    returnState &= ScanInvalidFiles(helpfulClass.OpenRegKey(path));
                }
                catch (SecurityException) { }
                catch { returnState = false; }
            }
            Logger.Log(@"Completed scaning for " + ScanerValue);
            return returnState;
        }

        private bool ScanInvalidFiles(RegistryKey keyStartup) {
            // A key that could not be opened counts as a failure for StartScaning.
            if (keyStartup == null)
                return false;
            // RegistryKey.Name includes the hive prefix, so the match is made on the end of the
            // name and ignores case. Approved keys are closed and counted as success without
            // reading any of their values.
            if (keyStartup.Name.EndsWith(@"\Shell Extensions\Approved", System.StringComparison.OrdinalIgnoreCase)) {
                keyStartup.Close();
                return true;
            }
            bool retState = true;
            string[] valuesNames = keyStartup.GetValueNames();
            foreach (string valueName in valuesNames) {
                RegistryScannerMasterClass.WaitWhilePause();
                try {
                    object value = keyStartup.GetValue(valueName);
                    // DWORD, binary and multi-string data are skipped. A null value is not skipped
                    // here; it falls through to the empty-value report below.
                    if (value != null && !(value is string))
                        continue;
                    string path = value as string;
                    // An empty value is reported at once, with no file check.
                    if (string.IsNullOrEmpty(path)) {
                        helpfulClass.AddNewRegKeyError(ScanersEnum.StartupFiles, ScanerValue, RegErrorTypes.NotExistingFile, keyStartup.ToString(), valueName, valueName);
                        continue;
                    }
                    // Progress is reported only for values that hold non-empty string data.
                    PathChanged(keyStartup, valueName);
                    // When the whole string is not found as a file, for example data with
                    // arguments after the path, the string goes to HelpfulClass.GetPathAndArgs. An
                    // error is recorded only if that call returns false; its out values are not
                    // used here.
                    if (!HelpfulClassBase.FileExists(path)) {
                        string filePath, fileArgs;
                        if (!HelpfulClass.GetPathAndArgs(path, out filePath, out fileArgs)) {
                            helpfulClass.AddNewRegKeyError(ScanersEnum.StartupFiles, ScanerValue, RegErrorTypes.NotExistingFile, keyStartup.ToString(), valueName, valueName);
                        }
                    }
                }
                catch { retState = false; }
            }
            keyStartup.Close();
            return retState;
        }
    }
}
