using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CleanMyPC;
using CleanMyPC.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Analytics;
using Alvario.Modules.DebugMode;
using Alvario.Modules.Language.Managers;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace Tests.CleanMyPC
{
    public class ApplicationControllerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cmpc-controller-" + Guid.NewGuid().ToString("N"));

        public ApplicationControllerTests()
        {
            Directory.CreateDirectory(folder);
            UserSettings.PathToSave = Path.Combine(folder, "settings.xml");
            UserSettings.CanUpdateFromRemoteConfiguration = false;
            // Set, not loaded: loading runs the downgrade check, whose message box is WPF's, which
            // Mono lacks.
            UserSettings.Current = new UserSettings();
        }

        public void Dispose()
        {
            UserSettings.Current = null;
            AnalyticsTracker.Current.PrivacyShareSystemInfo = false;
            AnalyticsTracker.Current.AnalyticsOperation = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The modules App registers before the shell: the controller is handed their operations.
        /// </summary>
        private static IUnityContainer Modules()
        {
            var container = new UnityContainer();
            container.Resolve<Bootstrapper>()
                .RegisterModule(typeof(DebugModeModule))
                .RegisterModule(typeof(AnalyticsModule))
                .RegisterModule(typeof(LoggingModule))
                .RegisterModule(typeof(LanguageModule))
                .RegisterModule(typeof(UninstallModule));
            return container;
        }

        private static object StartedScan(IUnityContainer container)
        {
            object explorer = container.Resolve<ICommonInstalledProgramsExplorer>();
            return explorer.GetType().GetField("scan", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(explorer);
        }

        [Fact]
        public void InitializeAndRun_SendTheLaunchEventToTheAnalyticsModule()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string address = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/analytics/";
            port.Stop();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();

                IUnityContainer container = Modules();
                ((AnalyticsOperation)container.Resolve<IAnalyticsOperation>()).Address = address;
                var controller = container.Resolve<ApplicationController>();
                AnalyticsTracker.Current.PrivacyShareSystemInfo = true;

                controller.Initialize();
                controller.Run(new string[0]);
                controller.Initialize(true);

                var request = listener.BeginGetContext(null, null);
                Assert.True(request.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)));
                HttpListenerContext context = listener.EndGetContext(request);
                JObject sent = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.Close();

                Assert.Equal("LaunchApp", (string)sent["Event"]);
                // Not activated: the label of the unactivated launch.
                Assert.Equal(StringResources.Get(3241), (string)sent["Properties"]["Label"]);
                Assert.Same(container.Resolve<IDebugModeOperation>(), UserSettings.Current.DebugModeOperation);
                // Without the complete-uninstall argument the installed programs are not read ahead.
                Assert.Null(StartedScan(container));
            }
        }

        [Fact]
        public void Run_WithTheCompleteUninstallArgument_ReadsTheInstalledProgramsAhead()
        {
            IUnityContainer container = Modules();
            var controller = container.Resolve<ApplicationController>();

            controller.Initialize();
            controller.Run(new[] { ExternalArgumentsConstants.COMPLETE_UNINSTALL_ARGUMENT, @"C:\Program Files\Some App" });

            Assert.NotNull(StartedScan(container));
        }
    }
}
