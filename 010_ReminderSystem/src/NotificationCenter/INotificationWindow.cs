/*
 * Declares a window contract whose only member exposes a NotificationsPopupContainer to callers.
 */
namespace ReminderSystem.NotificationCenter
{
   public interface INotificationWindow
   {
      #region Properties

      //
      // Summary:
      //     Gets the notifications container.
      NotificationsPopupContainer NotificationContainer { get; }
      #endregion



   }
}
