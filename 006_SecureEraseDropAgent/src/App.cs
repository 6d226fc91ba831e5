/*
 * Runs as the WPF application behind a drop agent window. The constructor hooks unhandled
 * dispatcher exceptions, makes sure the common application data folder exists, and loads the
 * locale XML for the language read from the registry. OnStartup builds a dependency-injection
 * container, registers modules, runs the controller, sets analytics state, reads the first-start
 * flag, starts activation monitoring and shows DropAgentWindow; OnExit stops that monitoring.
 * Activation callbacks raise CleanMyPCActivated through r. Forwarded command lines raise
 * FilesAddedExternal through t.
 */
#pragma warning disable OBSOLETE 0618
using CleanMyPC.Common;
using Common;
using Common.Extensions;
using Common.WCFServices;
using Common.Win32;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Modules.Analytics;
using Alvario.Modules.DebugMode;
using Alvario.Modules.Logging;
using SecureEraseDropAgent.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Unity;

namespace SecureEraseDropAgent
{
    public partial class App : Application
    {
        public bool FirstStart { get; set; }
        public static ConfirmationWindow ConfirmWindow = null;

        /// <summary>
        /// Backing delegate for CleanMyPCActivated; OnActivated invokes it directly.
        /// </summary>
        private Common.Action r;
        private static string servicePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        private static object dispatcherLock = new object();
        private static Dispatcher logDispatcher;
        /// <summary>
        /// Add and remove subscribe without a lock: each builds a new combined delegate and
        /// publishes it only if r is still the value it started from, retrying otherwise.
        /// </summary>
        public event Common.Action CleanMyPCActivated
        {
            add
            {
                Common.Action action2 = r, action;
                do
                {
                    action = action2;
                    Common.Action action3 = (Common.Action)Delegate.Combine(action, value);
                    // CompareExchange returns what r held before the call; if another thread
                    // replaced r after it was read (say A became A+B), that differs from action,
                    // so the loop retries and combines onto A+B instead of losing B.
                    action2 = Interlocked.CompareExchange(ref r, action3, action);
                } while ((object)action2 != (object)action);
            }
            remove
            {
                Common.Action action2 = r, action;
                do
                {
                    action = action2;
                    Common.Action action3 = (Common.Action)Delegate.Remove(action, value);
                    action2 = Interlocked.CompareExchange(ref r, action3, action);
                } while ((object)action2 != (object)action);
            }
        }

        /// <summary>
        /// Backing delegate for FilesAddedExternal; SignalExternalCommandLineArgs invokes it with
        /// the forwarded arguments.
        /// </summary>
        private Action<string[]> t;
        public event Action<string[]> FilesAddedExternal
        {
            add
            {
                Action<string[]> action2 = t, action;
                do
                {
                    action = action2;
                    Action<string[]> action3 = (Action<string[]>)Delegate.Combine(action, value);
                    action2 = Interlocked.CompareExchange(ref t, action3, action);
                } while ((object)action2 != (object)action);
            }
            remove
            {
                Action<string[]> action2 = t, action;
                do
                {
                    action = action2;
                    Action<string[]> action3 = (Action<string[]>)Delegate.Remove(action, value);
                    action2 = Interlocked.CompareExchange(ref t, action3, action);
                } while ((object)action2 != (object)action);
            }
        }


        /// <summary>
        /// Null when Application.Current is not an App, because of the "as" cast.
        /// </summary>
        public static App CurrentApp
        {
            get
            {
                return Application.Current as App;
            }
        }
        CleanMyPC.Common.Locale _locale;
        public CleanMyPC.Common.Locale Locale
        {
            get
            {
                return _locale;
            }
            private set
            {
                // Assigns only when the new value differs from the current one.
                if (_locale != value)
                {
                    _locale = value;
                }
            }
        }

        public App()
        {
            // Attached before the folder and locale work below runs.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);

            // Failures to create the folder are swallowed, so a later read or write there can
            // still fail.
            if (!Directory.Exists(servicePath))
            {
                try
                {
                    var dir = Directory.CreateDirectory(servicePath);
                }
                catch { }
            }
            this.InitializeComponent();
            // The file name is the culture plus ".xml", e.g. "de-DE.xml", read from
            // CleanMyPCPaths.sandrafolder; en-US's when that culture has none.
            this.LoadLocaleFromFile(CleanMyPCPaths.LanguageFile(GetLanguageFromInstall()));
        }

        /// <summary>
        /// Does not set e.Handled, so WPF still treats the exception as unhandled after it is
        /// passed to Log.
        /// </summary>
        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Log(e.Exception.ToString());
        }

        #region locale
        /// <summary>
        /// The path is built by plain string concatenation, so sandrafolder must end with a
        /// separator. A missing file or bad XML is swallowed and leaves Locale unchanged. A
        /// document that is not a Locale makes the "as" cast yield null, which is then stored.
        /// </summary>
        public void LoadLocaleFromFile(string filename)
        {
            FileStream fileStream = null;
            try
            {
                fileStream = File.Open(CleanMyPCPaths.sandrafolder + filename, FileMode.Open, FileAccess.Read);

                CleanMyPCXmlSerializer xmlSerializer = new CleanMyPCXmlSerializer(typeof(CleanMyPC.Common.Locale));
                Locale = xmlSerializer.Deserialize(fileStream) as CleanMyPC.Common.Locale;
            }
            catch
            {
            }
            finally
            {
                // Runs on both success and failure, so the file handle is released even when
                // deserialization throws.
                if (fileStream != null)
                { fileStream.Close(); }
            }
        }

        /// <summary>
        /// Opens the key read-only under HKLM and maps its "language" value to a culture name. A
        /// missing value or an unlisted culture gives "en-US". Exceptions from opening the key are
        /// not caught here and reach the caller.
        /// </summary>
        public static string GetLanguageFromInstall()
        {
            RegistryKey subkey = null;
            try
            {
                subkey = Registry.LocalMachine.OpenSubKey(CleanMyPCPaths.alvarioRunnPath, false);
                if (subkey != null)
                {
                    var keyValue = subkey.GetValue("language");
                    if (keyValue == null)
                        return "en-US";

                    var strValue = keyValue.ToString();
                    switch (strValue)
                    {
                        case "en-US":
                            return "en-US";
                        case "fr-FR":
                            return "fr-FR";
                        case "de-DE":
                            return "de-DE";
                        case "es-ES":
                            // The one case that changes the name: a registry value of "es-ES"
                            // yields "es-419".
                            return "es-419";
                        case "pt-BR":
                            return "pt-BR";
                        case "ro-RO":
                            return "ro-RO";
                        case "ar-SA":
                            return "ar-SA";
                        case "it-IT":
                            return "it-IT";
                        case "ru-RU":
                            return "ru-RU";
                        case "ja-JP":
                            return "ja-JP";
                        case "zh-CN":
                            return "zh-CN";
                        case "nl-NL":
                            return "nl-NL";
                        default:
                            return "en-US";
                    }
                }
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            // Reached only when the registry key does not exist.
            return "en-US";
        }
        #endregion locale

        protected override void OnStartup(StartupEventArgs e)
        {
            var unityContainer = new UnityContainer();
            // Modules are registered on the bootstrapper before the controller is resolved,
            // initialized and run.
            var bootstrapper = unityContainer.Resolve<Bootstrapper>();
            bootstrapper.RegisterModule(typeof(DebugModeModule));
            bootstrapper.RegisterModule(typeof(AnalyticsModule));
            bootstrapper.RegisterModule(typeof(LoggingModule));
            var controller = unityContainer.Resolve<ApplicationSecureEraseDropAgentController>();
            controller.Initialize();
            controller.Run();

            AnalyticsTracker.Current.IsMainWindowsLoad = true;
            AnalyticsTracker.Current.IsControllerLoad = true;

            // Copies the user's system-info sharing choice into the tracker before the screen view
            // is sent.
            AnalyticsTracker.Current.PrivacyShareSystemInfo = UserSettings.Current.PrivacyShareSystemInfo;
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.SecureErase, true, false, false, true);

            // Any first argument other than "firstStart" leaves FirstStart as it was; only an
            // empty argument list sets it to false explicitly.
            if (e.Args.Length > 0)
            {
                if (e.Args[0] == "firstStart")
                {
                    this.FirstStart = true;
                }
            }
            else
            {
                this.FirstStart = false;
            }

            // OnActivated is called back for each activation until OnExit calls StopMonitoring.
            ActivationAppServiceAsCallback.StartMonitoring(OnActivated, false);

            // Shown before base.OnStartup, so handlers of the Startup event run after the window
            // is already open.
            new DropAgentWindow().Show();

            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ActivationAppServiceAsCallback.StopMonitoring();
            base.OnExit(e);
        }

        protected void OnActivated()
        {
            Log("onActivated");

            // Clears the cached settings and then reads Current back; subscribers are notified
            // only when that read returns an object and r has at least one subscriber.
            UserSettings.Current = null;

            if (UserSettings.Current != null)
            {
                if (r != null)
                {
                    Log("invoke CMPCActivated");
                    r();
                }
            }

            Log("end OnActivated");
        }
        /// <summary>
        /// Forwards only when the first argument is "/start" and someone is subscribed. For
        /// example, ["/start", "a.txt", "b.txt"] becomes a two-element array ["a.txt", "b.txt"]. An
        /// exception thrown by a subscriber is swallowed.
        /// </summary>
        public bool SignalExternalCommandLineArgs(List<string> args)
        {
            try
            {
                if (args.Count > 0)
                {
                    if (args[0] == "/start" && t != null)
                    {
                        string[] externalCommandLineArgs = new string[args.Count - 1];
                        args.CopyTo(1, externalCommandLineArgs, 0, externalCommandLineArgs.Length);

                        t(externalCommandLineArgs);
                    }
                }
            }
            catch
            { }

            // Returns true whether or not anything was forwarded or an exception was caught.
            return true;
        }
        public static void Log(String message)
        {
        }
    }
}
