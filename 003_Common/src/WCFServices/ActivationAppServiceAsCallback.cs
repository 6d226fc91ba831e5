using System;
using System.Diagnostics;
using System.ServiceModel;
using Common.ActivationNTServiceReference;
using Common.Wcf;

namespace Common.WCFServices
{
    /// <summary>
    /// A program's link to the activation service: while monitoring, the service calls
    /// OnActivated when any program reports an activation, and this hands it to the program's
    /// handler. Each process listens under its own process id.
    /// </summary>
    public class ActivationAppServiceAsCallback : IActivationNTServiceCallback
    {
        private static readonly object sync = new object();
        private static readonly string ListenerId = Process.GetCurrentProcess().Id.ToString();
        private static ActivationNTServiceClient client;
        private static System.Action activated;

        public void OnActivated()
        {
            activated?.Invoke();
        }

        /// <summary>
        /// Registers with the service; with checkNow, also asks whether the product is activated
        /// already and if so calls onActivated at once. Does nothing when the service cannot be
        /// reached.
        /// </summary>
        public static void StartMonitoring(System.Action onActivated, bool checkNow)
        {
            lock (sync)
            {
                activated = onActivated;
                if (client == null)
                    client = WCFClientHelper.CreateActivationNTServiceClient(new ActivationAppServiceAsCallback());
                if (client == null)
                    return;
                try
                {
                    client.AddReportActivatedListener(ListenerId);
                    if (checkNow && client.GetIsActivated())
                        onActivated?.Invoke();
                }
                catch (Exception e) when (e is CommunicationException || e is TimeoutException)
                {
                    client.Abort();
                    client = null;
                }
            }
        }

        public static void StopMonitoring()
        {
            lock (sync)
            {
                activated = null;
                if (client == null)
                    return;
                try
                {
                    client.RemoveReportActivatedListener(ListenerId);
                    client.Close();
                }
                catch (Exception e) when (e is CommunicationException || e is TimeoutException)
                {
                    client.Abort();
                }
                client = null;
            }
        }

        /// <summary>
        /// Tells the service, and through it every listening program, that the product has been
        /// activated.
        /// </summary>
        public static void SendReportActivated()
        {
            var reporter = WCFClientHelper.CreateActivationNTServiceClient(new ActivationAppServiceAsCallback());
            if (reporter == null)
                return;
            try
            {
                reporter.ReportActivated();
                reporter.Close();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                reporter.Abort();
            }
        }
    }
}
