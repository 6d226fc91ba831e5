using System.ComponentModel;
using System.Windows;
using Common;

namespace ReminderSystem.NotificationCenter
{
   /// <summary>
   /// Defines behavior of the <see cref="FrameworkElement"/> notification dispatcher.
   /// </summary>
   public interface INotificationsController
   {
      #region Events

      /// <summary>
      /// Occurs before the element is attached.
      /// </summary>
      event EventHandler<INotificationsController, FrameworkElement> NotificationAttachStarted;

      /// <summary>
      /// Occurs after the element is attached.
      /// </summary>
      event EventHandler<INotificationsController, FrameworkElement> NotificationAttached;

      /// <summary>
      /// Occurs after the element is opened.
      /// </summary>
      event EventHandler<INotificationsController, FrameworkElement> NotificationOpened;

      /// <summary>
      /// Occurs when the element is closing.
      /// </summary>
      event ForwardedEventHandler<INotificationsController, FrameworkElement, CancelEventArgs>
         NotificationClosing;

      /// <summary>
      /// Occurs after the element is closed.
      /// </summary>
      event EventHandler<INotificationsController, FrameworkElement> NotificationClosed;

      /// <summary>
      /// Occurs before the element is detached.
      /// </summary>
      event EventHandler<INotificationsController, FrameworkElement> NotificationDetachStarted;

      /// <summary>
      /// Occurs after the element is detached.
      /// </summary>
      event EventHandler<INotificationsController, FrameworkElement> NotificationDetached;

      #endregion

      #region Public Methods

      /// <summary>
      /// Creates the notification and opens it.
      /// </summary>
      /// <param name="notificationControl">A notification control.</param>
      /// <param name="showDuration">Defines the notification show duration.</param>
      void Notify(FrameworkElement notificationControl, Duration showDuration);
      
      /// <summary>
      /// Closes the notification.
      /// </summary>
      /// <param name="notificationControl">The notification control.</param>
      /// <param name="canBeCanceled">
      /// Indicates whether the closing process can be canceled.
      /// </param>
      void Close(FrameworkElement notificationControl, bool canBeCanceled);

      #endregion
   }
}
