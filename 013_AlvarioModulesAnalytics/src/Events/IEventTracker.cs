/*
 * Track overloads take a name with properties, an AnalyticsEvent or any value, returning success
 * and outputting the data to send.
 */
using System.Collections.Generic;

namespace Alvario.Modules.Analytics.Events
{
    public interface IEventTracker
    {
        bool Track(string @event, IDictionary<string, object> properties, out object sendData);
        bool Track(AnalyticsEvent @event, out object sendData);
        bool Track<T>(T @event, out object sendData);
    }
}
