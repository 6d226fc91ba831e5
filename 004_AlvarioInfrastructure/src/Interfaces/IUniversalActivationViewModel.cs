/*
 * Lets callers open an activation window with SetNewWindows, passing a screen, an event label, and
 * optional step, type, timing and cleanup figures. It also declares the enums those arguments use.
 */
using Alvario.Infrastructure.GoogleAnalytics;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IUniversalActivationViewModel
    {
        bool IsDisableEnable { get; set; }
        bool IsManualCleanupForFree { get; set; }

        /// <summary>
        /// Optional arguments default to the activation step of a not-activated offer, After
        /// timing, zero size and count, and an empty autorun name.
        /// </summary>
        void SetNewWindows(ScreensAnalytics screensAnalytics, string eventLabel, UniversalActivationStep activationStep = UniversalActivationStep.Activation, UniversalActivationType activationType = UniversalActivationType.NotActivated,
            UniversalActivationTime activationTime = UniversalActivationTime.After, double sizeToBeCleaned = 0, long countToBeCleaned = 0, string autorunName = "");
    }

    /// <summary>
    /// No values are set, so Common is 0 and the default, while NotActivated, the SetNewWindows
    /// default, is 15; adding members before it changes that number.
    /// </summary>
    public enum UniversalActivationType
    {
        Common,
        MyComputer,
        Hibernation,
        RegistryMaintenance,
        CompleteUninstall,
        CompleteUninstallWinStore,
        Autorun,
        PrivacyGuard,
        Shredder,
        Extensions,
        ReSubscription,
        ActivityInProgress,
        AutomaticTimeMachine,
        Activated,
        Hidden,
        NotActivated,
        Wait,
        UnitradeNextVersionInfoViewModel,
        OptimizeSystemAllMemory,
        AwokenWidget,
        NeedRestart,
        WithOneStepFree,
        StoreAppTrial,
        UninstallActionTrial,
        Purchase,
        Registry,
        ProUpgradeMenu,
        NoLicense,
        DownloadTheFileToClean,
        LeftMenuSpaceActivate,
        ButtonChangebleSpaceActivate,
        ShowDiagramActivate,
        ButtonCleanRegistry,
        ButtonUniInstallActivate,
        LeftMenuMyCompInstallActivate,
        AutorunActivate,
        AppsActivate,
    }

    /// <summary>
    /// Names here recur in UniversalActivationType with other numbers (NotActivated is 6 here but
    /// 15 there), so convert between the two by name, not by cast.
    /// </summary>
    public enum UniversalActivationContent
    {
        Normal,
        TierTest,
        SubscriptionTest,
        ReSubscription,
        Test,
        HappyDay,
        NotActivated,
        Activated,
        RestoreSalePrice,
        Other,
        Trial,
        AnonymousActivation,
        RegularLicense,
    }

    /// <summary>
    /// Activation, the SetNewWindows default step, is 9, while Start is 0 and
    /// default(UniversalActivationStep), so the optional default differs from the type's default.
    /// </summary>
    public enum UniversalActivationStep
    {
        Start,
        EnterKey,
        Done,
        None,
        RunUnlimitedTrial,
        UpgradeTo,
        Trial,
        SubmitCode,
        ActivatedMenu,
        Activation,
        Ready,
        ActivationComplete,
    }

    /// <summary>
    /// After is 0, so the SetNewWindows timing default equals default(UniversalActivationTime).
    /// Optional defaults are compiled into each call site, so changing one reaches callers only
    /// when they are rebuilt.
    /// </summary>
    public enum UniversalActivationTime
    {
        After,
        Before,
        PreScan,
        PostUninstall,
        None,
        OneYear,
        OnlyClean,
        OnlyRegClean,
    }
}
