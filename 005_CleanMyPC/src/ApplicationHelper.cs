using System.Net;

namespace CleanMyPC
{
    /// <summary>
    /// What every program of the suite does first when it starts.
    /// </summary>
    public static class ApplicationHelper
    {
        /// <summary>
        /// The programs' web requests (analytics, remote settings, reports) may use TLS 1.2.
        /// </summary>
        public static void Startup()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
