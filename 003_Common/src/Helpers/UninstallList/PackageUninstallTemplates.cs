using System;

namespace Common.Helpers.UninstallList
{
    /// <summary>
    /// Values differ from KnownBrowsers for the same browser, so convert by name rather than by
    /// casting.
    /// </summary>
    public enum BrowserName
    {
        InternetExplorer,
        Firefox,
        Chrome,
        Opera,
        OperaDeveloper,
        Safari,
        MicrosoftEdge
    }

    [Flags]
    public enum UninstallListScopeType
    {
        None = 0x0000,

        LocalMachine = 0x0001,

        CurrentUser = 0x0002,

        UsersExceptCurrent = 0x0004,

        /// <summary>
        /// The App Paths registration of the program's exe, for programs with no uninstall entry.
        /// </summary>
        AppPaths = 0x0008,

        AllUsers = 0x0010,

        AllScopes = 0x0020,

        // The same scopes, or sets of them, under the names some callers use.
        User = CurrentUser,
        CU = CurrentUser,
        Both = LocalMachine | CurrentUser,
        MachineAndUsers = LocalMachine | AllUsers,
        All = AllScopes
    }
}
