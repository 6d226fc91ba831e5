/*
 * Describes where the Opera and Opera GX browsers keep per-user browsing data, so that the privacy
 * finder base class can locate it by category. The constructor looks up Opera in the uninstall
 * list once. It copies the installed flag and version from that lookup and stores the install
 * location in an extension holder. It then registers a list of recursive file paths for each
 * privacy category, built from the user's roaming and local application data folders. The paths
 * are registered even when the lookup reports Opera as not installed, and GetHolderProgram returns
 * the holder built here.
 */
using System;
using System.Collections.Generic;
using Common.Helpers.UninstallList;
using SearchHelper.PrivacyFinder.PrivacyPath;

namespace SearchHelper.PrivacyFinder.Finders
{
    /// <summary>
    /// All state in this finder is set in the constructor, and nothing in this class changes it
    /// afterwards.
    /// </summary>
    internal sealed class OperaPrivacyInfoFinder : PrivacyInfoFinderBase
    {
        /// <summary>
        /// Shared by all instances and returned as Name. The extension holder's Name is set from
        /// its own "Opera" literal, not from this field, so editing one does not change the other.
        /// </summary>
        private static string applicationName = "Opera";
        public override string Name => applicationName;
        /// <summary>
        /// Created once in the constructor from the uninstall-list lookup and exposed only through
        /// GetHolderProgram.
        /// </summary>
        private readonly ExtensionModule.Finders.ExtensionHolder _extensionHolder;

        /// <summary>
        /// Registers five category keys, each added exactly once: Cache, History, Cookies,
        /// Authorization and Session. Every entry is FileRecursive. Each entry is the current
        /// user's Appdata or Localappdata folder joined to a path under Opera Software, in either
        /// the Opera Stable or the Opera GX Stable profile. The lists differ by profile: GPUCache,
        /// Code Cache and similar cache folders appear only for GX. Service Worker and the GX
        /// Cookies path appear only under Appdata. The Opera Stable Extensions folders sit under
        /// both History and Session.
        /// </summary>
        public OperaPrivacyInfoFinder()
        {
            // The lookup uses the CU scope and must run first, because the next three statements
            // read IsInstalled, Version and InstallLocation from its result.
            var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Opera, UninstallListScopeType.CU);
            // Set before any path is registered. The category lists below are added whatever this
            // value is, so a missing browser still leaves all five categories populated.
            IsInstalled = browserInfo.IsInstalled;
            VersionBrowser = browserInfo.Version;
            // InstallLocation is the only holder value taken from the lookup; Name and ProcessName
            // are fixed literals. Each relative path below starts with a backslash because it is
            // joined to the base folder by plain string concatenation, not Path.Combine. For
            // example, Cookies yields three paths: Opera Stable\Cookies under both Appdata and
            // Localappdata, plus Opera GX Stable\Cookies under Appdata only.
            this._extensionHolder = new ExtensionModule.Finders.ExtensionHolder
            {
                Name = "Opera", ProcessName = "opera", InstallLocation = browserInfo.InstallLocation
            };
            //Cache
            _locationPatterns.Add(
                PrivacyInfoType.Cache,
                new List<InfoPath>
                {
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera Stable\\Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera Stable\\Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera GX Stable\\Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\DawnCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\DawnCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\blob_storage"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\blob_storage"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\ShaderCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\ShaderCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\Shared Dictionary"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\Shared Dictionary"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\GrShaderCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\GrShaderCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\GPUCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\GPUCache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\Code Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\Code Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\Service Worker"),
                });

            //History
            _locationPatterns.Add(
                PrivacyInfoType.History,
                new List<InfoPath>
                {
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera Stable\\History"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera Stable\\History"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera GX Stable\\History"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\History"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\History Provider Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\History Provider Cache"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera Stable\\Extensions"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera Stable\\Extensions"),
                });

            //Cookies
            _locationPatterns.Add(
                PrivacyInfoType.Cookies,
                new List<InfoPath>
                {
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera Stable\\Cookies"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera Stable\\Cookies"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera GX Stable\\Cookies"),
                });

            //Authorization
            _locationPatterns.Add(
                PrivacyInfoType.Authorization,
                new List<InfoPath>
                {
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera Stable\\Login Data"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera Stable\\Login Data"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata + "\\Opera Software\\Opera GX Stable\\Login Data"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\Login Data"),
                });

            //Session
            _locationPatterns.Add(
                PrivacyInfoType.Session,
                new List<InfoPath>
                {
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera Stable\\Sessions"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera Stable\\Sessions"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera Stable\\Extensions"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Appdata +
                        "\\Opera Software\\Opera GX Stable\\Extensions"),
                    new InfoPath(InfoPathType.FileRecursive,
                        InfoTarget.Me.Localappdata +
                        "\\Opera Software\\Opera GX Stable\\Extensions")
                });
        }

        /// <summary>
        /// Performs no new uninstall-list lookup. The holder reflects the install location that was
        /// read when this finder was constructed.
        /// </summary>
        public override ExtensionModule.Finders.ExtensionHolder GetHolderProgram()
        {
            // Returns the readonly field assigned in the constructor, so repeated calls give the
            // holder built at that time rather than rebuilding it.
            return this._extensionHolder;
        }
    }
}
