/*
 * Names every analytics action the application can report, each bound to an explicit integer from
 * 0 to 264. Members up to OpenLegacySupportLink (175) carry a DescriptionAttribute with a
 * human-readable label, and that label often differs from the identifier in spacing, punctuation
 * or spelling. Members from 176 onward carry no attribute, so a reflection lookup of
 * DescriptionAttribute on them finds nothing and the identifier is their only text. Because the
 * numbers are written out, reordering members leaves every value unchanged, but editing a number
 * changes the integer that the name converts to.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    /// <summary>
    /// The underlying type is the default int. Each value from 0 through 264 is used exactly once,
    /// so a new member should take 265 or higher to keep values unique.
    /// </summary>
    public enum ActionAnalytics
    {
        /// <summary>
        /// None is 0, so it is the value of default(ActionAnalytics) and of any field that is never
        /// assigned.
        /// </summary>
        [Description("None")]
        None = 0,

        [Description("Open")]
        Open = 1,

        /// <summary>
        /// Scan members form a completed family and an interrupted family; only the interrupted
        /// family has a Module variant (10).
        /// </summary>
        [Description("Scan Started")]
        ScanStarted = 2,
        /// <summary>
        /// Its Description, First Scan Completed, is the same text that FirstScanCompleted (95)
        /// carries. A lookup from label back to member therefore cannot tell the two apart, while
        /// converting by name or by integer keeps them distinct.
        /// </summary>
        [Description("First Scan Completed")]
        FirstScanCompletedTotalFound = 3,
        /// <summary>
        /// Shares the label Scan Completed with ScanCompleted (96), so mapping that label back to a
        /// member has the same ambiguity.
        /// </summary>
        [Description("Scan Completed")]
        ScanCompletedTotalFound = 4,
        /// <summary>
        /// The colon is part of the attribute string, so any code that displays this label shows
        /// the colon with it.
        /// </summary>
        [Description("Scan Completed / Smart Selected:")]
        ScanCompletedSmartSelected = 5,
        [Description("Scan Completed / Time Elapsed:")]
        ScanCompletedTimeElapsed = 6,

        [Description("Scan Interrupted / Total Found:")]
        ScanInterruptedTotalFound = 7,
        [Description("Scan Interrupted / Smart Selected:")]
        ScanInterruptedSmartSelected = 8,
        [Description("Scan Interrupted / Time Elapsed:")]
        ScanInterruptedTimeElapsed = 9,
        [Description("Scan Interrupted / Module:")]
        ScanInterruptedModule = 10,

        /// <summary>
        /// The label uses a typographic apostrophe, so comparing it with text typed using a plain
        /// apostrophe will not match.
        /// </summary>
        [Description("What’s New")]
        WhatIsNew = 11,

        [Description("Cleanup Started")]
        CleanupStarted = 12,

        [Description("Cleanup Completed / Cleaned:")]
        CleanupCompletedCleaned = 13,
        [Description("Cleanup Completed / Time Elapsed:")]
        CleanupCompletedTimeElapsed = 14,

        /// <summary>
        /// The cleanup-interrupted members have only Module and TimeElapsed variants, with no
        /// TotalFound or SmartSelected counterparts like the scan families.
        /// </summary>
        [Description("Cleanup Interrupted / Module:")]
        CleanupInterruptedModule = 15,
        [Description("Cleanup Interrupted / Time Elapsed")]
        CleanupInterruptedTimeElapsed = 16,

        [Description("Uninstall Started")]
        UninstallStarted = 17,
        [Description("Multi Uninstall Started")]
        MultiUninstallStarted = 18,
        [Description("Multi Uninstall Completed")]
        MultiUninstallCompleted = 19,
        [Description("Multi Uninstall Cleanup Started")]
        MultiUninstallCleanupStarted = 20,
        [Description("Multi Uninstall Cleanup Completed")]
        MultiUninstallCleanupCompleted = 21,
        [Description("Store App Uninstall Started")]
        StoreAppUninstallStarted = 22,

        /// <summary>
        /// UninstallCompleted (23) and UninstallFullyFinished (103) are separate values with
        /// separate labels.
        /// </summary>
        [Description("Uninstall Completed")]
        UninstallCompleted = 23,
        [Description("Store App Uninstall Completed")]
        StoreAppUninstallCompleted = 24,

        [Description("Cleanup Completed")]
        CleanupCompleted = 25,

        /// <summary>
        /// CompleteUninstallCompletedTimeElapsed (26) and CompleteUninstallTime (101) are distinct
        /// members with different labels, as are the interrupted pair 27 and 102. Picking one
        /// instead of the other changes both the integer and the label.
        /// </summary>
        [Description("Complete Uninstall Completed / Time Elapsed:")]
        CompleteUninstallCompletedTimeElapsed = 26,

        [Description("Complete Uninstall Interrupted / Time Elapsed:")]
        CompleteUninstallInterruptedTimeElapsed = 27,

        [Description("Module Cleaned")]
        ModuleCleaned = 28,

        [Description("Module Selected")]
        ModuleSelected = 29,

        [Description("App Disabled")]
        AppDisabled = 30,
        [Description("App Enabled")]
        AppEnabled = 31,
        [Description("App Removed")]
        AppRemoved = 32,

        [Description("App Name")]
        AppName = 33,

        [Description("Add Item")]
        AddItem = 34,
        [Description("Items Deleted")]
        ItemsDeleted = 35,

        [Description("Activation")]
        Activation = 36,
        [Description("Re-Activation")]
        ReActivation = 37,

        [Description("Launch")]
        Launch = 38,
        [Description("App Launch Total")]
        AppLaunchTotal = 39,

        [Description("Quit")]
        Quit = 40,

        [Description("Launch Source")]
        LaunchSource = 41,

        /// <summary>
        /// The label separates its parts with an en dash rather than a hyphen.
        /// </summary>
        [Description("Amount Deleted – Twitter Total")]
        AmountDeletedTwitterTotal = 42,

        [Description("List Other Places")]
        ListOtherPlaces = 43,

        [Description("Open Options")]
        OpenOptions = 44,

        [Description("Manage Ignore List")]
        ManageIgnoreList = 45,

        [Description("Select/Deselect Language")]
        SelectDeselectLanguage = 46,

        [Description("Select/Deselect Removal on Connected devices")]
        SelectDeselectRemovalonConnecteddevices = 47,

        [Description("Select/Deselect Enable Safe Erase drop agent")]
        SelectDeselectEnableSafeErasedropagent = 48,

        [Description("Recycle Bin Monitor Set")]
        RecycleBinMonitorSet = 49,

        [Description("Enable/Disable Sounds")]
        EnableDisableSounds = 50,

        /// <summary>
        /// The identifier SelecInterfaceLanguage is spelled differently from its label Select
        /// Interface Language, so matching by member name must use the identifier exactly as
        /// written.
        /// </summary>
        [Description("Select Interface Language")]
        SelecInterfaceLanguage = 51,

        /// <summary>
        /// SelectDeselectAnonymousReports (52), SelectDeselectAutoUpdates (53) and
        /// CheckforAutoUpdate (54) each have a shorter sibling further down: AnonymousReports (71),
        /// AutoUpdates (72) and CheckForUpdate (73). The siblings have different values and
        /// different labels.
        /// </summary>
        [Description("Select/Deselect Anonymous Reports")]
        SelectDeselectAnonymousReports = 52,

        [Description("Select/Deselect Auto Updates")]
        SelectDeselectAutoUpdates = 53,

        [Description("Check for Auto Update")]
        CheckforAutoUpdate = 54,

        [Description("Select Notification Autorun")]
        SelectNotificationAutorun = 55,

        [Description("Select Notification Browser Closed")]
        SelectNotificationBrowserClosed = 56,

        [Description("Select Notification File Deleted")]
        SelectNotificationFileDeleted = 57,

        [Description("Select Notification Application Link Deleted")]
        SelectNotificationApplicationLinkDeleted = 58,

        [Description("Select Notification Regular Maintenance")]
        SelectNotificationRegularMaintenance = 59,

        [Description("Select Notification You're logged in")]
        SelectNotificationYouAreloggedIn = 60,

        [Description("Open Help")]
        OpenHelp = 61,

        [Description("Open Support Center")]
        OpenSupportCenter = 62,

        [Description("Open Report Issue")]
        OpenReportIssue = 63,

        [Description("Open About")]
        OpenAbout = 64,

        [Description("Open License")]
        OpenLicense = 65,

        [Description("Submit Issue")]
        SubmitIssue = 66,

        /// <summary>
        /// These two members cover the same settings area under yet another pair of labels and
        /// values.
        /// </summary>
        [Description("Check for Updates automatically")]
        CheckForUpdatesautomatically = 67,

        [Description("Send anonymous system profile")]
        SendAnonymousSystemProfile = 68,

        [Description("Uninstalled")]
        Uninstalled = 69,


        [Description("Refresh")]
        Refresh = 70,

        [Description("Anonymous Reports")]
        AnonymousReports = 71,

        [Description("Auto Updates")]
        AutoUpdates = 72,

        [Description("Check for Update")]
        CheckForUpdate = 73,

        [Description("Open Tab")]
        OpenTab = 74,

        /// <summary>
        /// Enabling and disabling a cleaning language are two separate members here, whereas
        /// SelectDeselectLanguage (46) is a single member for both directions.
        /// </summary>
        [Description("Cleaning Language Enable")]
        CleaningLanguageEnable = 75,

        [Description("Cleaning Language Disable")]
        CleaningLanguageDisable = 76,

        [Description("Connected Drives Cleaning")]
        ConnectedDrivesCleaning = 77,

        [Description("Shredder Drop Agent")]
        ShredderDropAgent = 78,

        [Description("Recycle Bin Monitor")]
        RecycleBinMonitor = 79,

        [Description("Sounds")]
        Sounds = 80,

        [Description("Interface Language")]
        InterfaceLanguage = 81,

        [Description("Free Space")]
        FreeSpace = 82,

        [Description("Used Space")]
        UsedSpace = 83,

        [Description("Installed")]
        Installed = 84,

        [Description("Update Available Shown")]
        UpdateAvailableShown = 85,

        [Description("Update Available Dismissed")]
        UpdateAvailableDismissed = 86,

        [Description("Update Started")]
        UpdateStarted = 87,

        [Description("Update Complete")]
        UpdateComplete = 88,

        [Description("Add to Ignore List")]
        AddToIgnoreList = 89,

        [Description("Remove from Ignore List")]
        RemovefromIgnoreList = 90,

        [Description("Show Scan Details")]
        ShowScanDetails = 91,

        [Description("Show Clean Manually")]
        ShowCleanManually = 92,

        /// <summary>
        /// ScanInterrupted and CleanupInterrupted are plain labels with no detail suffix, separate
        /// from the detailed interrupted members 7 to 10 and 15 to 16.
        /// </summary>
        [Description("Scan Interrupted")]
        ScanInterrupted = 93,

        [Description("Cleanup Interrupted")]
        CleanupInterrupted = 94,

        [Description("First Scan Completed")]
        FirstScanCompleted = 95,

        [Description("Scan Completed")]
        ScanCompleted = 96,

        /// <summary>
        /// FirstEnable, FirstDisable, Enable and Disable are four independent values; none of them
        /// is derived from another.
        /// </summary>
        [Description("First Enable")]
        FirstEnable = 97,

        [Description("First Disable")]
        FirstDisable = 98,

        [Description("Enable")]
        Enable = 99,

        [Description("Disable")]
        Disable = 100,

        [Description("Complete Uninstall Time")]
        CompleteUninstallTime = 101,

        [Description("Complete Uninstall Interrupted Time")]
        CompleteUninstallInterruptedTime = 102,

        [Description("Uninstall Fully Finished")]
        UninstallFullyFinished = 103,

        [Description("Uninstall Time")]
        UninstallTime = 104,

        [Description("Store App Uninstall Time")]
        StoreAppUninstallTime = 105,

        [Description("Cleanup Time")]
        CleanupTime = 106,

        [Description("Uninstall Interrupted Time")]
        UninstallInterruptedTime = 107,

        [Description("Cleanup Interrupted Time")]
        CleanupInterruptedTime = 108,

        [Description("Leftover Search Error")]
        LeftoverSearchError = 109,

        [Description("Leftover Search Started")]
        LeftoverSearchStarted = 110,

        [Description("Leftover Search Completed")]
        LeftoverSearchCompleted = 111,

        [Description("Leftover Search Time")]
        LeftoverSearchTime = 112,

        [Description("Leftover Search Interrupted Time")]
        LeftoverSearchInterruptedTime = 113,

        [Description("Cleanup Error")]
        CleanupError = 114,

        [Description("Removed")]
        Removed = 115,

        [Description("Cache Cleanup Completed")]
        CacheCleanupCompleted = 116,

        [Description("Cookies Cleanup Completed")]
        CookiesCleanupCompleted = 117,

        [Description("Session Cleanup Completed")]
        SessionCleanupCompleted = 118,

        [Description("History Cleanup Completed")]
        HistoryCleanupCompleted = 119,

        [Description("Storage Cleanup Completed")]
        StorageCleanupCompleted = 120,

        [Description("Downloads History Cleanup Completed")]
        DownloadsHistoryCleanupCompleted = 121,

        /// <summary>
        /// The label contains two spaces between Authorization and Cleanup, so exact-text matching
        /// has to reproduce both spaces.
        /// </summary>
        [Description("Authorization  Cleanup Completed")]
        AuthorizationCleanupCompleted = 122,

        [Description("Files Deleted")]
        FilesDeleted = 123,

        [Description("Link Deleted")]
        LinkDeleted = 124,

        [Description("Autorun Added")]
        AutorunAdded = 125,

        [Description("Browser Closed")]
        BrowserClosed = 126,

        [Description("Registry Dirty")]
        RegistryDirty = 127,

        [Description("Regular Clean")]
        RegularClean = 128,

        [Description("Background Interaction")]
        BackgroundInteraction = 129,

        [Description("Secure Empty Recycle Bin Shown")]
        SecureEmptyRecycleBinShown = 130,

        [Description("Christmas Notification")]
        ChristmasNotification = 131,

        [Description("Cleaning Reminder Shown")]
        CleaningReminderShown = 132,

        /// <summary>
        /// The identifier is spelled Unisntaller, while its label reads Uninstaller Reminder Shown;
        /// name-based lookups need the identifier as written.
        /// </summary>
        [Description("Uninstaller Reminder Shown")]
        UnisntallerReminderShown = 133,

        [Description("Registry Cleaning Shown")]
        RegistryCleaningShown = 134,

        /// <summary>
        /// The identifier includes the word Reminder, but its label Regular Discount Shown does
        /// not.
        /// </summary>
        [Description("Regular Discount Shown")]
        RegularDiscountReminderShown = 135,

        [Description("Browser Cleaning Shown")]
        BrowserCleaningShown = 136,

        [Description("Uninstall Shown")]
        UninstallShown = 137,

        [Description("Autorun Shown")]
        AutorunShown = 138,

        [Description("Monitor Interaction")]
        MonitorInteraction = 139,

        [Description("Twitter")]
        Twitter = 140,

        [Description("Facebook")]
        Facebook = 141,

        [Description("Normal Launch")]
        NormalLaunch = 142,

        [Description("Context Uninstall Launch")]
        ContextUninstallLaunch = 143,

        [Description("Notification Autorun Launch")]
        NotificationAutorunLaunch = 144,

        [Description("Notification Uninstall Launch")]
        NotificationUninstallLaunch = 145,

        [Description("Notification Browser Cleaning")]
        NotificationBrowserCleaning = 146,

        [Description("Notification Cleaning Reminder")]
        NotificationCleaningReminder = 147,

        [Description("Notification Registry Cleaning")]
        NotificationRegistryCleaning = 148,

        [Description("Notification Uninstaller Reminder")]
        NotificationUninstallerReminder = 149,

        [Description("Notification Regular Discount")]
        NotificationRegularDiscount = 150,

        /// <summary>
        /// Many labels from here to 175 are single generic words such as Shown, Dismissed, Success
        /// or Error, so the label alone does not tell what the event refers to.
        /// </summary>
        [Description("Module Limit")]
        ModuleLimit = 151,

        [Description("Activation Screen")]
        ActivationScreen = 152,

        [Description("Activation Limit Screen")]
        ActivationLimitScreen = 153,

        [Description("Shown")]
        Shown = 154,

        [Description("Dismissed")]
        Dismissed = 155,

        [Description("Click Buy")]
        ClickBuy = 156,

        [Description("Click Renew Subscription")]
        ClickRenewSubscription = 157,

        [Description("Click Enter Code")]
        ClickEnterCode = 158,

        [Description("Success")]
        Success = 159,

        [Description("Cleaned Space")]
        CleanedSpace = 160,

        [Description("Error")]
        Error = 161,

        [Description("Discount Shown")]
        DiscountShown = 162,

        [Description("Install")]
        Install = 163,

        [Description("Canceled")]
        Canceled = 164,

        [Description("Engaged")]
        Engaged = 165,

        [Description("Started")]
        Started = 166,

        [Description("Click")]
        Click = 167,

        [Description("Click Suggestion")]
        ClickSuggestion = 168,

        [Description("Christmas 2018 Shown")]
        Christmas2018Shown = 169,

        [Description("Christmas 2018 Notification")]
        Christmas2018Notification = 170,

        [Description("Finished")]
        Finished = 171,

        [Description("Closed")]
        Closed = 172,

        [Description("Animation Click")]
        AnimationClick = 173,

        [Description("Click Manual Cleanup For Free")]
        ClickManualCleanupForFree = 174,

        /// <summary>
        /// OpenLegacySupportLink is the last member with a label; everything after it has only a
        /// name and a value.
        /// </summary>
        [Description("Open Legacy Support Link")]
        OpenLegacySupportLink = 175,
        MenuItemSelected = 176,
        MyComputerCleanIssuesAMountToClean = 177,
        MyComputerInterrupted = 178,
        MyComputerTryCleanIssues = 179,
        MyComputerScanIssuesAMount = 180,
        MyComputerRescanIssuesAMount = 181,
        MyComputerInterruptedIssuesAMount = 182,
        MyComputerTryIssues = 183,
        OnboardingShowWindow = 184,
        OnboardingStarted = 185,
        OnboardingWasTouched = 186,
        OnboardingFinished = 187,
        OnboardingWasAnimationTouched = 188,
        LaunchApp = 189,
        CleanistrashButtonClick = 190,
        /// <summary>
        /// click (191) and Click (167) differ only in letter case. C# treats them as separate
        /// members, but case-insensitive parsing cannot tell them apart.
        /// </summary>
        click = 191,
        UserOpenedWindow = 192,
        UserCloseButtonClick = 193,
        UserClickPurchaseButton = 194,
        UserClickBuyButton = 195,
        BubbleBanners = 196,
        ReleaseNotesCancelMoreExit = 197,
        ReleaseNotesOpen = 198,
        InstallUpdate = 199,
        PreferencesTabSelected = 200,
        WindowTransition = 201,
        CheckUpdateInPreferences = 202,
        AutomaticallyCleanConnectedDevices = 203,
        AddLanguageToSkipItem = 204,
        RemoveLanguageFromSkippedItem = 205,
        OpenContextMenuPreferences = 206,
        /// <summary>
        /// Despite its name, Default holds 207. The value of default(ActionAnalytics) is None.
        /// </summary>
        Default = 207,
        OpenContextMenuRAMReminder = 208,
        OpenContextMenuPerformanceReminder = 209,
        OpenContextMenuOptimizationReminder = 210,
        OpenContextMenuBackUpReminder = 211,
        OpenContextMenuFreeDiskMonitor = 212,
        OpenContextMenuSecureErase = 213,
        ShareSystemInfo = 214,
        /// <summary>
        /// The Help_ members (215 to 218) keep the underscore in their identifiers, and so in their
        /// ToString text.
        /// </summary>
        Help_ReportBug = 215,
        Help_Support = 216,
        Help_ActLegacySupport = 217,
        Help_Rate = 218,
        SelectedMenuItemHibernationViewModel = 219,
        TurnOffHibernationDone = 220,
        TurnOffHibernationFailed = 221,
        TurnOnHibernationDone = 222,
        TurnOnHibernationFailed = 223,
        ItemDeleted = 224,
        ItemDeletedAllAsync = 225,
        AutorunAppCount = 226,
        TurnOn = 227,
        CleanDetails = 228,
        Rescan = 229,
        FoundDetails = 230,
        TrialMyComputerOfferClick = 231,
        CleanManually = 232,
        MoveToDetails = 233,
        Opened = 234,
        PressedButtonClean = 235,
        Completed = 236,
        PressStart = 237,
        /// <summary>
        /// Stoped (238) and Stopped (239) are two members with different values, so using one where
        /// the other is expected produces a different integer.
        /// </summary>
        Stoped = 238,
        Stopped = 239,
        CompletedFullScan = 240,
        CompletedFastScan = 241,
        ShowPrivacyKeeperResult = 242,
        ShowPrivacyKeeper = 243,
        RefreshPrivacyKeeperResult = 244,
        FlagthesearoodiecounsNotfoundPrivacyKeeper = 245,
        FlagtheprogramhaveyouNotfoundPrivacyKeeper = 246,
        FlaghistoryNotfoundPrivacyKeeper = 247,
        FlaglastMRUNotfoundPrivacyKeeper = 248,
        FlagRecentlyUsedFileNotfoundPrivacyKeeper = 249,
        FlagthesearcobeaverNotfoundPrivacyKeeper = 250,
        FlagtheopenbuttonclickwasNotfoundPrivacyKeeper = 251,
        /// <summary>
        /// ShredderUsageAction, ShredderUsage and ShredderFilesCleaned are three separate values.
        /// ShredderUsage is also a member of CategoryAnalytics, where it is 55, so converting
        /// between the two enums by integer does not keep the name.
        /// </summary>
        ShredderUsageAction = 252,
        ShredderUsage = 253,
        ShredderFilesCleaned = 254,
        CloseActivationWindow = 255,
        OpenActivationWindow = 256,
        Pay = 257,
        EnterCode = 258,
        Prolong = 259,
        GoToSuppor = 260,
        RemoveInManualMode = 261,
        DoneTimesItSpecialOffersForJack = 262,
        CloseSpecialOffersForJack = 263,
        /// <summary>
        /// This is the last member, at 264; the next entry should take 265 to keep the sequence
        /// unbroken.
        /// </summary>
        BuySpecialOffersForJack = 264,
    }
}
