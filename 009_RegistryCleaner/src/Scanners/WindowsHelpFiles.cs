/*
 * Opens the keys named "uninstall" and "help" through helpfulClass.OpenRegKey and tests each
 * value, using its name and its string data together. A value is kept only when its data exists
 * and the name is found either on its own or combined with the data. Any other value is recorded
 * by its value name.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using Common;

namespace RegistryCleaner.Scanners{
	sealed class WindowsHelpFiles : BaseScanner {
		private static readonly string ScanerValue = @"Windows Help Files";
		public override string ScannerName => @"Clearing of Unused Windows Help Files";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public WindowsHelpFiles(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"uninstall");
            ScanPaths.Add(@"help");
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning "  + ScanerValue);
            foreach (string path in ScanPaths) {
                RegistryScannerMasterClass.WaitWhilePause();
                try {
                    if(path == null)
                        continue;
                    // ScanForMissingHelpFiles opens the key itself, so a failure to open counts
                    // against the result here.
                    retState &= ScanForMissingHelpFiles(path);
                }
                catch (System.Security.SecurityException) {
                    retState = false;
                }
                catch { retState = false; }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanForMissingHelpFiles(string scanPath) {

            RegistryKey keyHelpFiles = helpfulClass.OpenRegKey(scanPath);
            if (keyHelpFiles == null)
                return false;
			string[] valuesNames = keyHelpFiles.GetValueNames();
			foreach (string valueName in valuesNames) {
                RegistryScannerMasterClass.WaitWhilePause();
                string path = keyHelpFiles.GetValue(valueName) as string;
                // Progress is reported before the empty name and empty data checks, so skipped
                // values are shown too.
                PathChanged(keyHelpFiles, valueName);
                if(string.IsNullOrEmpty(valueName) == true)
					continue;
				if(string.IsNullOrEmpty(path) == true)
					continue;

				// Example: data "C:\Help" with name "app.hlp" is kept only if FileExists is true
				// for "C:\Help" and for either "app.hlp" or "C:\Help\app.hlp".
				if(HelpfulClassBase.FileExists(path) == true
						&& (HelpfulClassBase.FileExists(valueName) == true
								|| (HelpfulClassBase.FileExists(Path.Combine(path, valueName ?? string.Empty))==true)))
					continue;
				helpfulClass.AddNewRegKeyError(ScanersEnum.WindowsHelpFiles, ScanerValue, RegErrorTypes.NotExistingFile, keyHelpFiles.ToString(), valueName, valueName);
			}
			// Once the key has opened, the result is true however many errors were recorded.
			return true;
        }
    }
}
