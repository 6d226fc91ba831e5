/*
 * Gives the action part of an analytics event as an enum. Each member carries display text in a
 * DescriptionAttribute, and that text differs from the identifier in spacing and punctuation.
 * ToString gives only the identifier, so the display text has to be read from the attribute by
 * reflection.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure.GoogleAnalytics
{
    /// <summary>
    /// No values are assigned, so each member's number is its position: Open is 0, ScanStarted 1,
    /// and None, the last member, is 65. Inserting or reordering members renumbers every member
    /// after that point, which changes any stored or serialized numeric value.
    /// </summary>
    public enum ActionAnalytics
    {
        /// <summary>
        /// As the first member, Open is also default(ActionAnalytics), so an unset action field
        /// reads as Open rather than None.
        /// </summary>
        [Description("Open")] Open, // 0
        [Description("Scan Started")] ScanStarted,
        /// <summary>
        /// Descriptions that end with a colon, like this one, name a quantity such as a total or an
        /// elapsed time but carry no figure themselves.
        /// </summary>
        [Description("First Scan Completed / Total Found:")] FirstScanCompletedTotalFound,
        [Description("Scan Completed / Total Found:")] ScanCompletedTotalFound,
        [Description("Scan Completed / Smart Selected:")] ScanCompletedSmartSelected,
        [Description("Scan Completed / Time Elapsed:")] ScanCompletedTimeElapsed,
        [Description("Scan Interrupted / Total Found:")] ScanInterruptedTotalFound,
        [Description("Scan Interrupted / Smart Selected:")] ScanInterruptedSmartSelected,
        [Description("Scan Interrupted / Time Elapsed:")] ScanInterruptedTimeElapsed,
        [Description("Scan Interrupted / Module:")] ScanInterruptedModule,
        [Description("What’s New")] WhatIsNew,
        [Description("Cleanup Started")] CleanupStarted,
        [Description("Cleanup Completed / Cleaned:")] CleanupCompletedCleaned,
        [Description("Cleanup Completed / Time Elapsed:")] CleanupCompletedTimeElapsed,
        [Description("Cleanup Interrupted / Cleaned:")] CleanupInterruptedCleaned,
        [Description("Cleanup Interrupted / Module:")] CleanupInterruptedModule,
        [Description("Cleanup Interrupted / Time Elapsed")] CleanupInterruptedTimeElapsed,
        [Description("Uninstall Started")] UninstallStarted,
        [Description("Uninstall Completed")] UninstallCompleted,
        [Description("Cleanup Completed")] CleanupCompleted,
        [Description("Complete Uninstall Completed / Time Elapsed:")] CompleteUninstallCompletedTimeElapsed,
        [Description("Complete Uninstall Interrupted / Time Elapsed:")] CompleteUninstallInterruptedTimeElapsed,
        [Description("Module Cleaned")] ModuleCleaned,
        [Description("Module Selected")] ModuleSelected,
        [Description("App Disabled")] AppDisabled,
        [Description("App Enabled")] AppEnabled,
        [Description("App Name")] AppName,
        [Description("Add Item")] AddItem,
        [Description("Items Deleted")] ItemsDeleted,
        [Description("Activation Screen")] ActivationScreen,
        [Description("Activation")] Activation,
        [Description("Re-Activation")] ReActivation,
        [Description("Launch")] Launch,
        /// <summary>
        /// Launch is 32 and AppLaunchTotal is 33 here; numbers like these are what a cast to int
        /// yields, and they are unrelated to the description text.
        /// </summary>
        [Description("App Launch Total")] AppLaunchTotal,
        [Description("Quit")] Quit,
        [Description("Launch Source")] LaunchSource,
        [Description("Amount Deleted – Twitter Total")] AmountDeletedTwitterTotal,
        [Description("List Other Places")] ListOtherPlaces,
        [Description("Open Options")] OpenOptions,
        [Description("Manage Ignore List")] ManageIgnoreList,
        [Description("Select/Deselect Language")] SelectDeselectLanguage,
        [Description("Select/Deselect Removal on Connected devices")] SelectDeselectRemovalonConnecteddevices,
        [Description("Select/Deselect Enable Safe Erase drop agent")] SelectDeselectEnableSafeErasedropagent,
        [Description("Recycle Bin Monitor Set")] RecycleBinMonitorSet,
        [Description("Enable/Disable Sounds")] EnableDisableSounds,
        [Description("Select Interface Language")] SelecInterfaceLanguage,
        [Description("Select/Deselect Anonymous Reports")] SelectDeselectAnonymousReports,
        [Description("Select/Deselect Auto Updates")] SelectDeselectAutoUpdates,
        [Description("Check for Auto Update")] CheckforAutoUpdate,
        [Description("Select Notification Autorun")] SelectNotificationAutorun,
        [Description("Select Notification Browser Closed")] SelectNotificationBrowserClosed,
        [Description("Select Notification File Deleted")] SelectNotificationFileDeleted,
        [Description("Select Notification Application Link Deleted")] SelectNotificationApplicationLinkDeleted,
        [Description("Select Notification Regular Maintenance")] SelectNotificationRegularMaintenance,
        [Description("Select Notification You're logged in")] SelectNotificationYouAreloggedIn,
        [Description("Open Help")] OpenHelp,
        [Description("Open Support Center")] OpenSupportCenter,
        [Description("Open Report Issue")] OpenReportIssue,
        [Description("Open About")] OpenAbout,
        [Description("Open License")] OpenLicense,
        [Description("Submit Issue")] SubmitIssue,
        [Description("Check for Updates automatically")] CheckForUpdatesautomatically,
        [Description("Send anonymous system profile")] SendAnonymousSystemProfile,
        [Description("Uninstalled")] Uninstalled,
        [Description("Refresh")] Refresh,
        /// <summary>
        /// None is last here but first in StartAppType and InAppAbTestVariant, so a check for no
        /// action must compare with None, because a zero value means Open.
        /// </summary>
        [Description("None")] None,
    }
}
