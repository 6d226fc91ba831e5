/*
 * Reports changes made on the Preferences screen to analytics. It compares each setting in
 * UserSettings.TempCurrent and ReminderSettingsGhost.TempCurrent with its counterpart in the
 * matching Current object and sends a RestorableSettings event for each difference. One public
 * entry point runs the per-setting checks in a fixed sequence, and each check reads the shared
 * static settings objects. Most checks only send events, but the auto-update check also saves its
 * value into UserSettings.Current, and the share-system-info check can switch on the tracker's
 * PrivacyShareSystemInfo flag. Detection depends on the Temp and Current values still differing,
 * so the entry point has to run before the two are made equal, or nothing is reported.
 */
using System;
using System.Linq;
using CleanMyPC.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using CleanMyPC.Properties;
using ReminderSystem.Reminders;
using Alvario.Modules.MyComputer.Converters;
using Alvario.Modules.MyComputer.ViewModel.IgnoreList;

namespace CleanMyPC.ViewModel.HelpControls.Utils
{
    internal sealed class PreferencesAnalytics
    {
        /// <summary>
        /// Ignore-list changes are read from the passed view model rather than from the settings
        /// objects, so the caller must pass the instance the user edited. A null argument throws
        /// once SendIgnoredLanguagesChanged is reached, after the other events have already been
        /// sent.
        /// </summary>
        public static void SendPreferencesChangedAnalytics(IIgnoreListViewModel ignoreListViewModel)
        {
            SendNotificationsStatusChanged();
            SendShareSystemInfoChanged();
            SendAutoUpdateChanged();
            SendCleanConnectedDevicesChanged();
            SendSecureEraseDropAgentChanged();
            SendSoundsChanged();
            SendRecycleBinMonitorChanged();
            SendInterfaceLangageChanged();
            SendIgnoredLanguagesChanged(ignoreListViewModel);
        }

        private static void SendAutoUpdateChanged()
        {
            // The event fires only when the TempCurrent value differs from the Current one,
            // compared with Equals on the two booleans.
            if (!UserSettings.TempCurrent.PrivacyCheckForUpdatesAutomatically.Equals(UserSettings.Current.PrivacyCheckForUpdatesAutomatically))
            {
                if (UserSettings.TempCurrent.PrivacyCheckForUpdatesAutomatically)
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.CheckUpdateInPreferences, Resources.DM_Label, null);
                    // Besides reporting, this branch persists the new value through
                    // CheckForUpdatesAutomaticallySave, so this check changes UserSettings.Current
                    // and does not only observe it.
                    UserSettings.Current.CheckForUpdatesAutomaticallySave(true);
                }
                else
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.CheckUpdateInPreferences, Resources.DM_Label, null);
                    UserSettings.Current.CheckForUpdatesAutomaticallySave(false);
                }
            }
        }

        private static void SendCleanConnectedDevicesChanged()
        {
            if (!UserSettings.TempCurrent.AutomaticCleanSystemJunk.Equals(UserSettings.Current.AutomaticCleanSystemJunk))
            {
                if (UserSettings.TempCurrent.AutomaticCleanSystemJunk)
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.AutomaticallyCleanConnectedDevices, Resources.DM_Label);
                }
                else
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.AutomaticallyCleanConnectedDevices, Resources.DM_Label);
                }
            }
        }

        private static void SendIgnoredLanguagesChanged(IIgnoreListViewModel ignoreListViewModel)
        {
            // Each changed language item reports on its own, so changing three languages sends
            // three events; items whose WasChanged returns false are skipped.
            foreach (var item in ignoreListViewModel.LanguageIgnoreItemsCollection)
            {
                if (item.WasChanged())
                {
                    // The converter turns the stored two-letter ISO code into a display name; the
                    // null-conditional ToString passes a null conversion result on as a null label
                    // instead of throwing.
                    string languageName = new TwoLetterIsoLanguageNameToNameConverter().Convert(item.Name,
                        null, null, null)?.ToString();

                    // IsChecked holds the state after the edit, so a checked item is reported as
                    // added to the skip list and an unchecked one as removed from it.
                    ActionAnalytics action = item.IsChecked
                        ? ActionAnalytics.AddLanguageToSkipItem : ActionAnalytics.RemoveLanguageFromSkippedItem;

                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        action, languageName);
                }
            }
        }

        private static void SendInterfaceLangageChanged()
        {
            // The label sent is the value from UserSettings.Current, not the one from TempCurrent.
            if (UserSettings.TempCurrent.InterfaceLanguage != UserSettings.Current.InterfaceLanguage)
            {
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                    ActionAnalytics.OpenContextMenuPreferences, UserSettings.Current.InterfaceLanguage, null);
            }
        }

        private static void SendNotificationsStatusChanged()
        {
            // The loop is driven by the TempCurrent entries, so a reminder type present only in
            // Current is never visited.
            foreach (var settingsForType in
                ReminderSettingsGhost.TempCurrent.TypedSettings)
            {
                var currentItem =
                    ReminderSettingsGhost.Current.TypedSettings.FirstOrDefault(item =>
                        item.CurrentType == settingsForType.CurrentType);
                // A TempCurrent type with no matching entry in Current gets null from
                // FirstOrDefault and is skipped without an event.
                if (currentItem != null)
                {
                    if (!currentItem.IsDisabledByUser.Equals(settingsForType.IsDisabledByUser))
                    {
                        ActionAnalytics actionForSender = ActionAnalytics.Default;

                        // Only Memory, PerformanceIssue, OptimizationSuggestion and BackUp map to
                        // an action; any other reminder type leaves Default, and the check below
                        // suppresses its event.
                        switch (settingsForType.CurrentType)
                        {
                            case ReminderType.Memory:
                                actionForSender = ActionAnalytics.OpenContextMenuRAMReminder;
                                break;
                            case ReminderType.PerformanceIssue:
                                actionForSender = ActionAnalytics.OpenContextMenuPerformanceReminder;
                                break;
                            case ReminderType.OptimizationSuggestion:
                                actionForSender = ActionAnalytics.OpenContextMenuOptimizationReminder;
                                break;
                            case ReminderType.BackUp:
                                actionForSender = ActionAnalytics.OpenContextMenuBackUpReminder;
                                break;
                        }
                        if (actionForSender != ActionAnalytics.Default)
                        {
                            if (settingsForType.IsDisabledByUser)
                            {
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences,
                                    CategoryAnalytics.RestorableSettings, actionForSender, Resources.DM_Label);
                            }
                            else
                            {
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences,
                                    CategoryAnalytics.RestorableSettings, actionForSender, Resources.DM_Label);
                            }
                        }
                    }
                }
            }
        }

        private static void SendRecycleBinMonitorChanged()
        {
            var isControlChanged =
                !UserSettings.TempCurrent.IsRecycleBinMonitorEnable.Equals(UserSettings.Current.IsRecycleBinMonitorEnable);
            var isInputChanged =
                !UserSettings.TempCurrent.AdvancedRecycleMonitorSize.Equals(UserSettings.Current.AdvancedRecycleMonitorSize);

            // Either toggling the monitor or changing its size threshold sends one event. The
            // value is the TempCurrent size in whole megabytes while the monitor is enabled and 0
            // while it is disabled; for example, 524288000 bytes gives 500.
            if (isControlChanged || isInputChanged)
            {
                // The empty catch swallows failures in the conversion and send. This includes an
                // OverflowException from Convert.ToInt32 when the megabyte count exceeds
                // int.MaxValue, and in that case no event goes out.
                try
                {
                    var sizeMb = ConvertBytesToMegabytes(UserSettings.TempCurrent.AdvancedRecycleMonitorSize);

                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.OpenContextMenuFreeDiskMonitor, Resources.DM_Label,
                        UserSettings.TempCurrent.IsRecycleBinMonitorEnable ? Convert.ToInt32(sizeMb) : 0);
                }
                catch
                {
                }
            }
        }

        private static void SendSecureEraseDropAgentChanged()
        {
            if (!UserSettings.TempCurrent.EnableSecureEraseDropAgent.Equals(UserSettings.Current.EnableSecureEraseDropAgent))
            {
                if (UserSettings.TempCurrent.EnableSecureEraseDropAgent)
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.OpenContextMenuSecureErase, Resources.DM_Label, null);
                }
                else
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.OpenContextMenuSecureErase, Resources.DM_Label, null);
                }
            }
        }

        private static void SendShareSystemInfoChanged()
        {
            if (!UserSettings.TempCurrent.PrivacyShareSystemInfo.Equals(UserSettings.Current.PrivacyShareSystemInfo))
            {
                if (UserSettings.TempCurrent.PrivacyShareSystemInfo)
                {
                    // Turning sharing on sets the tracker's flag before sending, so the tracker
                    // already holds true when this event is sent. Turning it off leaves that flag
                    // untouched here.
                    AnalyticsTracker.Current.PrivacyShareSystemInfo = true;
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.ShareSystemInfo, Resources.DM_Label);
                }
                else
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.ShareSystemInfo, Resources.DM_Label);
                }
            }
        }

        private static void SendSoundsChanged()
        {
            if (!UserSettings.TempCurrent.EnableSounds.Equals(UserSettings.Current.EnableSounds))
            {
                if (UserSettings.TempCurrent.EnableSounds)
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.Sounds, Resources.DM_Label, null);
                }
                else
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Preferences, CategoryAnalytics.RestorableSettings,
                        ActionAnalytics.Sounds, Resources.DM_Label, null);
                }
            }
        }

        private static double ConvertBytesToMegabytes(long bytes)
        {
            // The long is converted to float before it is divided by 1024 twice, so the result
            // keeps only float precision (about seven significant digits) before it widens to
            // double. Convert.ToInt32 later rounds to the nearest integer with ties to even, so
            // 1572864 bytes gives 1.5 and is sent as 2.
            return (bytes / 1024f) / 1024f;
        }
    }
}
