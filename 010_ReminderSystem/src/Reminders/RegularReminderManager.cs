using System;
using System.Linq;
using System.Windows;
using ReminderSystem.Reminders.ReminderDataObjects;
using ReminderSystem.Reminders.ReminderParamaters;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// Reads a reminder request from the arguments the service starts the program with,
    /// "PopupType=&lt;type&gt;|Specified App=&lt;value&gt;|&lt;more values&gt;" (the process
    /// command line splits it at its spaces), and shows its reminder. The after-cleaning pop-up is
    /// the regular clean reminder: with a junk size it is shown with that size, with no values it
    /// closes the regular clean reminders on screen.
    /// </summary>
    public class RegularReminderManager
    {
        public const string AfterCleaningPopup = "AfterCleaningPopup";
        public const string ChristmasPopup = "ChristmasPopup";
        public const string ShowDeletingTrashPopup = "ShowDeletingTrashPopup";
        public const string UsbMonitorPopup = "UsbMonitorPopup";

        private const string PopupTypePrefix = "PopupType=";
        private const string SpecifiedAppPrefix = "Specified App=";

        private readonly string popupType;
        private readonly string[] values;

        public RegularReminderManager(string[] args)
        {
            string[] parts = string.Join(" ", args).Split('|');
            popupType = parts[0].StartsWith(PopupTypePrefix, StringComparison.Ordinal) ? parts[0].Substring(PopupTypePrefix.Length) : parts[0];
            values = parts.Skip(1).Select(part => part.StartsWith(SpecifiedAppPrefix, StringComparison.Ordinal) ? part.Substring(SpecifiedAppPrefix.Length) : part).ToArray();
        }

        public bool IsRegularReminder() => popupType == AfterCleaningPopup;

        public bool IsChristmasReminder() => popupType == ChristmasPopup;

        public bool IsTrashMonitor() => popupType == ShowDeletingTrashPopup;

        public bool IsUsbMonitor() => popupType == UsbMonitorPopup;

        /// <summary>
        /// Only the regular clean reminder is written; a request of the other kinds shows nothing.
        /// Runs on the UI thread.
        /// </summary>
        public void ShowNotifications()
        {
            if (!IsRegularReminder())
                return;

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (values.Length == 0)
                {
                    foreach (ReminderInfo reminder in App.CurrentApp.GetShownReminder(ReminderType.RegularClean))
                        reminder.Close();
                    return;
                }

                long foundSize = values.Length > 1 && long.TryParse(values[1], out long size) ? size : 0;
                new RegularCleanReminderInfo
                {
                    AssociatedObject = new CleaningData { ShowSize = foundSize > 0, CleanedSize = foundSize }
                }.Show(Duration.Automatic);
            }));
        }
    }
}
