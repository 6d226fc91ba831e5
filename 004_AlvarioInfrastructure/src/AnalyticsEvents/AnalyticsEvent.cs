namespace Alvario.Infrastructure.AnalyticsEvents
{
    /// <summary>
    /// One analytics event, filled by its sender and handed to the tracker.
    /// </summary>
    public class AnalyticsEvent : IAnalyticsEvent
    {
        public StartAppType StartApp { get; set; }
        public HitType Hit { get; set; }
        public ScreensAnalytics Screens { get; set; }
        public CategoryAnalytics Category { get; set; }
        public ActionAnalytics Action { get; set; }
        public string Label { get; set; }
        public long? Value { get; set; }
        public string EventName { get; set; }
        public MixpanelPropertyAnalytics MixpanelProperty { get; set; }
        public object MixpanelValue { get; set; }
        public MixpanelPropertyAnalytics MixpanelSecondProperty { get; set; }
        public object MixpanelSecondValue { get; set; }
        public MixpanelPropertyAnalytics MixpanelThirdProperty { get; set; }
        public object MixpanelThirdValue { get; set; }
        public MixpanelEventAnalytics MixpanelEvent { get; set; }
        public bool IsMixPanelOnly { get; set; }
    }
}
