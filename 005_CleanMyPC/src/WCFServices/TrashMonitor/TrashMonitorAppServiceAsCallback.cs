namespace CleanMyPC.WCFServices.TrashMonitor
{
    using System;
    using System.ServiceModel;
    using CleanMyPC.OperationWindows;
    using global::Common.TrashMonitorNTServiceReference;
    using global::Common.Wcf;

    /// <summary>
    /// The recycle bin pop-up's side of the service's trash monitor: it connects on creation,
    /// registers the window, asks for the clean, and hands the bin's size, the clean's progress,
    /// its result and the request to close on to the window.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class TrashMonitorAppServiceAsCallback : ITrashMonitorNTServiceCallback, IDisposable
    {
        private readonly TrashMonitorNTServiceClient client;

        public TrashMonitorAppServiceAsCallback()
        {
            client = WCFClientHelper.CreateTrashMonitorNTServiceClient(this);
        }

        public AutomaticCleanUp AssotiatedWindow { get; set; }

        public void SendRegisterWindow() => client?.RegisterWindow();

        public void SendCleanTrash(long availableSize) => client?.CleanTrashes(availableSize);

        public void SendCancelCleanTrash() => client?.CancelCleanTrashes();

        public void UpdateSize(long currentSize) => AssotiatedWindow?.UpdateTrashSize(currentSize);

        public void ProgressChanged(double currentProgress) => AssotiatedWindow?.UpdateTrashCleanProgress(currentProgress);

        public void CleanFinished(long cleanedSize, bool limitationDenied, bool securityDenied) =>
            AssotiatedWindow?.TrashCleanFinished(cleanedSize, limitationDenied, securityDenied);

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
