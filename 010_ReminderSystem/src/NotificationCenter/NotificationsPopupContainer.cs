using System.Windows.Controls;

namespace ReminderSystem.NotificationCenter
{
    /// <summary>
    /// Stacks the notifications of a notification window, newest at the bottom.
    /// </summary>
    public class NotificationsPopupContainer : StackPanel
    {
    }
}
