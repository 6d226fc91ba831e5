using System;
using System.ServiceModel;
using CleanMyPC.Common;
using Common.TrashMonitorNTServiceReference;

namespace CleanMyPCService.WCFServices.TrashMonitor
{
    /// <summary>
    /// The recycle bin monitor's service for the automatic-cleanup window: the window registers for
    /// the bin's size, the clean's progress and its result, and asks for the clean or cancels it.
    /// The window counts as open from its registration until its channel closes; while none is
    /// open, a full bin starts the program's window. WCF creates the one instance when the host
    /// opens; a host started anew gives a new instance, announced by InstanceChanged.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TrashMonitorNTService : ITrashMonitorNTService
    {
        private static readonly object instanceLock = new object();
        private static TrashMonitorNTService instance;

        private ITrashMonitorNTServiceCallback window;
        private DateTime windowStarted = DateTime.MinValue;

        public TrashMonitorNTService()
        {
            TrashMonitorNTService oldInstance;
            lock (instanceLock)
            {
                oldInstance = instance;
                instance = this;
            }

            if (oldInstance != null)
                oldInstance.Unsubscribe();
            CleanMyPCWacther.TrashSizeChanged += OnTrashSizeChanged;
            CleanMyPCWacther.CleanProgressChanged += OnCleanProgressChanged;
            CleanMyPCWacther.CleanFinished += OnCleanFinished;
            InstanceChanged?.Invoke(this, oldInstance);
        }

        public static event Action<TrashMonitorNTService, TrashMonitorNTService> InstanceChanged;

        public event Action<bool> AutomaticCleanupWindowIsOpenChanged;

        public static TrashMonitorNTService Instance
        {
            get
            {
                lock (instanceLock)
                    return instance;
            }
        }

        public void RegisterWindow()
        {
            ITrashMonitorNTServiceCallback callback = OperationContext.Current.GetCallbackChannel<ITrashMonitorNTServiceCallback>();
            window = callback;
            ((ICommunicationObject)callback).Closed += (sender, e) => WindowClosed(callback);
            ((ICommunicationObject)callback).Faulted += (sender, e) => WindowClosed(callback);
            AutomaticCleanupWindowIsOpenChanged?.Invoke(true);
            OnTrashSizeChanged(CleanMyPCWacther.TrashSize);
        }

        public void CleanTrashes(long availableSize)
        {
            CleanMyPCWacther.StartClean(availableSize);
        }

        public void CancelCleanTrashes()
        {
            CleanMyPCWacther.CancelClean();
        }

        private void WindowClosed(ITrashMonitorNTServiceCallback callback)
        {
            if (window != callback)
                return;

            window = null;
            AutomaticCleanupWindowIsOpenChanged?.Invoke(false);
        }

        private void Unsubscribe()
        {
            CleanMyPCWacther.TrashSizeChanged -= OnTrashSizeChanged;
            CleanMyPCWacther.CleanProgressChanged -= OnCleanProgressChanged;
            CleanMyPCWacther.CleanFinished -= OnCleanFinished;
        }

        /// <summary>
        /// With no window registered, a bin over the user's limit starts the program's clean-up
        /// pop-up for the bin (once a minute at most, as its window registers within moments);
        /// the window gets the size when it registers.
        /// </summary>
        private void OnTrashSizeChanged(long size)
        {
            if (window != null)
            {
                CallWindow(callback => callback.UpdateSize(size));
            }
            else if (CleanMyPCWacther.NeedCleanRecycle && DateTime.UtcNow > windowStarted.AddMinutes(1))
            {
                windowStarted = DateTime.UtcNow;
                CmpProcessCreation.StartCleanMyPC(ExternalArgumentsConstants.TRASH_CLEANUP_ARGUMENT + " " + size);
            }
        }

        private void OnCleanProgressChanged(double progress) => CallWindow(callback => callback.ProgressChanged(progress));

        private void OnCleanFinished(long cleanedSize, bool limitationDenied, bool securityDenied) =>
            CallWindow(callback => callback.CleanFinished(cleanedSize, limitationDenied, securityDenied));

        /// <summary>
        /// A window that cannot be reached any more is dropped.
        /// </summary>
        private void CallWindow(Action<ITrashMonitorNTServiceCallback> call)
        {
            ITrashMonitorNTServiceCallback callback = window;
            if (callback == null)
                return;

            try
            {
                call(callback);
            }
            catch (Exception e)
            {
                CleanMyPCService.Log("Trash window unreachable: " + e.Message);
                WindowClosed(callback);
            }
        }
    }
}
