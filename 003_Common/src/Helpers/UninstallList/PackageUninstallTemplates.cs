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
        /// AllUsers and AllScopes skip 0x0008, so these bits are not a contiguous sequence.
        /// </summary>
        AllUsers = 0x0010,

        AllScopes = 0x0020
    }
}
