namespace Alvario.Common.GoogleAnalytics
{
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.AnalyticsEvents;
    using Alvario.Infrastructure.Interfaces;

    /// <summary>
    /// The one place the programs report screens and events through. It builds each event and hands
    /// it to the analytics module's operation, and only while the user allows sharing system
    /// information (PrivacyShareSystemInfo); otherwise the event is dropped. The analytics module
    /// hands its operation in through AnalyticsOperation when it starts; until then nothing is sent.
    /// </summary>
    public class AnalyticsTracker
    {
        private static readonly AnalyticsTracker current = new AnalyticsTracker();

        private readonly object screenLock = new object();

        private ScreensAnalytics currentScreen = ScreensAnalytics.None;

        /// <summary>
        /// Activation state of the app as reported by the launch events.
        /// </summary>
        public enum ActivationStatusEnum
        {
            EverthingIsNotActivated,
            PartiallyActivated,
            JackUnlockedAppActivated
        }

        public static AnalyticsTracker Current => current;

        public IAnalyticsOperation AnalyticsOperation { get; set; }

        /// <summary>
        /// The user's consent to share system information; false until the program sets it from
        /// the user settings.
        /// </summary>
        public bool PrivacyShareSystemInfo { get; set; }

        public bool IsMainWindowsLoad { get; set; }

        public bool IsControllerLoad { get; set; }

        public ActivationStatusEnum ActivationStatus { get; set; }

        /// <summary>
        /// Where the app was started from; sent with every event as its Source property.
        /// </summary>
        public MixpanelSourceAnalytics SourceApplication { get; set; }

        /// <summary>
        /// The activation value sent with every event as its Type property.
        /// </summary>
        public MixpanelValueAnalytics MixpanelValueAnalytics { get; set; }

        public void SendEvent(ScreensAnalytics screen, CategoryAnalytics category, ActionAnalytics action,
            string additionalData = "", long? value = null, StartAppType startAppType = StartAppType.none)
        {
            Send(NewEvent(HitType.@event, screen, category, action, additionalData, value, startAppType));
        }

        /// <summary>
        /// The same event, for the callers that name its label title.
        /// </summary>
        public void SendEvent(ScreensAnalytics screen, CategoryAnalytics category, ActionAnalytics action, string title)
        {
            SendEvent(screen, category, action, title, null);
        }

        /// <summary>
        /// Sends an event the caller built, as it is.
        /// </summary>
        public void SendEvent(IAnalyticsEvent analyticsEvent)
        {
            Send(analyticsEvent);
        }

        /// <summary>
        /// Reports that the user moved to a screen. A screen already current is not reported again
        /// unless forceSend; sendDefaulEvents marks the hit as the start of a session.
        /// </summary>
        public void SendScreen(ScreensAnalytics screen, bool sendDefaulEvents = false, bool forceSend = false,
            bool sendConnectTime = false, bool sendConnectTimeOffline = false)
        {
            lock (screenLock)
            {
                if (screen == currentScreen && !forceSend)
                {
                    return;
                }

                currentScreen = screen;
            }

            Send(NewEvent(HitType.screenview, screen, default(CategoryAnalytics), default(ActionAnalytics), string.Empty, null,
                sendDefaulEvents ? StartAppType.start : StartAppType.none));
        }

        /// <summary>
        /// With unselect, only makes the given screen current (the user left the last one) and
        /// reports nothing.
        /// </summary>
        public void SendScreen(ScreensAnalytics screen, bool unselect)
        {
            if (!unselect)
            {
                SendScreen(screen);
                return;
            }

            lock (screenLock)
            {
                currentScreen = screen;
            }
        }

        private AnalyticsEvent NewEvent(HitType hit, ScreensAnalytics screen, CategoryAnalytics category, ActionAnalytics action,
            string label, long? value, StartAppType startAppType)
        {
            return new AnalyticsEvent
            {
                Hit = hit,
                Screens = screen,
                Category = category,
                Action = action,
                Label = label ?? string.Empty,
                Value = value,
                StartApp = startAppType,
                MixpanelProperty = MixpanelPropertyAnalytics.Type,
                MixpanelValue = MixpanelValueAnalytics,
                MixpanelSecondProperty = MixpanelPropertyAnalytics.Source,
                MixpanelSecondValue = SourceApplication
            };
        }

        private void Send(IAnalyticsEvent analyticsEvent)
        {
            IAnalyticsOperation operation = AnalyticsOperation;
            if (!PrivacyShareSystemInfo || operation == null || analyticsEvent == null)
            {
                return;
            }

            operation.SendAnalytics(analyticsEvent);
        }
    }
}
