using System;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure;
using Alvario.Modules.Logging.Loggers;

namespace Alvario.Modules.Logging
{
    /// <summary>
    /// The program's own log (Logs/LoggingOperation.log): its messages, its exceptions and, in
    /// debug mode, the analytics it sends.
    /// </summary>
    public class LoggingOperation : LoggerBase<LoggingOperation>, ILoggingOperation
    {
        public void Initialize()
        {
        }

        public void Run()
        {
        }

        public void LoggingGoogleAnalytics(IAnalyticsEvent analyticsEvent, string message) => this.LogAnalytics("GoogleAnalytics", analyticsEvent, message);

        public void LoggingGataHub(IAnalyticsEvent analyticsEvent, string message) => this.LogAnalytics("DataHub", analyticsEvent, message);

        public void LoggingMixPanel(IAnalyticsEvent analyticsEvent, string message) => this.LogAnalytics("MixPanel", analyticsEvent, message);

        public void LoggingInfo(string message) => this.LogInfo(message);

        public void LoggingException(Exception exception) => this.LogError(exception.Message, exception);

        private void LogAnalytics(string sink, IAnalyticsEvent analyticsEvent, string message)
        {
            this.LogDebug(string.Format("{0} {1}/{2}/{3}/{4}: {5}", sink, analyticsEvent.Screens, analyticsEvent.Category,
                analyticsEvent.Action, analyticsEvent.Label, message));
        }
    }
}
