/*
 * Describes one analytics event as settable properties: a general hit with screen, category,
 * action, label and optional number, plus up to three Mixpanel property and value pairs and a
 * Mixpanel event.
 */
namespace Alvario.Infrastructure
{
    public interface IAnalyticsEvent
    {
        StartAppType StartApp { get; set; }

        HitType Hit { get; set; }

        ScreensAnalytics Screens { get; set; }

        CategoryAnalytics Category { get; set; }

        ActionAnalytics Action { get; set; }

        string Label { get; set; }

        /// <summary>
        /// Nullable, so an event may carry no number.
        /// </summary>
        long? Value { get; set; }

        string EventName { get; set; }

        MixpanelPropertyAnalytics MixpanelProperty { get; set; }

        /// <summary>
        /// Typed as object, so any value can pair with MixpanelProperty.
        /// </summary>
        object MixpanelValue { get; set; }

        MixpanelPropertyAnalytics MixpanelSecondProperty { get; set; }

        object MixpanelSecondValue { get; set; }

        MixpanelPropertyAnalytics MixpanelThirdProperty { get; set; }

        object MixpanelThirdValue { get; set; }

        MixpanelEventAnalytics MixpanelEvent { get; set; }

        bool IsMixPanelOnly { get; set; }
    }
}
