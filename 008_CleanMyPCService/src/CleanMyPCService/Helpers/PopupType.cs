using System;

namespace CleanMyPCService.Helpers
{
    /// <summary>
    /// What the after-scan pop-up tells the user; the flags combine.
    /// </summary>
    [Flags]
    public enum PopupType
    {
        None = 0,
        Junk = 1,
        Cleaning = 2,
        LowDisk = 4
    }
}
