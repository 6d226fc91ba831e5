using System;
using System.ServiceModel;
using Alvario.Data.UserListsData;
using Common;
using Common.UsbMonitorNTServiceReference;
using Common.Wcf;

namespace CleanMyPCService.WCFServices.UsbMonitor
{
    /// <summary>
    /// The clean-up service of one USB device that DriveDetector saw inserted, hosted at the
    /// device's own address for the device's automatic-cleanup window: the window registers, asks
    /// for the clean or for the device to be ignored, and is closed when the device is removed.
    /// Nothing in the program says what is junk on a device, so none is found and a clean removes
    /// nothing.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class UsbMonitorNTService : IUsbMonitorNTService
    {
        private readonly WCFHostParameters host;
        private IUsbMonitorNTServiceCallback window;

        public UsbMonitorNTService(string pnpId)
        {
            PnpId = pnpId;
            host = WCFHostParameters.GetDefaultHostParameters(WCFServiceName.UsbMonitorNT, Uri.EscapeDataString(pnpId));
            host.ContractType = typeof(IUsbMonitorNTService);
            host.ServiceSingletonInstance = this;
        }

        /// <summary>
        /// The device as the insertion event names it; its removal event names it the same way.
        /// </summary>
        public string PnpId { get; }

        /// <summary>
        /// Opens the device's service for its window. No junk is defined for a device, so none is
        /// listed.
        /// </summary>
        public void FindFiles()
        {
            host.Start();
        }

        public bool RegisterWindow()
        {
            window = OperationContext.Current.GetCallbackChannel<IUsbMonitorNTServiceCallback>();
            return true;
        }

        /// <summary>
        /// Nothing is listed, so nothing is removed and the allowance is not touched.
        /// </summary>
        public void CleanTrashes(long availableSize)
        {
            CallWindow(callback => callback.ProgressChanged(100));
            CallWindow(callback => callback.CleanFinished(0, 0, false, false));
        }

        /// <summary>
        /// No clean runs long enough to be cancelled.
        /// </summary>
        public void CancelCleanTrashes()
        {
        }

        /// <summary>
        /// The device joins the user's flash list, whose devices DriveDetector leaves alone.
        /// </summary>
        public void AddToIgnoreList()
        {
            UserLists.Current.FlashList.Add(new ListEntry { DisplayPath = PnpId });
            XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);
        }

        /// <summary>
        /// The device is gone: its window closes and its service with it.
        /// </summary>
        public void SendCloseWindow()
        {
            CallWindow(callback => callback.CloseWindow());
            host.Close();
        }

        /// <summary>
        /// A window that cannot be reached any more is dropped.
        /// </summary>
        private void CallWindow(Action<IUsbMonitorNTServiceCallback> call)
        {
            IUsbMonitorNTServiceCallback callback = window;
            if (callback == null)
                return;

            try
            {
                call(callback);
            }
            catch (Exception e)
            {
                CleanMyPCService.Log("USB window unreachable: " + e.Message);
                window = null;
            }
        }
    }
}
