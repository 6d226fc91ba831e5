/*
 * Describes an analytics event with the Google Analytics enum parts, a long value, an event name,
 * an IsMixPanelOnly flag, a Mixpanel event, and up to three Mixpanel property and value pairs.
 */
using Alvario.Infrastructure.GoogleAnalytics;

namespace Alvario.Infrastructure.Interfaces.AnalyticsEvents
{
    public interface IAnalyticsEvent
    {
        StartAppType StartApp { get; set; }
        HitType Hit { get; set; }
        ScreensAnalytics Screens { get; set; }
        CategoryAnalytics Category { get; set; }
        ActionAnalytics Action { get; set; }
        string Label { get; set; }
        long? Value { get; set; }

        string EventName { get; set; }
        bool IsMixPanelOnly { get; set; }

        MixpanelEventAnalytics MixpanelEvent { get; set; }
        MixpanelPropertyAnalytics MixpanelProperty { get; set; }
        MixpanelPropertyAnalytics MixpanelSecondProperty { get; set; }
        /// <summary>
        /// The Mixpanel values are typed object, so value types are boxed and whatever reads them
        /// must handle their runtime type.
        /// </summary>
        object MixpanelSecondValue { get; set; }
        MixpanelPropertyAnalytics MixpanelThirdProperty { get; set; }
        object MixpanelThirdValue { get; set; }
        object MixpanelValue { get; set; }
    }
}
