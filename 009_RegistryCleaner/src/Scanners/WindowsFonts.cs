/*
 * Checks each value under the Fonts key. The value's string data must name an existing file,
 * either as given or relative to the fonts folder that GetSpecialFolderPath returns for
 * CSIDL_FONTS. Any other value is recorded by its value name.
 */
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using Common;

namespace RegistryCleaner.Scanners{
	sealed class WindowsFonts : BaseScanner {
		private static readonly string ScanerValue = @"Invalid Windows Fonts";
		public override string ScannerName => @"Clearing of Invalid Windows Fonts";

        private readonly IHelpfulClass helpfulClass;
        private List<string> scanPaths;
        private List<string> ScanPaths => scanPaths ??= new List<string>();

        public WindowsFonts(IRegistryScannerMasterClass regScannerMasterClass, IHelpfulClass helpfulClass)
            : base(regScannerMasterClass) {
            this.helpfulClass = helpfulClass;
            ScanPaths.Add(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts");
        }

        public override bool StartScaning() {
            bool retState = true;
            Logger.Log(@"Started scaning " + ScanerValue);
            foreach (string path in ScanPaths) {
                RegistryScannerMasterClass.WaitWhilePause();
                try {
                    retState &= ScanForInvalidFonts(helpfulClass.OpenRegKey(path));
                }
                catch (System.Security.SecurityException) {
                    retState = false;
                }
                catch { 
                    retState = false; 
                }
            }
            Logger.Log(@"Completed scaning " + ScanerValue);
            return retState;
        }

        private bool ScanForInvalidFonts(RegistryKey keyFonts) {
            // A missing key or an empty fonts folder path makes the scan fail without examining
            // any values.
            if(keyFonts == null)
                return false;
			string path = HelpfulClass.GetSpecialFolderPath(CSIDL.CSIDL_FONTS);
			if(string.IsNullOrEmpty(path))
				return false;
            string[] valuesNames = keyFonts.GetValueNames();
            foreach (string valueName in valuesNames) {
                RegistryScannerMasterClass.WaitWhilePause();
                PathChanged(keyFonts, valueName);

                // Non-string data becomes null here and is skipped.
                string fontPath = keyFonts.GetValue(valueName) as string;
				if(string.IsNullOrEmpty(fontPath))
					continue;
				// Two tries: first the data as given, such as a full path, then the data appended
				// to the fonts folder. For example, "arial.ttf" is tried as "<Fonts>\arial.ttf".
				if(HelpfulClassBase.FileExists(fontPath))
					continue;
				if(File.Exists(string.Format(@"{0}\{1}",path, fontPath)))
					continue;
				helpfulClass.AddNewRegKeyError(ScanersEnum.WindowsFonts, ScanerValue, RegErrorTypes.NotExistingFile, keyFonts.ToString(), valueName, valueName);
            }
			return true;
        }
    }
}
