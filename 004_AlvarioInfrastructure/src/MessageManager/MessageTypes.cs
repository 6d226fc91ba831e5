namespace Alvario.Infrastructure.MessageManager
{
    /// <summary>
    /// Message identifiers. Values are implicit from 0, so add new members at the end to keep
    /// existing numbers.
    /// </summary>
    public enum MessageTypes
    {
        PleaseSelectCheckbox,
        ZeroCleanSize,
        ReallyWantStop,
        AddToBlackList,
        NoItemsInBlackList,
        RemoveFromBlackList,
        ReallyResetGrayList,
        GrayListHasBeenSuccessfullyCleaned,
        GrayListAlreadyIsEmpty,
        SomeItemsWasNotDeleted,
        PermanentItemsWouldNotBeProcessed,
        UnableToUninstall,
        UpdateErrorVerifyFailed,
        DowngradeIsNotAllowed,
        ProgramWasUpdated,
        DBWasUpdated,
        YouAreUsingThelastVersion,
        UpdateErrorCouldNotReplaceFile,
        AutomaticDeviceCleanup,
        AutomaticTrashCleanup,
        ThereIsNoInternet,
        ProgramCorrupted,
        YouDontSeemToHaveAnAppropriateProgram,
        SomeExtensionsNeedRebooting,
        ScanningOrCleaningInProgressWhenClosing,

        YouCannotDelete,
        YouCannotDeleteAccessDenied,
        ItemsWillBeErasedWithoutMaximalSecurity,
        AdminUserRequired,
        /// <summary>
        /// A separate value from AdminUserRequired, so callers choose which one to use.
        /// </summary>
        AdminUserRequiredXP,
        TerminatedAbnormalReportIssue,
        CannotLaunchStandardUninstaller,
        UncheckSystemLanguage,
        CrashReportUpdateExists,
        DefaultBrowserIsNotSet,
        CantUpdateNoInternet,
        CantUpdateNoConnectionToServer,
        CantUpdateCantParseResponse,
        AreYouSureYouWantToQuit,
        CouldNotEnableHibernation,
        LoadSettings,
        AutorunDoesNotExists,
        RemoveLeftoversAfterReboot,
        /// <summary>
        /// Spelled Shortuct. Use this exact name in lookups.
        /// </summary>
        CantMatchDeletedShortuct,

        MultipleUninstallLimit,
        /// <summary>
        /// Last member. Appending after it keeps all earlier values.
        /// </summary>
        IgnoreListMigrationError,
    }
}
