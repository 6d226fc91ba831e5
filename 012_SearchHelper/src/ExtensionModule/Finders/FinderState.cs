using Microsoft.Win32;
using SearchHelper.ExtensionModule.Extensions;
using SearchHelper.PrivacyFinder;
using System.Collections.Concurrent;
using System.Management.Automation;

#nullable enable

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Lifecycle states of a finder. Paused and Cleaning are distinct from Scanning, so callers can
    /// tell an interrupted scan from removal in progress.
    /// </summary>
    public enum FinderState
    {
        NotStarted,
        WillBeStarted,
        Scanning,
        Paused,
        Cleaning
    }
}
