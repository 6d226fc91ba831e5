/*
 * Screen identifiers for analytics, with explicit values from 0 to 64. Onboarding (29) is the last
 * member with a DescriptionAttribute label; from Uninstaller (30) onward, members have only their
 * identifier as text.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum ScreensAnalytics
    {
        /// <summary>
        /// None is 0, so it is the value of default(ScreensAnalytics).
        /// </summary>
        [Description("None")]
        None = 0,
        /// <summary>
        /// Names shared with CategoryAnalytics mostly have different values here. For example,
        /// Hibernation is 2 here and 4 there; only None and MyComputer coincide.
        /// </summary>
        [Description("My Computer")]
        MyComputer = 1,

        [Description("Hibernation")]
        Hibernation = 2,

        [Description("Registry Maintenance")]
        RegistryMaintenance = 3,

        [Description("Complete Uninstall")]
        CompleteUninstall = 4,

        [Description("Autorun")]
        Autorun = 5,

        [Description("Privacy Guard")]
        PrivacyGuard = 6,

        [Description("Secure Erase")]
        SecureErase = 7,

        [Description("Gadgets & Extensions Manager")]
        GadgetsExtensionsManager = 8,

        /// <summary>
        /// The identifier is Preferences but the label is Options, the same label that
        /// CategoryAnalytics.Options uses. Code keyed on the name and code keyed on the label
        /// therefore see different text.
        /// </summary>
        [Description("Options")]
        Preferences = 9,

        [Description("Help")]
        Help = 10,

        [Description("Activation")]
        Activation = 11,

        /// <summary>
        /// The Activation-prefixed members 11 to 19 and 27 all have labels starting with
        /// Activation. PrivacyGuardActivation (54) puts the word at the end and has no label.
        /// </summary>
        [Description("Activation Clean Limit")]
        ActivationCleanLimit = 12,

        [Description("Activation Registry")]
        ActivationRegistry = 13,

        [Description("Activation Hibernation")]
        ActivationHibernation = 14,

        [Description("Activation Uninstaller")]
        ActivationUninstaller = 15,

        [Description("Activation Extensions")]
        ActivationExtensions = 16,

        [Description("Activation Autorun")]
        ActivationAutorun = 17,

        [Description("Activation Privacy")]
        ActivationPrivacy = 18,

        [Description("Activation Shredder")]
        ActivationShredder = 19,

        [Description("Secure Erase Agent")]
        SecureEraseAgent = 20,

        [Description("Notification System")]
        NotificationSystem = 21,

        [Description("Background")]
        Background = 22,

        [Description("Monitor Empty Recycle Bin")]
        MonitorEmptyRecycleBin = 23,

        [Description("Monitor USB")]
        MonitorUsb = 24,

        [Description("Recycle Bin")]
        RecycleBin = 25,

        [Description("Ignore List")]
        IgnoreList = 26,

        [Description("Activation Main")]
        ActivationMain = 27,

        [Description("Setup Uninstall")]
        SetupUninstall = 28,

        [Description("Onboarding")]
        Onboarding = 29,
        /// <summary>
        /// Later members repeat earlier ideas under new names, such as ExtensionView (31) and
        /// Extension (48), yet each remains a separate value.
        /// </summary>
        Uninstaller = 30,
        ExtensionView = 31,
        MyComputerViewMainWindow = 32,
        RegistryViewMainWindow = 33,
        MainScreen = 34,
        AutomaticTrashCleanupIntro = 35,
        TrashCleanswitch = 36,
        AutomaticDeviceCleanup = 37,
        Reminder = 38,
        Popups = 39,
        DegradationTrial = 40,
        Test = 41,
        WindowPreferences = 42,
        ScreenHelp = 43,
        HibernationSectionView = 44,
        StartupAppItem = 45,
        MultipleUninstaller = 46,
        UniversalPlugins = 47,
        Extension = 48,
        DashBoard = 49,
        MyComputerOfferWindow_5020sec = 50,
        Registry_ScanView = 51,
        RegistryRemoveLimit = 52,
        PrivacyKeeper = 53,
        PrivacyGuardActivation = 54,
        Registry = 55,
        ProtectMyPC = 56,
        Shredder = 57,
        OutSide = 58,
        ChangeSettings = 59,
        ShredderView = 60,
        ShredderScanView = 61,
        /// <summary>
        /// F_LICENSE and tooltipEasterEggController keep their unusual casing in ToString output.
        /// </summary>
        F_LICENSE = 62,
        tooltipEasterEggController = 63,
        SpeedUpp = 64,
    }
}
