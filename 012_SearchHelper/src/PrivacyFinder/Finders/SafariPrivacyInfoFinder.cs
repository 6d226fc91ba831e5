/*
 * Sets up the privacy finder for Safari. It queries the uninstall list in the local-machine and
 * app-paths scopes for install state, version and location, then registers where Safari keeps its
 * cache, cookies, history and per-site preferences. Each location is a pattern containing %GUID
 * and %CURRUSER placeholders. The cache entry uses the FileDirect type and the others use
 * FileRecursive, which InfoPath.Remove sends to different RemovingHelper calls. GetHolderProgram
 * returns the holder built here without changing it.
 */
using Common.Helpers.UninstallList;


using SearchHelper.ExtensionModule.Finders;
using SearchHelper.PrivacyFinder.PrivacyPath;

namespace SearchHelper.PrivacyFinder.Finders
{
    public class SafariPrivacyInfoFinder : PrivacyInfoFinderBase
    {
        public SafariPrivacyInfoFinder()
        {
            // The two scope flags are combined, so both scopes are consulted in one lookup.
            var localVersionBrowser = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Safari, UninstallListScopeType.LocalMachine | UninstallListScopeType.AppPaths);

            IsInstalled = localVersionBrowser.IsInstalled;
            VersionBrowser = localVersionBrowser.Version;

            _extensionHolder = new ExtensionHolder
            {
                Name = "Safari",
                ProcessName = "Safari",
                InstallLocation = localVersionBrowser.InstallLocation
            };

            // Each info type maps to an array because one kind of data, such as History, can span
            // several files.
            _locationPatterns.Add(PrivacyInfoType.Cache, new InfoPath[]
            {
                new InfoPath(InfoPathType.FileDirect, @"%GUID\Users\%CURRUSER\AppData\Local\Apple Computer\Safari\Cache.db"),
            });

            _locationPatterns.Add(PrivacyInfoType.Cookies, new InfoPath[]
            {
                new InfoPath(InfoPathType.FileRecursive, @"%GUID\Users\%CURRUSER\AppData\Roaming\Apple Computer\Safari\Cookies\Cookies.plist"),
            });

            _locationPatterns.Add(PrivacyInfoType.History, new InfoPath[]
            {
                new InfoPath(InfoPathType.FileRecursive, @"%GUID\Users\%CURRUSER\AppData\Roaming\Apple Computer\Safari\History.plist"),
                new InfoPath(InfoPathType.FileRecursive, @"%GUID\Users\%CURRUSER\AppData\Roaming\Apple Computer\Safari\History.plist.lockdown"),
            });

            _locationPatterns.Add(PrivacyInfoType.Authorization, new InfoPath[]
            {
                new InfoPath(InfoPathType.FileRecursive, @"%GUID\Users\%CURRUSER\AppData\Roaming\Apple Computer\Safari\PerSitePreferences.db"),
            });
        }

        private static readonly string applicationName = "Safari";
        private readonly ExtensionHolder _extensionHolder;

        public override string Name => applicationName;

        public override ExtensionHolder GetHolderProgram()
        {
            return _extensionHolder;
        }
    }
}
