using System;
using System.Collections.Generic;
using Alvario.Infrastructure;
using Alvario.Modules.Analytics.Events;

namespace Alvario.Modules.Analytics
{
    /// <summary>
    /// Turns the program's events into the events the tracker sends, with the interface language
    /// the program last set. Enum values go by their label (EnumUtils.StringValueOf).
    /// </summary>
    public class AnalyticsConverter
    {
        private string language;

        public static AnalyticsConverter Current { get; } = new AnalyticsConverter();

        public void SetLanguage(string language)
        {
            this.language = language;
        }

        /// <summary>
        /// The event is named by EventName, else by its Mixpanel event, else by its action.
        /// </summary>
        public AnalyticsEvent Convert(IAnalyticsEvent analyticsEvent)
        {
            string name = !string.IsNullOrEmpty(analyticsEvent.EventName) ? analyticsEvent.EventName
                : analyticsEvent.MixpanelEvent != MixpanelEventAnalytics.None ? analyticsEvent.MixpanelEvent.StringValueOf()
                : analyticsEvent.Action.StringValueOf();

            var properties = new Dictionary<string, object>
            {
                ["Screen"] = analyticsEvent.Screens.StringValueOf(),
                ["Category"] = analyticsEvent.Category.StringValueOf(),
                ["Action"] = analyticsEvent.Action.StringValueOf(),
                ["Hit"] = analyticsEvent.Hit.ToString(),
                ["StartApp"] = analyticsEvent.StartApp.ToString()
            };

            if (!string.IsNullOrEmpty(analyticsEvent.Label)) properties["Label"] = analyticsEvent.Label;
            if (analyticsEvent.Value.HasValue) properties["Value"] = analyticsEvent.Value.Value;
            if (this.language != null) properties["Language"] = this.language;

            AddProperty(properties, analyticsEvent.MixpanelProperty, analyticsEvent.MixpanelValue);
            AddProperty(properties, analyticsEvent.MixpanelSecondProperty, analyticsEvent.MixpanelSecondValue);
            AddProperty(properties, analyticsEvent.MixpanelThirdProperty, analyticsEvent.MixpanelThirdValue);

            return new AnalyticsEvent(name, properties);
        }

        private static void AddProperty(IDictionary<string, object> properties, MixpanelPropertyAnalytics property, object value)
        {
            if (property != MixpanelPropertyAnalytics.None)
            {
                properties[property.StringValueOf()] = value is Enum label ? label.StringValueOf() : value;
            }
        }
    }
}
