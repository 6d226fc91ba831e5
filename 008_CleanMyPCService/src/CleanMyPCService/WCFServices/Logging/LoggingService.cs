using System;
using System.Net;
using System.ServiceModel;
using Common.LoggingServiceReference;

namespace CleanMyPCService.WCFServices.Logging
{
    /// <summary>
    /// The logging service the programs reach through WCFClientHelper.CreateLoggingServiceClient:
    /// a line for the service's log, or data posted to the address the caller gives.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class LoggingService : ILoggingService
    {
        public void Log(string postData)
        {
            CleanMyPCService.Log(postData);
        }

        /// <summary>
        /// An address that can't be reached is logged.
        /// </summary>
        public void SendMassegeInPostData(string url, string postData)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    client.UploadString(url, postData);
                }
            }
            catch (Exception e) when (e is WebException || e is UriFormatException || e is ArgumentException)
            {
                CleanMyPCService.Log("Post to " + url + " failed: " + e.Message);
            }
        }
    }
}
