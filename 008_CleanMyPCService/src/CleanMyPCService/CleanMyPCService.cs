using System;
using System.ServiceProcess;
using Alvario.Modules.Logging.Loggers;
using CleanMyPC.Common;
using CleanMyPCService.ReminderWatchers;
using CleanMyPCService.WCFServices.Activation;
using CleanMyPCService.WCFServices.CmpDataFiles;
using CleanMyPCService.WCFServices.Logging;
using CleanMyPCService.WCFServices.SecureErase;
using CleanMyPCService.WCFServices.TrashMonitor;
using Common.CmpDataFilesServiceReference;
using Common.LoggingServiceReference;
using Common.SecureEraseStarterServiceReference;
using Common.TrashMonitorNTServiceReference;
using Common.Wcf;
using Common.WCFServices.ActivationAppServiceContract;
using ReminderSystem.Reminders;

namespace CleanMyPCService
{
    /// <summary>
    /// The Windows service: it hosts the data-files, logging, trash-monitor, activation and
    /// secure-erase starter WCF services, watches the recycle bins and the USB devices and runs the
    /// reminder watchers. The main program's custom commands 130 to 134 set the recycle bin check
    /// (see CleanMyPCWacther.RecycleBinState; a check put off to the next logon starts again then);
    /// 128 tells it the preferences changed; 140 to 143 ask it to start the hosts its clients could
    /// not reach. Each logon is checked once for the after-scan pop-up.
    /// </summary>
    public class CleanMyPCService : ServiceBase
    {
        public static readonly object SettingsChangingLockObj = new object();

        public static bool EnableAutorunReminder = true;
        public static bool EnableBrowserReminder = true;

        private readonly RecycleDetector recycleDetector = new RecycleDetector();
        private readonly PopupFiring popupFiring = new PopupFiring();
        private readonly IWatcher[] watchers = { new AutorunWatcher(), new BrowsersWatcher(), new ChristmasSaleWatcher(), new RecycledFilesWatcher() };
        private readonly WCFHostParameters cmpDataFilesHost = Host(WCFServiceName.CmpDataFiles, typeof(ICmpDataFilesService), typeof(CmpDataFilesService));
        private readonly WCFHostParameters loggingHost = Host(WCFServiceName.Logging, typeof(ILoggingService), typeof(LoggingService));
        private readonly WCFHostParameters trashMonitorHost = Host(WCFServiceName.TrashMonitorNT, typeof(ITrashMonitorNTService), typeof(TrashMonitorNTService));
        private readonly WCFHostParameters activationHost = Host(WCFServiceName.ActivationNT, typeof(IActivationNTService), typeof(ActivationNTService));
        private readonly WCFHostParameters secureEraseStarterHost = Host(WCFServiceName.SecureEraseStarter, typeof(ISecureEraseStarterService), typeof(SecureEraseStarterService));
        private bool checkRecycleBinAtLogon;

        public CleanMyPCService()
        {
            ServiceName = WCFClientHelper.LoggingWindowsServiceName;
            CanHandleSessionChangeEvent = true;
        }

        public static void Main()
        {
            Run(new CleanMyPCService());
        }

        public static void Log(string message)
        {
            LoggerBase<LoggersWs>.Current.LogInfo(message);
        }

        protected override void OnStart(string[] args)
        {
            cmpDataFilesHost.Start();
            loggingHost.Start();
            trashMonitorHost.Start();
            activationHost.Start();
            secureEraseStarterHost.Start();
            CleanMyPCWacther.StartWatcher();
            DriveDetector.StartUsbDetection();
            recycleDetector.StartTimer();
            foreach (IWatcher watcher in watchers)
                watcher.Start();
            popupFiring.Start();
            StartDropAgent(CmpProcessCreation.GetLoggedOnUserSesionId());
        }

        protected override void OnStop()
        {
            popupFiring.Stop();
            foreach (IWatcher watcher in watchers)
                watcher.Stop();
            recycleDetector.StopTimer();
            CleanMyPCWacther.StopWatcher();
            secureEraseStarterHost.Close();
            activationHost.Close();
            trashMonitorHost.Close();
            loggingHost.Close();
            cmpDataFilesHost.Close();
        }

        protected override void OnCustomCommand(int command)
        {
            Log("Custom command " + command);
            if (command == (int)ReminderServiceSignal.PreferncesChanged)
            {
                // The preferences were saved: the bin's monitoring follows them.
                UserSettings.Current.Refresh();
                ReminderSettings.ReloadCurrent();
                CleanMyPCWacther.RefreshDoRecycleMonitoringStatus();
                CleanMyPCWacther.UpdateState();
            }
            else if (command >= 130 && command <= 134)
            {
                recycleDetector.SetInterval(command - 130);
                // 134, a window closed without a choice, leaves the check's schedule as it is.
                if (command != 130 + (int)CleanMyPCWacther.RecycleBinState.RestartWatcher)
                    checkRecycleBinAtLogon = command == 130 + (int)CleanMyPCWacther.RecycleBinState.RunOnNextLogon;
            }
            else if (command == 140)
            {
                cmpDataFilesHost.Start();
            }
            else if (command == 141)
            {
                loggingHost.Start();
            }
            else if (command == 142)
            {
                trashMonitorHost.Start();
                activationHost.Start();
            }
            else if (command == 143)
            {
                secureEraseStarterHost.Start();
            }
        }

        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            if (changeDescription.Reason == SessionChangeReason.SessionLogon)
            {
                popupFiring.Start();
                if (checkRecycleBinAtLogon)
                {
                    checkRecycleBinAtLogon = false;
                    recycleDetector.StartTimer();
                }
                StartDropAgent(changeDescription.SessionId);
            }
        }

        /// <summary>
        /// With the user's switch on (read afresh), the drop agent starts in the session, with the
        /// outside host of the hot key and hot corner it registers with.
        /// </summary>
        private static void StartDropAgent(int sessionId)
        {
            UserSettings.Current.Invalidate(false);
            if (!UserSettings.Current.EnableSecureEraseDropAgent)
                return;

            CmpProcessCreation.StartCleanMyPCSystemInterop(string.Empty, sessionId);
            CmpProcessCreation.StartCleanMyPCDropAgent(string.Empty, sessionId);
        }

        private static WCFHostParameters Host(WCFServiceName serviceName, Type contractType, Type serviceType)
        {
            WCFHostParameters host = WCFHostParameters.GetDefaultHostParameters(serviceName);
            host.ContractType = contractType;
            host.ServiceType = serviceType;
            return host;
        }
    }
}
