namespace CleanMyPC.WCFServices.UsbMonitor
{
    using System;
    using System.ServiceModel;
    using CleanMyPC.OperationWindows;
    using global::Common.UsbMonitorNTServiceReference;
    using global::Common.Wcf;

    /// <summary>
    /// The USB drive pop-up's side of the service's monitor for the drive with the given device
    /// id: it connects on creation, registers the window, asks for the clean or for the drive to be
    /// ignored, and hands the clean's progress, its result and the request to close on to the
    /// window.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class UsbMonitorAppServiceAsCallback : IUsbMonitorNTServiceCallback, IDisposable
    {
        private readonly UsbMonitorNTServiceClient client;

        public UsbMonitorAppServiceAsCallback(string pnpId)
        {
            client = WCFClientHelper.CreateUsbMonitorNTServiceClient(this, pnpId);
        }

        public AutomaticCleanUp AssotiatedWindow { get; set; }

        public void SendRegisterWindow() => client?.RegisterWindow();

        public void SendCleanTrash(long availableSize) => client?.CleanTrashes(availableSize);

        public void SendCancelCleanTrash() => client?.CancelCleanTrashes();

        public void SendAddToIgnoreList() => client?.AddToIgnoreList();

        public void ProgressChanged(double currentProgress) => AssotiatedWindow?.UpdateUsbCleanProgress(currentProgress);

        public void CleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied) =>
            AssotiatedWindow?.UsbCleanFinished(cleanedSize, numberOfCleanedItems, limitationDenied, securityDenied);

        public void CloseWindow() => AssotiatedWindow?.Dispatcher.BeginInvoke(new Action(AssotiatedWindow.Close));

        /// <summary>
        /// Closes the connection, which tells the service the window is gone; a broken one is
        /// dropped.
        /// </summary>
        public void Dispose()
        {
            try
            {
                client?.Close();
            }
            catch (Exception)
            {
                client?.Abort();
            }
        }
    }
}
