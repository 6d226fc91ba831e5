/*
 * Lists screens for analytics events, with display text in a DescriptionAttribute; implicit values
 * make MyComputer 0 and the default, and None 11.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure.GoogleAnalytics
{
    public enum ScreensAnalytics
    {
        [Description("My Computer")] MyComputer,
        [Description("Hibernation")] Hibernation,
        [Description("Registry Maintenance")] RegistryMaintenance,
        [Description("Complete Uninstall")] CompleteUninstall,
        [Description("Autorun")] Autorun,
        [Description("Privacy Guard")] PrivacyGuard,
        [Description("Secure Erase")] SecureErase,
        [Description("Gadgets & Extensions Manager")] GadgetsExtensionsManager,
        /// <summary>
        /// The member is named Preferences but its description is Options, so the name and the
        /// display text differ for this screen.
        /// </summary>
        [Description("Options")] Preferences,
        [Description("Help")] Help,
        [Description("Activation")] Activation,
        [Description("None")] None,
    }
}
