using System.Windows;
using System.Windows.Media;
using ReminderSystem.Controls;
using ReminderSystem.NotificationCenter;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// One reminder: what its control shows (texts by language key, header colour, image), what its
    /// button does, and the data it was raised with. Show puts its control in the notification
    /// area unless the type is not allowed, turned off by the user or already on screen.
    /// </summary>
    public abstract class ReminderInfo
    {
        public object AssociatedObject { get; set; }

        public abstract string ButtonTextLocalizedResource { get; }

        public abstract ReminderType CurrentType { get; }

        public abstract string DisableCheckBoxTextLocalizedResource { get; }

        public abstract Brush HeaderBrush { get; }

        public abstract string HeaderTextLocalizedResource { get; }

        public abstract ImageSource Image { get; }

        public abstract bool ShowingAllowed { get; }

        public Reminder NotificationControl { get; private set; }

        public void Show(Duration showDuration)
        {
            if (!ShowingAllowed || !ReminderSettings.Current.GetSettingsForType(CurrentType).IsShow || ReminderTypeInfo.IsShown(CurrentType))
                return;

            ReminderTypeInfo.SetShown(CurrentType, true);
            NotificationControl = GetNotificationControl();
            NotificationControl.DataContainer = this;
            NotificationsPopupManager<MainWindow>.Current.Notify(NotificationControl, showDuration);
        }

        /// <summary>
        /// The button's action; here it closes the reminder.
        /// </summary>
        public virtual void InvokeAction()
        {
            Close();
        }

        public void Close()
        {
            if (NotificationControl != null)
                NotificationsPopupManager<MainWindow>.Current.Close(NotificationControl, false);
        }

        protected abstract Reminder GetNotificationControl();
    }
}
