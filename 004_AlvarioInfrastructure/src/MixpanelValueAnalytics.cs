/*
 * Values from 0 to 26 that are attached to events. Members through ReSubscription (13) carry a
 * Description matching their name; later members carry none.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum MixpanelValueAnalytics
    {
        [Description("None")]
        None = 0,

        [Description("Trial")]
        Trial = 1,

        [Description("Paid")]
        Paid = 2,

        [Description("Cracked")]
        Cracked = 3,

        [Description("Menu")]
        Menu = 4,

        [Description("Clean")]
        Clean = 5,

        [Description("Hibernation")]
        Hibernation = 6,

        [Description("Registry")]
        Registry = 7,

        [Description("Uninstall")]
        Uninstall = 8,

        [Description("Gadgets")]
        Gadgets = 9,

        [Description("Autorun")]
        Autorun = 10,

        [Description("Privacy")]
        Privacy = 11,

        [Description("Erase")]
        Erase = 12,

        [Description("ReSubscription")]
        ReSubscription = 13,
        /// <summary>
        /// The explicit numbers continue the sequence without gaps, so a new member should take 27
        /// to keep values unique.
        /// </summary>
        EverythingIsActivated = 14,
        EverythingIsNotActivated = 15,
        AppIsNotActivatedOrJackLocked = 16,
        CleanMyPc = 17,
        MyComputer = 18,
        Twofish = 19,
        GBCharts = 20,
        /// <summary>
        /// Some later names sit beside earlier ones, such as CleanRegistry next to Registry (7) and
        /// UninstallManager next to Uninstall (8), yet each is a separate value.
        /// </summary>
        CleanRegistry = 21,
        UninstallManager = 22,
        UninstallManagerLeftMenu = 23,
        StartupManager = 24,
        AppNotActivated = 25,
        NoLicense = 26,
    }
}
