using System;
using System.Configuration;
using System.Threading;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Analytics.Events;

namespace Alvario.Modules.Analytics
{
    /// <summary>
    /// Sends each event to the analytics server over HTTP, on a pool thread, so the caller never
    /// waits on the network. In debug mode with the Mixpanel log on, each event sent is logged.
    /// </summary>
    public class AnalyticsOperation : IAnalyticsOperation
    {
        private readonly ILoggingOperation loggingOperation;
        private readonly IDebugModeOperation debugModeOperation;
        private IEventTracker tracker;

        public AnalyticsOperation(ILoggingOperation loggingOperation, IDebugModeOperation debugModeOperation)
        {
            this.loggingOperation = loggingOperation;
            this.debugModeOperation = debugModeOperation;
        }

        /// <summary>
        /// The server's address: the "AnalyticsAddress" app setting, else this machine. The
        /// tracker takes it when the first event is sent.
        /// </summary>
        public string Address { get; set; } = ConfigurationManager.AppSettings["AnalyticsAddress"] ?? "http://localhost/analytics/";

        private IEventTracker Tracker => this.tracker ?? (this.tracker = new EventTracker(new AnalyticsHttp(), this.Address));

        /// <summary>
        /// Hands this operation to AnalyticsTracker, the one the program's events go through.
        /// </summary>
        public void Initialize()
        {
            AnalyticsTracker.Current.AnalyticsOperation = this;
        }

        public void Run()
        {
        }

        public void SendAnalytics(IAnalyticsEvent eventAnalytic)
        {
            AnalyticsEvent analyticsEvent = AnalyticsConverter.Current.Convert(eventAnalytic);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    bool sent = this.Tracker.Track(analyticsEvent, out object sendData);

                    if (this.debugModeOperation.IsDebugMode && this.debugModeOperation.LoadIsEnableMixpanelLog)
                    {
                        this.loggingOperation.LoggingMixPanel(eventAnalytic, (sent ? "sent " : "not sent ") + sendData);
                    }
                }
                catch (Exception exception)
                {
                    this.loggingOperation.LoggingException(exception);
                }
            });
        }

        /// <summary>
        /// Part of the licence gate: nothing in this module unlocks it, so it reports not activated.
        /// </summary>
        public bool CheckActivation() => false;
    }
}
