using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using Alvario.Common.GoogleAnalytics;
using Alvario.Modules.Language.Managers;
using Alvario.Modules.Language.Providers;
using InstallerExtensions;
using InstallerExtensions.Analytics;
using Xunit;
using MainSettings = CleanMyPC.Common.UserSettings;
using InstallerSettings = InstallerExtensions.UserSettings;

namespace Tests.Programs
{
    public class InstallerExtensionsTests
    {
        [Fact]
        public void Settings_TheMainProgramSaved_AreReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string mainPath = MainSettings.PathToSave;
            string installerPath = InstallerSettings.PathToSave;
            Directory.CreateDirectory(folder);
            try
            {
                MainSettings.PathToSave = InstallerSettings.PathToSave = Path.Combine(folder, "settings.xml");
                MainSettings.CanUpdateFromRemoteConfiguration = false;
                var settings = new MainSettings { PrivacyShareSystemInfo = true };
                // The language setter switches the program's WPF windows, which Mono lacks: the
                // language the user chose is put in its field.
                typeof(MainSettings).GetField("interfaceLanguage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, "de-DE");
                settings.Save(false);

                Assert.Equal("de-DE", InstallerSettings.Language);
                Assert.True(InstallerSettings.PrivacyShareSystemInfo);
            }
            finally
            {
                MainSettings.PathToSave = mainPath;
                InstallerSettings.PathToSave = installerPath;
                AnalyticsTracker.Current.PrivacyShareSystemInfo = false;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AnalyticsPlugin_PostsTheEvent_AndAnswersNotActivated()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string address = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/analytics/";
            port.Stop();
            string previousDirectory = Directory.GetCurrentDirectory();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();
                try
                {
                    // The plug-in sits where the installer puts it, under the working folder.
                    Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                    var tracker = new AnalyticsDynamicTracker();
                    dynamic plugin = typeof(AnalyticsDynamicTracker).GetMethod("LoadAnalyticsDynamicTrackerFromSma", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(tracker, new object[] { "analytics\\source\\Analytics-1\\Analytics-1.cs" });
                    plugin.Address = address;
                    Task send = Task.Run(() => { plugin.TrackEvent("de-DE", 3); });

                    var first = listener.BeginGetContext(null, null);
                    Assert.True(first.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)));
                    HttpListenerContext context = listener.EndGetContext(first);
                    var sent = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.Close();
                    send.Wait();

                    Assert.Equal("POST", context.Request.HttpMethod);
                    Assert.Equal("de-DE", sent["language"]);
                    Assert.Equal("3", sent["action"]);
                    // The program's own check, through the plug-in: not activated, so the survey shows.
                    Assert.Equal(false, tracker.CheckActivation());
                }
                finally
                {
                    Directory.SetCurrentDirectory(previousDirectory);
                }
            }
        }

        /// <summary>
        /// The survey's language without a file reads en-US's. The tests' folder holds the main
        /// program's en-US.xml, so a key of that file stands for the survey's.
        /// </summary>
        [Fact]
        public void SurveyLanguageWithoutFile_ReadsEnglish()
        {
            try
            {
                TranslationManager.Instance.TranslationProvider = new InstallerExtensionTranslationProvider();
                TranslationManager.Instance.CurrentLanguage = new CultureInfo("fr-FR");

                Assert.Equal("Next", TranslationManager.Instance[TranslationKeys.ButtonNext]);
            }
            finally
            {
                TranslationManager.Instance.TranslationProvider = null;
            }
        }

        /// <summary>
        /// Every key the survey's views (UninstallSurveyView, BeforeUninstallView) show has a text in
        /// the language file shipped with the survey.
        /// </summary>
        [Fact]
        public void SurveyTexts_AreInItsLanguageFile()
        {
            string[] keys =
            {
                "CleanMyPcUninstal", "DidnotSolveMyProblem", "TooExpensive", "TooComplicated", "NoneOfTheAbove",
                "WouldYouConsiderTalking", "YourEmail", "SignMeUp", "SuccessSubmittingEmail", "HowAboutDiscount",
                "BuyWithOf", "Continue", "Cancel"
            };
            var provider = new XmlTranslationProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "007_InstallerExtensions", "Languages"));

            Assert.DoesNotContain(keys, key => string.IsNullOrEmpty(provider.Translate(key, new CultureInfo("en-US")) as string));
        }
    }
}
