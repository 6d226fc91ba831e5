using System.Net;
using System.Text;

namespace Alvario.Modules.Analytics
{
    public class AnalyticsHttp : IAnalyticsHttp
    {
        public string Get(string uri, string query)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(uri + "?" + query);
            }
        }

        /// <summary>
        /// The body goes as JSON.
        /// </summary>
        public string Post(string uri, string body)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(uri, body);
            }
        }
    }
}
