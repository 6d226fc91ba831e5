// Stand-in for the analytics plug-in of the installer that runs InstallerExtensions (007). The
// installer ships it as analytics\source\Analytics-1\Analytics-1.cs, an assembly 007 loads from
// there and calls through its type implementing Analytics1.IAnalyticsDynamicTracker; no part of
// this suite holds it. It holds only what 007 calls: each event is posted to the "AnalyticsAddress"
// app setting (else this machine), and CheckActivation answers not activated, as the licence
// stand-in refuses.
using System.Collections.Specialized;
using System.Configuration;
using System.Net;

namespace Analytics1
{
    public interface IAnalyticsDynamicTracker
    {
        void TrackEvent(string language);

        void TrackEvent(string language, int action);

        bool CheckActivation(string language);
    }

    public class AnalyticsDynamicTracker : IAnalyticsDynamicTracker
    {
        /// <summary>
        /// The analytics server's address: the "AnalyticsAddress" app setting, else this machine.
        /// </summary>
        public string Address { get; set; } = ConfigurationManager.AppSettings["AnalyticsAddress"] ?? "http://localhost/analytics/";

        public void TrackEvent(string language)
        {
            this.Post(new NameValueCollection { { "language", language } });
        }

        public void TrackEvent(string language, int action)
        {
            this.Post(new NameValueCollection { { "language", language }, { "action", action.ToString() } });
        }

        /// <summary>
        /// Nothing here unlocks the product: it always answers not activated.
        /// </summary>
        public bool CheckActivation(string language) => false;

        /// <summary>
        /// Sends the event as a form post and waits for the answer; a failure throws to the caller.
        /// </summary>
        private void Post(NameValueCollection values)
        {
            using (var client = new WebClient())
            {
                client.UploadValues(this.Address, "POST", values);
            }
        }
    }
}
