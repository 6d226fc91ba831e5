using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Common;

namespace ReminderSystem.NotificationCenter
{
    /// <summary>
    /// Shows notifications in one borderless, topmost window of the given type at the bottom right
    /// of the work area, NotificationAreaWidth wide. A notification stays its show duration (an
    /// automatic duration, until it is closed) and is detached when it closes; the window hides
    /// when it holds none. All calls are made on the UI thread.
    /// </summary>
    public class NotificationsPopupManager<TWindow> : INotificationsController where TWindow : Window, INotificationWindow, new()
    {
        private TWindow window;

        public static NotificationsPopupManager<TWindow> Current { get; } = new NotificationsPopupManager<TWindow>();

        public static double NotificationAreaWidth { get; set; } = 554;

        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationAttachStarted;

        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationAttached;

        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationOpened;

        public event ForwardedEventHandler<INotificationsController, FrameworkElement, CancelEventArgs> NotificationClosing;

        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationClosed;

        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationDetachStarted;

        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationDetached;

        public void Notify(FrameworkElement notificationControl, Duration showDuration)
        {
            NotificationAttachStarted?.Invoke(this, notificationControl);
            if (window == null)
            {
                window = new TWindow
                {
                    Width = NotificationAreaWidth,
                    SizeToContent = SizeToContent.Height,
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Topmost = true
                };
                window.SizeChanged += (sender, e) => PlaceWindow();
            }

            window.NotificationContainer.Children.Add(notificationControl);
            window.Show();
            PlaceWindow();
            NotificationAttached?.Invoke(this, notificationControl);

            if (notificationControl is INotificationFrameworkElement element)
            {
                element.Opened += opened => NotificationOpened?.Invoke(this, opened);
                element.Closing += (closing, e) => NotificationClosing?.Invoke(this, closing, e);
                element.Closed += Detach;
                element.Open();
            }
            else
            {
                NotificationOpened?.Invoke(this, notificationControl);
            }

            if (showDuration.HasTimeSpan)
            {
                DispatcherTimer timer = new DispatcherTimer { Interval = showDuration.TimeSpan };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    Close(notificationControl, true);
                };
                timer.Start();
            }
        }

        public void Close(FrameworkElement notificationControl, bool canBeCanceled)
        {
            if (notificationControl is INotificationFrameworkElement element)
                element.Close(canBeCanceled);
            else
                Detach(notificationControl);
        }

        private void Detach(FrameworkElement notificationControl)
        {
            if (window == null || !window.NotificationContainer.Children.Contains(notificationControl))
                return;

            NotificationClosed?.Invoke(this, notificationControl);
            NotificationDetachStarted?.Invoke(this, notificationControl);
            window.NotificationContainer.Children.Remove(notificationControl);
            NotificationDetached?.Invoke(this, notificationControl);

            if (window.NotificationContainer.Children.Count == 0)
                window.Hide();
        }

        private void PlaceWindow()
        {
            Rect workArea = SystemParameters.WorkArea;
            window.Left = workArea.Right - window.ActualWidth;
            window.Top = workArea.Bottom - window.ActualHeight;
        }
    }
}
