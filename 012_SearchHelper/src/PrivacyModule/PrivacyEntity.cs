/*
 * Holds fixed details about one found application, set once by the constructor and read through
 * get-only properties, with search patterns grouped by kind of privacy information.
 */
using System.Collections.Generic;

namespace SearchHelper.PrivacyModule
{
    public class PrivacyEntity : IPrivacyEntity
    {
        public PrivacyEntity(string name, string processName, string installLocation,
            string version, bool isInstalled, string iconData,
            Dictionary<PrivacyFinder.PrivacyInfoType, List<PrivacySearchPattern>> searchPatterns)
        {
            Name = name;
            IsInstalled = isInstalled;
            // The version argument is exposed as BrowserVersion.
            BrowserVersion = version;
            ProcessName = processName;
            InstallLocation = installLocation;
            SearchPatterns = searchPatterns;
            IconData = iconData;
        }

        public string Name { get; }

        public string BrowserVersion { get; }

        public bool IsInstalled { get; }

        public string ProcessName { get; }

        public string InstallLocation { get; }

        public string IconData { get; }

        /// <summary>
        /// The caller's dictionary is kept by reference, so later changes to it show here.
        /// </summary>
        public Dictionary<PrivacyFinder.PrivacyInfoType, List<PrivacySearchPattern>> SearchPatterns { get; }
    }
}
