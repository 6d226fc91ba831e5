/*
 * Logs analytics events for each destination, each call taking an event and a message, plus plain
 * info and exceptions, on top of the IController pair.
 */
using System;
using Alvario.Infrastructure.Interfaces.AnalyticsEvents;

namespace Alvario.Infrastructure.Interfaces
{
    public interface ILoggingOperation : IController
    {
        void LoggingGoogleAnalytics(IAnalyticsEvent analyticsEvent, string message);
        void LoggingGataHub(IAnalyticsEvent analyticsEvent, string message);
        void LoggingMixPanel(IAnalyticsEvent analyticsEvent, string message);

        void LoggingInfo(string message);
        void LoggingException(Exception exception);
    }
}
