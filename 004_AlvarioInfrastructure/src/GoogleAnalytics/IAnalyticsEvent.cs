/*
 * Describes an analytics event by its enum parts, a label and an optional int value; a same-named
 * interface in another namespace uses long.
 */
namespace Alvario.Infrastructure.GoogleAnalytics
{
    public interface IAnalyticsEvent
    {
        StartAppType StartApp { get; set; }
        HitType Hit { get; set; }
        ScreensAnalytics Screens { get; set; }
        CategoryAnalytics Category { get; set; }
        ActionAnalytics Action { get; set; }
        string Label { get; set; }
        int? Value { get; set; }
    }
}
