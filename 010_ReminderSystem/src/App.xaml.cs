/*
 * Hosts the WPF side of the reminder process. On startup it wires up the module container and
 * reminder controller, sends a startup analytics screen, sizes the notification popup area to the
 * screen, and passes the command-line arguments to ReminderWindowsManager. ShownReminders holds
 * the reminder data currently attached as popups: the popup manager's attach event adds to it and
 * its detach event removes from it, and both handlers and GetShownReminder take one private lock
 * around the list.
 */
using ReminderSystem.Controls;
using ReminderSystem.Reminders;
using ReminderSystem.Reminders.ReminderParamaters;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Modules.Analytics;
using Alvario.Modules.DebugMode;
using Alvario.Modules.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Unity;

namespace ReminderSystem
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static App CurrentApp
        {
            get
            {
                return (App)App.Current;
            }
        }

        /// <summary>
        /// Holds the DataContainer of each Reminder popup between its attach and detach events.
        /// </summary>
        public List<ReminderInfo> ShownReminders { get; } = new List<ReminderInfo>();

        
        private readonly object shownRemindersLock = new object();
        /// <summary>
        /// ToList runs while the lock is still held, because Where is deferred and enumerating it
        /// after the lock is released would read the list unguarded; the caller gets a separate
        /// list.
        /// </summary>
        public List<ReminderInfo> GetShownReminder(ReminderType reminderType)
        {
            lock (shownRemindersLock)
            {
                return ShownReminders.Where(item => item.CurrentType == reminderType).ToList();
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            var container = new Unity.UnityContainer();

            {
                // Modules are registered on the bootstrapper before the controller below is
                // resolved from the same container.
                container
                    .Resolve<Bootstrapper>()
                    .RegisterModule(typeof(DebugModeModule))
                    .RegisterModule(typeof(AnalyticsModule))
                    .RegisterModule(typeof(LoggingModule));
            }


            ApplicationReminderController applicationController = container.Resolve<ApplicationReminderController>();

            applicationController.Initialize();
            applicationController.Run();
            
            // Analytics
            {
                AnalyticsTracker.Current.IsMainWindowsLoad = true;
                AnalyticsTracker.Current.IsControllerLoad = true;
                AnalyticsTracker.Current.PrivacyShareSystemInfo = CleanMyPC.Common.UserSettings.Current.PrivacyShareSystemInfo;
                AnalyticsTracker.Current.SendScreen(ScreensAnalytics.tooltipEasterEggController, true, false, false, true);
            }


            base.OnStartup(e);

            // The width is 554 scaled by GetScalingNumber, e.g. about 473 on a 1366×728 work area;
            // it is set before the handlers are attached.
            ReminderSystem.NotificationCenter.NotificationsPopupManager<MainWindow>.NotificationAreaWidth = 554 * GetScalingNumber();
            ReminderSystem.NotificationCenter.NotificationsPopupManager<MainWindow>.Current.NotificationAttachStarted += PopupManagerNotificationAttachStarted;
            ReminderSystem.NotificationCenter.NotificationsPopupManager<MainWindow>.Current.NotificationDetached += PopupManagerNotificationDetached;
            ReminderTypeInfo.Init();

            ReminderWindowsManager reminderWindowsManager = new ReminderWindowsManager();
            reminderWindowsManager.ProcessArgs(e.Args);
        }

        /// <summary>
        /// Shrinks the work-area height in 1% steps from 95% until a 4:3 box of that height fits
        /// the width, then returns the smaller of boxHeight/720 and boxWidth/1080, which the
        /// closing expressions reduce to, capped at 1. Example: a 1366×728 work area gives a
        /// 691.6×922.1 box on the first pass, ratios 0.9606 and 0.8538, and a result of 0.8538; a
        /// 1920×1040 work area gives ratios above 1, so the result is 1.
        /// </summary>
        private double GetScalingNumber()
        {
            double scalingNumber = 1;
            double scalingNumberHeight = 0;
            double scalingNumberWidth = 0;
            double hdScreenHeight = 720;
            double fhdScreenHeight = 1080;

            double scalingFromHeight = 1;
            double scalingFromWidth = 1;

            double percentageCheck = 95;

            bool correctProportion = false;

            while (!correctProportion)
            {

                scalingNumberHeight = SystemParameters.WorkArea.Height;
                scalingNumberHeight = (scalingNumberHeight / 100) * percentageCheck;

                scalingNumberWidth = (scalingNumberHeight / 3) * 4;

                percentageCheck--;

                // This height test holds on every pass, so only the width test ends the loop.
                if (scalingNumberHeight <= SystemParameters.WorkArea.Height)
                {
                    if (scalingNumberWidth <= SystemParameters.WorkArea.Width)
                    {
                        correctProportion = true;
                    }


                }

            }

            scalingFromHeight = scalingNumber - ((hdScreenHeight - scalingNumberHeight) / (hdScreenHeight / 100)) / 100;
            scalingFromWidth = scalingNumber - ((fhdScreenHeight - scalingNumberWidth) / (fhdScreenHeight / 100)) / 100;


            if (scalingFromHeight != 1 || scalingFromWidth != 1)
            {
                if (scalingFromHeight < scalingFromWidth)
                {
                    scalingNumber = scalingFromHeight;
                }
                else
                {
                    scalingNumber = scalingFromWidth;
                }
            }

            if (scalingNumber > 1)
            {
                scalingNumber = 1;
            }

            return scalingNumber;

        }

        private void PopupManagerNotificationAttachStarted(ReminderSystem.NotificationCenter.INotificationsController sender, FrameworkElement orginalSender)
        {
            Reminder r = orginalSender as Reminder;
            if (r != null)
            {
                lock (shownRemindersLock)
                {
                    ShownReminders.Add(r.DataContainer);
                }
            }
        }

        private void PopupManagerNotificationDetached(ReminderSystem.NotificationCenter.INotificationsController sender, FrameworkElement orginalSender)
        {
            Reminder r = orginalSender as Reminder;
            if (r != null)
            {
                lock (shownRemindersLock)
                {
                    // Remove drops the first entry equal to this DataContainer and returns false
                    // if there is none.
                    bool success = ShownReminders.Remove(r.DataContainer);
                }
                // The type is marked not shown on every Reminder detach, even if the list held no
                // entry for it.
                ReminderTypeInfo.SetShown(r.DataContainer.CurrentType, false);
            }
        }
    }
}
