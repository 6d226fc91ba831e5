using System.Collections.Generic;
using System.Xml.Serialization;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The texts of the interface in one language, read by App.LoadLocaleFromFile from
    /// Languages\&lt;culture&gt;.xml: one element per text, and one child element per entry of a list.
    /// </summary>
    public class Locale
    {
        /// <summary>
        /// Texts shown before any language file is read (messages about the program's own start),
        /// by install language. Only English texts are held, so every install language maps to them.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<LocaleCodeEnum, string>> HardLocales = CreateHardLocales();

        public string Activate { get; set; }
        [XmlArray("ActivationErrors")]
        public List<string> ActivationErrors { get; set; }

        public string AddToBlackList { get; set; }
        public string AnErrorOccurredCleanFiles { get; set; }
        public string ApplicationFromWindowsStore { get; set; }
        public string AskClosingEulaWindow { get; set; }
        public string AttachFile { get; set; }
        public string AutomaticDeviceCleanup { get; set; }
        public string AutomaticTrashCleanup { get; set; }
        public string AutorunActivationLabelDisable { get; set; }
        public string AutorunActivationLabelEnable { get; set; }
        public string AutorunItemDoesNotExist { get; set; }
        public string AWDoGetOneInStore { get; set; }
        public string AWDoNotHaveLicenseLey { get; set; }
        public string B { get; set; }
        public string BFull { get; set; }
        public string BrokenApplicationLeftovers { get; set; }
        public string BtnClean { get; set; }
        public string BtnDelete { get; set; }
        public string BugReport_FeedbackTypes { get; set; }
        public string ButtonNext { get; set; }
        public string ButtonPrevious { get; set; }
        public string ButtonStartUsing { get; set; }
        public string ButtonTitle_Continue { get; set; }
        public string ButtonTitle_DiscardAndClose { get; set; }
        public string ButtonTitle_OK { get; set; }
        public string ButtonTitle_SaveAndClose { get; set; }
        public string ButtonTitle_SendFeedback { get; set; }
        public string ButtonTitle_SendReport { get; set; }
        public string ButtonTitle_SendRequest { get; set; }
        public string ButtonTitle_Stop { get; set; }
        public string ButtonTitle_TryAgain { get; set; }
        public string BuyLicense { get; set; }
        public string BuyLicenseAndContinue { get; set; }
        public string Cancel { get; set; }
        public string CannotLaunchStandardUninstaller { get; set; }
        public string CanNotMatchShortcutToApplication { get; set; }
        public string CantUpdateCantParseResponse { get; set; }
        public string CantUpdateNoConnectionToServer { get; set; }
        public string CantUpdateNoInternet { get; set; }
        public string Check { get; set; }
        public string CheckingForUpdates { get; set; }
        public string Chrome { get; set; }
        public string Clean { get; set; }
        public string CleanFound { get; set; }
        public string CleanManually { get; set; }
        public string CleanManuallyForFree { get; set; }
        public string CleanupComplete { get; set; }
        public string Close { get; set; }
        public string CloseProgramsToContinue { get; set; }
        public string ContextUninstallError { get; set; }
        public string CopyrightShot { get; set; }
        public string CouldNotEnableHibernation { get; set; }
        public string Count { get; set; }
        public string CountReal { get; set; }
        public string CrashDescriptionTitle { get; set; }
        public string CrashReportSecondWord { get; set; }
        public string CrashReportUpdateExists { get; set; }
        public string CrashTitle { get; set; }
        public string CrashTitleDescription { get; set; }
        public string DBWasUpdated { get; set; }
        public string DebugMode { get; set; }
        public string DefaultBrowserIsNotSet { get; set; }
        public string DeviceCleanup { get; set; }
        public string Disable { get; set; }
        public string Disabled { get; set; }
        public string DoneWithExclamation { get; set; }
        public string DowngradeIsNotAllowed { get; set; }
        public string Downloading { get; set; }
        public string DownloadsHistory { get; set; }
        public string Edge { get; set; }
        public string EmptyRecycleBin { get; set; }
        public string Enable { get; set; }
        public string EnterLicenseKey { get; set; }
        public string Erase { get; set; }
        public string Erasing { get; set; }
        public string Error { get; set; }
        public string Error_Email { get; set; }
        public string Error_FileIssue_Deleted { get; set; }
        public string Error_FileIssue_Large { get; set; }
        public string Error_Internet { get; set; }
        public string Error_InternetYesNo { get; set; }
        public string Error_Message { get; set; }
        public string Error_Name { get; set; }
        public string Error_OpenANewTrash { get; set; }
        public string Error_Restored { get; set; }
        public string Errors { get; set; }
        public string Errors_CheckError { get; set; }
        public string Errors_CouldNotRunUpdate { get; set; }
        public string Errors_DownloadError { get; set; }
        public string Errors_DownloadValidationError { get; set; }
        public string Errors_GuestPermissions { get; set; }
        public string Errors_NoInternetConnectionError { get; set; }
        public string ErrorSerialNumber { get; set; }
        public string Exclude { get; set; }
        public string ExtensionDescriptionLimit { get; set; }
        public string ExtensionsActivationLabel { get; set; }
        public string Feedback_FeedbackTypes { get; set; }
        public string FeedBackDescriptionTitle { get; set; }
        public string FeedBackTitle { get; set; }
        public string FilesIsNotBeDeleted { get; set; }
        public string Finish { get; set; }
        public string FireFox { get; set; }
        public string FoldersAndFiles { get; set; }
        public string FoldersAndFilesDescription { get; set; }
        public string ForceQuit { get; set; }
        public string FoundZeroKb { get; set; }
        public string FullUninstallDescriptionLimit { get; set; }
        public string FullUninstallDescriptionLimitWinStore { get; set; }
        public string Gadgets { get; set; }
        public string GadgetsDescription { get; set; }
        public string Gb { get; set; }
        public string GbFull { get; set; }
        public string GdprAccept { get; set; }
        public string GdprWelcomeText { get; set; }
        public string GetNewSubscription { get; set; }
        public string GetOneMoreLicense { get; set; }
        public string GoBack { get; set; }
        public string GrayListAlreadyIsEmpty { get; set; }
        public string GrayListHasBeenSuccessfullyCleaned { get; set; }
        public string HelpAbout { get; set; }
        public string HelpContactSupport { get; set; }
        public string HelpDeactivate { get; set; }
        public string HelpShowOnboarding { get; set; }
        public string HibernationActivationLabelDisable { get; set; }
        public string HibernationActivationLabelEnable { get; set; }
        public string HibernationDescriptionLimit { get; set; }
        public string HibernationDisabled { get; set; }
        public string HibernationFileSize { get; set; }
        public string Html5Storage { get; set; }
        public string HWTabLicenseAgreementTopText { get; set; }
        public string IDS_REFRESH { get; set; }
        public string IDS_SCAN { get; set; }
        public string IE { get; set; }
        public string IfYouHave { get; set; }
        public string IgnoreList { get; set; }
        public string IgnoreListAddFolder { get; set; }
        public string IgnoreListMigrationError { get; set; }
        public string InstallAndRelaunch { get; set; }
        public string InvalidEmail { get; set; }
        public string InvalidName { get; set; }
        public string Items { get; set; }
        [XmlArray("ItemsRemoved")]
        public List<string> ItemsRemoved { get; set; }

        public string ItemsWillBeErasedWithoutMaximalSecurity { get; set; }
        public string Kb { get; set; }
        public string KbFull { get; set; }
        public string LastUpdated { get; set; }
        public string LatestVersionState_YouHaveLateste { get; set; }
        public string LeftMenuAutorunDescription { get; set; }
        public string LeftMenuAutorunTitle { get; set; }
        public string LoadSettings { get; set; }
        public string ManufacturerUnknown { get; set; }
        public string Max { get; set; }
        public string Mb { get; set; }
        public string MbFull { get; set; }
        public string MenuStop { get; set; }
        public string Min { get; set; }
        public string MoreInfo { get; set; }
        public string MoreLimit { get; set; }
        [XmlArray("MoreThenNumberMonthsAgo")]
        public List<string> MoreThenNumberMonthsAgo { get; set; }

        public string MoreThenOneMonthAgo { get; set; }
        public string MoreThenYearAgo { get; set; }
        public string MultipleUninstallLimit { get; set; }
        public string MyComputerActivationLabel { get; set; }
        public string Never { get; set; }
        public string No { get; set; }
        public string NoItemsInBlackList { get; set; }
        public string NotRegistered { get; set; }
        [XmlArray("NumberDaysAgo")]
        public List<string> NumberDaysAgo { get; set; }

        [XmlArray("NumberWeeksAgo")]
        public List<string> NumberWeeksAgo { get; set; }

        public string Ok { get; set; }
        public string OnboardingAutorunDescription { get; set; }
        public string OnboardingExtensionsDescription { get; set; }
        public string OnboardingMoreSpace { get; set; }
        public string OnboardingMoreSpeed { get; set; }
        public string OnboardingMultiUninstallerDescription { get; set; }
        public string OnboardingMyComputerDescription { get; set; }
        public string OnboardingNoClutter { get; set; }
        public string OnboardingSubscriptionText { get; set; }
        public string OnboardingWelcome { get; set; }
        public string OnboardingWhatToImprove { get; set; }
        public string OneMonthAgo { get; set; }
        public string Opera { get; set; }
        public string OperaDeveloper { get; set; }
        public string Pause { get; set; }
        public string PermanentItemsWouldNotBeProcessed { get; set; }
        public string PguardShowMainViewButton { get; set; }
        public string PleaseSelectCheckbox { get; set; }
        public string Plugins { get; set; }
        public string PluginsDescription { get; set; }
        public string Preferences { get; set; }
        public string PreferencesAutomaticCleanup { get; set; }
        public string PreferencesCheckForUpdates { get; set; }
        public string PreferencesCheckNow { get; set; }
        public string PreferencesDropAgent { get; set; }
        public string PreferencesEnableSounds { get; set; }
        public string PreferencesGeneral { get; set; }
        public string PreferencesIgnoredLanguages { get; set; }
        public string PreferencesLanguage { get; set; }
        public string PreferencesManageIgnoreList { get; set; }
        public string PreferencesRecycleBin { get; set; }
        public string PreferencesReminders { get; set; }
        public string PreferencesRemindersOff { get; set; }
        public string PreferencesShareSystemInfo { get; set; }
        public string PreferencesUsbDevices { get; set; }
        public string Print { get; set; }
        public string PrivacyActivationLabel { get; set; }
        public string PrivacyAuthorization { get; set; }
        public string PrivacyCache { get; set; }
        public string PrivacyCookies { get; set; }
        public string PrivacyDescriptionLimit { get; set; }
        public string PrivacyGuardName { get; set; }
        public string PrivacyHistory { get; set; }
        public string PrivacyPBAverage { get; set; }
        public string PrivacyPBInactive { get; set; }
        public string PrivacyPBLow { get; set; }
        public string PrivacyPBSafe { get; set; }
        public string PrivacyPolicy { get; set; }
        public string ProgramBaseOrListsCorrupted { get; set; }
        public string ProgramWasUpdated { get; set; }
        public string PurchaseSaleButtonText { get; set; }
        public string PurchaseSaleDescriptionCommon { get; set; }
        public string PurchaseSaleDescriptionMyComputer { get; set; }
        public string QuickErase { get; set; }
        public string QuickEraseAddFile { get; set; }
        public string QuickEraseAddFolder { get; set; }
        public string QuickEraseClearList { get; set; }
        public string ReadyToInstall { get; set; }
        public string ReallyResetGrayList { get; set; }
        public string ReallyWantAddToBlackList { get; set; }
        public string ReallyWantStop { get; set; }
        public string RecycleCleanup { get; set; }
        public string Refresh { get; set; }
        public string RegisteredVersion { get; set; }
        public string RegistryActivationLabel { get; set; }
        public string RegistryHasBeenFixed { get; set; }
        public string RegistryHaveBeenFixed { get; set; }
        public string RegistryItemDescription { get; set; }
        public string RegistryItems { get; set; }
        public string RegistryItemsDescription { get; set; }
        public string RegistryNameItem { get; set; }
        public string ReleaseNotes_Description { get; set; }
        public string RemindMeIn1 { get; set; }
        public string RemindMeIn2 { get; set; }
        public string RemindMeIn3 { get; set; }
        public string RemindMeIn4 { get; set; }
        public string RemoveFromBlackList { get; set; }
        public string RemoveFromList { get; set; }
        public string Safari { get; set; }
        public string ScanFound { get; set; }
        public string ScanningOrCleaningInProgressWhenClosing { get; set; }
        public string Search { get; set; }
        public string SearchLeftovers { get; set; }
        public string Send { get; set; }
        public string SendAndRestart { get; set; }
        public string SendSystemInfo { get; set; }
        public string Session { get; set; }
        public string ShowDetails { get; set; }
        public string ShowMessageForIgnoreList { get; set; }
        public string ShredderActivationLabel { get; set; }
        public string ShredderDescriptionLimit { get; set; }
        public string Skip { get; set; }
        public string SkipThisVersion { get; set; }
        public string SomeExtensionsNeedRebooting { get; set; }
        public string SomeItemsWasNotDeleted { get; set; }
        public string SpecialOfferForJackDescription { get; set; }
        public string StartClean { get; set; }
        public string StartNewScan { get; set; }
        public string Subscribe { get; set; }
        public string SubscriptionEnded { get; set; }
        public string SupportRequest_FeedbackTypes { get; set; }
        public string TerminatedAbnormalReportIssue { get; set; }
        public string TermsOfUse { get; set; }
        public string TextFieldStringValue_CrashReportDescription { get; set; }
        public string TextFieldStringValue_FeedbackDescription { get; set; }
        public string TextViewStringValue_CrashReportForm { get; set; }
        public string TextViewStringValue_FeedbackForm { get; set; }
        public string ThereIsNoInternet { get; set; }
        public string ThereIsNothing { get; set; }
        public string ToolTipHelpView { get; set; }
        public string ToolTipRefresh { get; set; }
        public string TWAreYouSure { get; set; }
        public string TwoDaysAgo { get; set; }
        public string UnableToUninstall { get; set; }
        public string Uncheck { get; set; }
        public string UncheckSystemLanguage { get; set; }
        public string UninstallCaption { get; set; }
        public string UninstallDiscription { get; set; }
        public string UninstallerActivationLabel { get; set; }
        public string UninstallSelectedText { get; set; }
        public string UninstallStart { get; set; }
        public string UninstallStateCleaning { get; set; }
        public string UninstallStateSearching { get; set; }
        public string UninstallStateUninstalling { get; set; }
        public string UninstallStateWaitToClean { get; set; }
        public string UninstallStateWaitToSearch { get; set; }
        public string UninstallWaitingFor { get; set; }
        public string UnknownLanguage { get; set; }
        public string UnregisteredVersion { get; set; }
        public string UnusedPrograms { get; set; }
        public string UnusedProgramsDescription { get; set; }
        public string UpdateErrorCouldNotReplaceFile { get; set; }
        public string UpdateErrorVerifyFailed { get; set; }
        public string Verifying { get; set; }
        public string Version { get; set; }
        public string WantOnSeveralComputers { get; set; }
        public string WasRemoved { get; set; }
        public string WeekAgo { get; set; }
        public string WereRemoved { get; set; }
        public string Willreboot { get; set; }
        public string WindowTitle { get; set; }
        public string WindowTitleStringValue_CrashReport { get; set; }
        public string WindowTitleStringValue_Feedback { get; set; }
        public string Wise { get; set; }
        public string Yes { get; set; }
        public string Yesterday { get; set; }
        public string YouAreUsingThelastVersion { get; set; }
        public string YouCannotDelete { get; set; }
        public string YouCannotDeleteAccessDenied { get; set; }
        public string YouCanStillClean { get; set; }
        public string YouDontSeemToHaveAnAppropriateProgram { get; set; }
        public string YourDeviceIsClean { get; set; }
        public string YourDeviceIsCleanItems { get; set; }
        public string YourEmail { get; set; }
        public string YourName { get; set; }
        public string YourRecycleIsClean { get; set; }
        public string Zero { get; set; }

        private static Dictionary<string, Dictionary<LocaleCodeEnum, string>> CreateHardLocales()
        {
            var english = new Dictionary<LocaleCodeEnum, string>
            {
                { LocaleCodeEnum.AdminUserRequiredString, "CleanMyPC needs administrator rights. Please sign in as an administrator." },
                { LocaleCodeEnum.AdminUserRequiredXPString, "CleanMyPC needs administrator rights. Run it as an administrator?" },
                { LocaleCodeEnum.RunAs, "Run as administrator" },
                { LocaleCodeEnum.Ok, "OK" },
                { LocaleCodeEnum.Cancel, "Cancel" }
            };
            var result = new Dictionary<string, Dictionary<LocaleCodeEnum, string>>();
            foreach (string language in new[] { "en-US", "fr-FR", "de-DE", "es-419", "pt-BR", "ro-RO", "ar-SA", "it-IT", "ru-RU", "ja-JP", "zh-CN", "nl-NL" })
            {
                result[language] = english;
            }

            return result;
        }
    }
}
