using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace Alvario.Modules.Analytics.Events
{
    /// <summary>
    /// Posts each event as JSON ({"Event": name, "Properties": {…}}) to the analytics address.
    /// Track returns false when the server cannot be reached.
    /// </summary>
    public class EventTracker : IEventTracker
    {
        private readonly IAnalyticsHttp http;
        private readonly string address;

        public EventTracker(IAnalyticsHttp http, string address)
        {
            this.http = http;
            this.address = address;
        }

        public bool Track(string @event, IDictionary<string, object> properties, out object sendData)
        {
            return this.Track(new AnalyticsEvent(@event, properties), out sendData);
        }

        public bool Track(AnalyticsEvent @event, out object sendData)
        {
            string body = JsonConvert.SerializeObject(@event);
            sendData = body;

            try
            {
                this.http.Post(this.address, body);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// Any other object is sent under its type name, with its public properties.
        /// </summary>
        public bool Track<T>(T @event, out object sendData)
        {
            AnalyticsEvent analyticsEvent = @event as AnalyticsEvent
                ?? new AnalyticsEvent(typeof(T).Name, typeof(T).GetProperties().ToDictionary(item => item.Name, item => item.GetValue(@event)));

            return this.Track(analyticsEvent, out sendData);
        }
    }
}
