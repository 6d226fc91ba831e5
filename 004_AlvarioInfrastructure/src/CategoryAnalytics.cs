/*
 * Groups analytics actions into categories with explicit values from 0 to 57, so moving a member
 * does not renumber anything. Members through NewFasterScan (34) carry DescriptionAttribute
 * labels; from 35 onward there is none, and the identifier is their only text.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum CategoryAnalytics
    {
        /// <summary>
        /// None is 0, so it is the value of default(CategoryAnalytics).
        /// </summary>
        [Description("None")]
        None = 0,

        [Description("My Computer")]
        MyComputer = 1,
        /// <summary>
        /// Some labels contain an ampersand, as in Trash &amp; Junk, which matters wherever the
        /// text is escaped or compared.
        /// </summary>
        [Description("Trash & Junk")]
        TrashJunk = 2,
        [Description("Caches & Logs")]
        CachesLogs = 3,

        [Description("Hibernation")]
        Hibernation = 4,

        [Description("Registry Maintenance")]
        RegistryMaintenance = 5,

        [Description("Complete Uninstall")]
        CompleteUninstall = 6,

        [Description("Autorun")]
        Autorun = 7,

        [Description("Privacy Guard")]
        PrivacyGuard = 8,

        [Description("Secure Erase")]
        SecureErase = 9,

        [Description("Gadgets & Extensions Manager")]
        GadgetsExtensionsManager = 10,

        [Description("Options")]
        Options = 11,

        [Description("Help")]
        Help = 12,

        [Description("Activation")]
        Activation = 13,

        [Description("Trial")]
        Trial = 14,

        [Description("Navigation")]
        Navigation = 15,

        [Description("Sharing")]
        Sharing = 16,

        [Description("Updates Suggestion")]
        UpdatesSuggestion = 17,

        [Description("Updater")]
        Updater = 18,

        [Description("Uninstall")]
        Uninstall = 19,

        [Description("User Data")]
        UserData = 20,

        [Description("Notification")]
        Notification = 21,

        [Description("Interaction")]
        Interaction = 22,

        [Description("Launch Source")]
        LaunchSource = 23,

        [Description("Deactivation")]
        Deactivation = 24,

        [Description("Discount")]
        Discount = 25,

        [Description("Setup Uninstall")]
        SetupUninstall = 26,

        /// <summary>
        /// The identifier ZenmeLioAnniversary carries the label 10th Anniversary. Name-based
        /// matching uses the identifier, and label-based matching uses the attribute text.
        /// </summary>
        [Description("10th Anniversary")]
        ZenmeLioAnniversary = 27,

        [Description("Back to School")]
        BackToSchool = 28,

        [Description("Halloween")]
        Halloween = 29,

        [Description("Black Friday")]
        BlackFriday = 30,

        [Description("Survey")]
        Survey = 31,

        [Description("Christmas 2018")]
        Christmas2018 = 32,

        [Description("Onboarding")]
        Onboarding = 33,

        [Description("New Faster Scan")]
        NewFasterScan = 34,
        /// <summary>
        /// Several names here also appear in ActionAnalytics or ScreensAnalytics with other values.
        /// For example, BubbleBanners is 42 here and 196 in ActionAnalytics, and Uninstaller is 35
        /// here and 30 in ScreensAnalytics, so values must not be carried across enums by integer.
        /// </summary>
        Uninstaller = 35,
        Extension = 36,
        MyComputerViewMainWindow = 37,
        RegistryViewMainWindow = 38,
        ActivationStatus = 39,
        Button = 40,
        Reminder = 41,
        BubbleBanners = 42,
        Update = 43,
        ButtonPushed = 44,
        RestorableSettings = 45,
        TabHelp = 46,
        UserAction = 47,
        ClickButton = 48,
        Scan = 49,
        Clean = 50,
        ClickButtonOfferUniversalActivation = 51,
        /// <summary>
        /// Registry_Scan keeps its underscore in the identifier, so its ToString text contains the
        /// underscore too.
        /// </summary>
        Registry_Scan = 52,
        ScanCleanRepair = 53,
        Settings = 54,
        ShredderUsage = 55,
        Popup = 56,
        SpecialOffersForJack = 57,
    }
}
