/*
 * Routes one set of command-line arguments to reminder notifications. Settings and interface
 * language are refreshed first, then a RegularReminderManager built from the arguments decides
 * whether a reminder is shown.
 */
using ReminderSystem.Reminders;
using Alvario.Modules.Logging.Loggers;
using System.Linq;

namespace ReminderSystem
{
    sealed class ReminderWindowsManager
    {
        public ReminderWindowsManager()
        {

        }

        #region Public Methods

        public void ProcessArgs(string[] args)
        {
            // Null arguments do nothing; an empty array still goes through logging, the reload and
            // the checks.
            if (args != null)
            {
                LoggersRs.Current.LogInfo("ProcessArgs: " + string.Join(", ", args));

                ReloadReminderSettings();

                RegularReminderManager regularReminderManager = new RegularReminderManager(args);

                // The checks run in this order and the first one that passes shows notifications;
                // all four branches make the same call. If no check passes, nothing is shown.
                if (regularReminderManager.IsRegularReminder())
                {
                    regularReminderManager.ShowNotifications();
                    return;
                }
                else if (regularReminderManager.IsChristmasReminder())
                {
                    regularReminderManager.ShowNotifications();
                    return;
                }
                else if (regularReminderManager.IsTrashMonitor())
                {
                    regularReminderManager.ShowNotifications();
                    return;
                }
                else if (regularReminderManager.IsUsbMonitor())
                {
                    regularReminderManager.ShowNotifications();
                    return;
                }
            }
        }


        private void ReloadReminderSettings()
        {
            ReminderSettings.ReloadCurrent();
            Alvario.Modules.Language.Managers.TranslationManager.Instance.CurrentLanguage = new System.Globalization.CultureInfo(CleanMyPC.Common.UserSettings.Current.InterfaceLanguage);
        }

        #endregion
    }
}
