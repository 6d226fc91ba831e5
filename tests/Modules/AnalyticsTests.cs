using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Analytics;
using Alvario.Modules.DebugMode;
using Alvario.Modules.Logging;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace Tests.Modules
{
    public class AnalyticsTests
    {
        [Fact]
        public void SendEvent_PostsTheEventToTheAnalyticsAddress_OnlyWithConsent()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string address = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/analytics/";
            port.Stop();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();

                // As the programs start it: the modules through the Bootstrapper, then the operation.
                var container = new UnityContainer();
                container.Resolve<Bootstrapper>()
                    .RegisterModule(typeof(DebugModeModule))
                    .RegisterModule(typeof(AnalyticsModule))
                    .RegisterModule(typeof(LoggingModule));
                var operation = container.Resolve<IAnalyticsOperation>();
                ((AnalyticsOperation)operation).Address = address;
                operation.Initialize();
                operation.Run();

                try
                {
                    AnalyticsTracker.Current.PrivacyShareSystemInfo = false;
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputer, CategoryAnalytics.MyComputer, ActionAnalytics.Open, "without consent");
                    AnalyticsTracker.Current.PrivacyShareSystemInfo = true;
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputer, CategoryAnalytics.TrashJunk, ActionAnalytics.ScanStarted, "with consent", 7);

                    var first = listener.BeginGetContext(null, null);
                    Assert.True(first.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)));
                    HttpListenerContext context = listener.EndGetContext(first);
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.Close();

                    Assert.Equal("POST", context.Request.HttpMethod);
                    Assert.StartsWith("application/json", context.Request.ContentType);
                    JObject sent = JObject.Parse(body);
                    Assert.Equal("Scan Started", (string)sent["Event"]);
                    Assert.Equal("My Computer", (string)sent["Properties"]["Screen"]);
                    Assert.Equal("Trash & Junk", (string)sent["Properties"]["Category"]);
                    Assert.Equal("with consent", (string)sent["Properties"]["Label"]);
                    Assert.Equal(7, (long)sent["Properties"]["Value"]);

                    Assert.False(listener.BeginGetContext(null, null).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1)));
                }
                finally
                {
                    AnalyticsTracker.Current.PrivacyShareSystemInfo = false;
                    AnalyticsTracker.Current.AnalyticsOperation = null;
                }
            }
        }
    }
}
