/*
 * Gives the category part of an analytics event, with display text in a DescriptionAttribute on
 * each member. Values are implicit, so MyComputer is 0 and the default, and None is 19.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure.GoogleAnalytics
{
    public enum CategoryAnalytics
    {
        [Description("My Computer")] MyComputer,
        [Description("Trash & Junk")] TrashJunk,
        [Description("Caches & Logs")] CachesLogs,
        /// <summary>
        /// Hibernation is 3 here but 1 in ScreensAnalytics, so casting between the two enums gives
        /// a different member; map them by name or by description instead.
        /// </summary>
        [Description("Hibernation")] Hibernation,
        [Description("Registry Maintenance")] RegistryMaintenance,
        [Description("Complete Uninstall")] CompleteUninstall,
        [Description("Autorun")] Autorun,
        [Description("Privacy Guard")] PrivacyGuard,
        [Description("Secure Erase")] SecureErase,
        [Description("Gadgets & Extensions Manager")] GadgetsExtensionsManager,
        [Description("Options")] Options,
        [Description("Help")] Help,
        [Description("Activation")] Activation,
        [Description("Trial")] Trial,
        [Description("Navigation")] Navigation,
        [Description("Sharing")] Sharing,
        [Description("Updates Suggestion")] UpdatesSuggestion,
        [Description("Update")] Update,
        [Description("Uninstall")] Uninstall,
        [Description("None")] None,
    }
}
