using System;
using System.ComponentModel;
using System.Windows;
using Common;

namespace ReminderSystem.NotificationCenter
{
   /// <summary>
   /// Represents an element that can be attached to <see cref="INotificationsController"/>.
   /// </summary>
   public interface INotificationFrameworkElement
   {
      /// <summary>
      /// Occurs after the element is opened.
      /// </summary>
      event Action<FrameworkElement> Opened;

      /// <summary>
      /// Occurs when the element is closing.
      /// </summary>
      event EventHandler<FrameworkElement, CancelEventArgs> Closing;

      /// <summary>
      /// Occurs after the element is closed.
      /// </summary>
      event Action<FrameworkElement> Closed;

      /// <summary>
      /// Opens the element.
      /// </summary>
      void Open();

      /// <summary>
      /// Closes the element.
      /// </summary>
      void Close(bool canBeCanceled);
   }
}
