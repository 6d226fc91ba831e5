using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Microsoft.Win32;

namespace Common.Helpers.UninstallList
{
    /// <summary>
    /// Finds installed browsers in the system's uninstall lists (Programs and Features) of the
    /// scopes asked for, and in the App Paths registrations.
    /// </summary>
    public static class SystemUninstallListHelper
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string Wow64UninstallKey = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        /// <summary>
        /// The first uninstall entry of the browser in the scopes, in the order machine, current
        /// user, other users, then its App Paths registration: installed, with the entry's version
        /// and folder. Not installed when none is found.
        /// </summary>
        public static BrowserInfo GetBrowserInfo(BrowserName browser, UninstallListScopeType scope)
        {
            var info = new BrowserInfo();
            foreach (var list in GetUninstallLists(scope))
            {
                using (list)
                {
                    foreach (var name in list.GetSubKeyNames())
                    {
                        using (var entry = list.OpenSubKey(name))
                        {
                            if (entry?.GetValue("DisplayName") is string displayName && IsEntryOf(browser, displayName))
                            {
                                info.IsInstalled = true;
                                info.Version = entry.GetValue("DisplayVersion") as string;
                                info.InstallLocation = entry.GetValue("InstallLocation") as string;
                                return info;
                            }
                        }
                    }
                }
            }
            if ((scope & (UninstallListScopeType.AppPaths | UninstallListScopeType.AllScopes)) != 0)
                ReadAppPath(browser, info);
            return info;
        }

        private static bool IsEntryOf(BrowserName browser, string displayName)
        {
            bool Has(string text) => displayName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            switch (browser)
            {
                case BrowserName.InternetExplorer: return Has("Internet Explorer");
                case BrowserName.Firefox: return Has("Mozilla Firefox");
                case BrowserName.Chrome: return Has("Google Chrome");
                case BrowserName.Opera: return displayName.StartsWith("Opera", StringComparison.OrdinalIgnoreCase) && !Has("developer");
                case BrowserName.OperaDeveloper: return Has("Opera developer");
                case BrowserName.Safari: return Has("Safari");
                case BrowserName.MicrosoftEdge: return Has("Microsoft Edge");
                default: return false;
            }
        }

        private static IEnumerable<RegistryKey> GetUninstallLists(UninstallListScopeType scope)
        {
            bool all = (scope & UninstallListScopeType.AllScopes) != 0;
            var lists = new List<RegistryKey>();
            if (all || (scope & UninstallListScopeType.LocalMachine) != 0)
            {
                lists.Add(Registry.LocalMachine.OpenSubKey(UninstallKey));
                lists.Add(Registry.LocalMachine.OpenSubKey(Wow64UninstallKey));
            }
            if (all || (scope & UninstallListScopeType.CurrentUser) != 0)
                lists.Add(Registry.CurrentUser.OpenSubKey(UninstallKey));
            bool allUsers = all || (scope & UninstallListScopeType.AllUsers) != 0;
            if (allUsers || (scope & UninstallListScopeType.UsersExceptCurrent) != 0)
            {
                string current = WindowsIdentity.GetCurrent().User?.Value;
                foreach (var user in Registry.Users.GetSubKeyNames())
                    if (allUsers || !string.Equals(user, current, StringComparison.OrdinalIgnoreCase))
                        lists.Add(Registry.Users.OpenSubKey(user + @"\" + UninstallKey));
            }
            return lists.Where(list => list != null);
        }

        /// <summary>
        /// Takes the folder and file version of the browser's exe as App Paths registers it.
        /// </summary>
        private static void ReadAppPath(BrowserName browser, BrowserInfo info)
        {
            string exe;
            switch (browser)
            {
                case BrowserName.InternetExplorer: exe = "iexplore.exe"; break;
                case BrowserName.Firefox: exe = "firefox.exe"; break;
                case BrowserName.Chrome: exe = "chrome.exe"; break;
                case BrowserName.Opera: exe = "opera.exe"; break;
                case BrowserName.Safari: exe = "safari.exe"; break;
                case BrowserName.MicrosoftEdge: exe = "msedge.exe"; break;
                default: return;
            }
            using (var key = Registry.LocalMachine.OpenSubKey(AppPathsKey + @"\" + exe))
            {
                var path = (key?.GetValue(string.Empty) as string)?.Trim('"');
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return;
                info.IsInstalled = true;
                info.InstallLocation = Path.GetDirectoryName(path);
                info.Version = FileVersionInfo.GetVersionInfo(path).ProductVersion;
            }
        }
    }
}
