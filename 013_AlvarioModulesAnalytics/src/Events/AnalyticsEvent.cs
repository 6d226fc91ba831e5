/*
 * Carries one analytics event: a name plus string-keyed properties of any type.
 */
using System.Collections.Generic;

namespace Alvario.Modules.Analytics.Events
{
    public class AnalyticsEvent
    {
        public AnalyticsEvent()
        {
            
        }

        public AnalyticsEvent(string name, IDictionary<string, object> properties = null)
        {
            Event = name;
            // A null or omitted map becomes an empty dictionary, so Properties starts non-null
            // here.
            Properties = properties ?? new Dictionary<string, object>();
        }

        public string Event { get; set; }
        public IDictionary<string, object> Properties { get; set; }
    }
}
