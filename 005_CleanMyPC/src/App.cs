using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.Onboarding;
using CleanMyPC.View;
using CleanMyPC.View.HelpControls;
using CleanMyPC.ViewModel.HelpControls;
using CleanMyPC.ViewModel.Shell;
using Common;
using Common.WCFServices;
using DevMateKit.DMFeedback.API;
using Microsoft.Win32;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Modules.Analytics;
using Alvario.Modules.DebugMode;
using Alvario.Modules.Language.Managers;
using Alvario.Modules.Logging;
using Alvario.Modules.MyComputer.FlashScanner;
using Alvario.Modules.Uninstall;
using Unity;
using Action = System.Action;

namespace CleanMyPC
{
    /// <summary>
    /// The main program's application. Program builds it, lets it construct itself in its full
    /// form (the main window and its modules) or its light form (message boxes and the report
    /// window), then runs it. Its texts come from the language file the settings name.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Shown before the copyright sign on the splash screen.
        /// </summary>
        public const string Copyright = "SelbeTo";

        public static string IconFile = "Images/CommonContent/MyComputerIcon.png";
        public static string MyComputerIconFile = "Images/CommonContent/MyComputerIcon.png";
        public static string HibernationIconFile = "Images/CommonContent/HibernationIcon.png";

        private IUnityContainer container;
        private ApplicationController applicationController;

        /// <summary>
        /// With settings, the user's settings are read first and their interface language is used;
        /// settings that can't be read, or that a newer version wrote, make HasFailture true.
        /// Without, or when that language has no file, the install language is used, and en-US when
        /// that one has none either.
        /// </summary>
        public App(bool withSettings)
        {
            string language = null;

            if (withSettings)
            {
                try
                {
                    UserSettings settings = UserSettings.Current;
                    HasFailture = settings == null || settings.HasFailture;
                    language = settings?.InterfaceLanguage;
                }
                catch (Exception exception)
                {
                    Logger.Log("[App] settings: " + exception);
                    HasFailture = true;
                }
            }

            if (string.IsNullOrEmpty(language) || !File.Exists(CleanMyPCPaths.sandrafolder + language + ".xml"))
            {
                language = GetLanguageFromInstall();
            }

            LoadLocaleFromFile(CleanMyPCPaths.LanguageFile(language));
        }

        /// <summary>
        /// Set when a crash report is already being made, so a crash does not report itself again.
        /// </summary>
        public static bool DontReportCrash { get; set; }

        public static App CurrentApp => Current as App;

        public bool HasFailture { get; private set; }

        public bool IsInititialized { get; private set; }

        public Locale Locale { get; private set; }

        /// <summary>
        /// The container the full form registers the modules in; null in the light form.
        /// </summary>
        public IUnityContainer Container => this.container;

        /// <summary>
        /// Raised once the main window has loaded.
        /// </summary>
        public event EventHandler MainWindowLoadedEvent;

        /// <summary>
        /// The full form: the modules are registered in a new container, as the main window needs
        /// them.
        /// </summary>
        public void ConstructApp()
        {
            this.container = new UnityContainer();
            this.container
                .Resolve<Bootstrapper>()
                .RegisterModule(typeof(DebugModeModule))
                .RegisterModule(typeof(AnalyticsModule))
                .RegisterModule(typeof(LoggingModule))
                .RegisterModule(typeof(LanguageModule))
                .RegisterModule(typeof(UninstallModule))
                .RegisterModule(typeof(MyComputerModule))
                .RegisterModule(typeof(ShellModule));
            this.applicationController = this.container.Resolve<ApplicationController>();

            AnalyticsTracker.Current.PrivacyShareSystemInfo = UserSettings.Current.PrivacyShareSystemInfo;
            IsInititialized = true;
        }

        /// <summary>
        /// The light form: only what a message box or the report window needs, the texts.
        /// </summary>
        public void ConstructLightApp()
        {
            IsInititialized = true;
        }

        /// <summary>
        /// The report window when the arguments ask for a report or follow a crash, the automatic
        /// clean-up pop-up when the service asks for the recycle bin's or a USB device's, else the
        /// main window.
        /// </summary>
        public static Type GetMainWindowType(string[] args)
        {
            if (args != null && (args.Contains(ProgramMode.Report.ToString()) || args.Contains(ExternalArgumentsConstants.CRASH_ARGUMENT)))
            {
                return typeof(ReportWindow);
            }

            if (args != null && (args.Contains(ExternalArgumentsConstants.TRASH_CLEANUP_ARGUMENT) || args.Contains(ExternalArgumentsConstants.USB_CLEANUP_ARGUMENT)))
            {
                return typeof(OperationWindows.AutomaticCleanUp);
            }

            return typeof(ShellView);
        }

        /// <summary>
        /// For the main window the modules are started with the arguments first, and the window's
        /// handlers are joined to its view model. The clean-up pop-up gets the values that follow
        /// its argument (the bin's size, or the drive and its PnP id) and the container. Null when
        /// the app was not constructed.
        /// </summary>
        public Window GetMainWindow(string[] args)
        {
            if (GetMainWindowType(args) == typeof(ReportWindow))
            {
                bool afterCrash = args.Contains(ExternalArgumentsConstants.CRASH_ARGUMENT);
                return new ReportWindow(afterCrash ? FeedbackTypes.SpotIssueSilentStop : FeedbackTypes.Feedback);
            }

            if (GetMainWindowType(args) == typeof(OperationWindows.AutomaticCleanUp))
            {
                int usb = Array.IndexOf(args, ExternalArgumentsConstants.USB_CLEANUP_ARGUMENT);
                int trash = Array.IndexOf(args, ExternalArgumentsConstants.TRASH_CLEANUP_ARGUMENT);
                return usb >= 0
                    ? new OperationWindows.AutomaticCleanUp(OperationWindows.AutomaticCleanUp.AutomaticCleanUpType.Usb, args.ElementAtOrDefault(usb + 1), null, args.ElementAtOrDefault(usb + 2), false, this.container)
                    : new OperationWindows.AutomaticCleanUp(OperationWindows.AutomaticCleanUp.AutomaticCleanUpType.Trash, null, args.ElementAtOrDefault(trash + 1), null, false, this.container);
            }

            if (this.applicationController == null)
            {
                return null;
            }

            this.applicationController.Initialize();
            this.applicationController.Run(args);

            var shellView = this.container.Resolve<ShellView>(StringResources.Get(3354));
            if (shellView.DataContext is IShellViewModel shellViewModel)
            {
                shellView.Loaded += shellViewModel.WindowLoaded;
                shellView.Closing += shellViewModel.ShellView_OnClosing;
                shellView.KeyDown += shellViewModel.WindowKeyDown;
            }

            shellView.Loaded += (sender, e) =>
            {
                MainWindowLoadedEvent?.Invoke(this, EventArgs.Empty);
                SignalExternalCommandLineArgs(new List<string>(args ?? new string[0]));
            };

            return shellView;
        }

        /// <summary>
        /// Shows the main window, sends the launch events, starts listening for activations made by
        /// the other programs and, over the main window, shows the first-start windows; with no main
        /// window the app ends.
        /// </summary>
        public void OnStartupWindow(string[] args)
        {
            if (MainWindow == null)
            {
                Dispatcher.BeginInvoke(new Action(() => Shutdown()));
                return;
            }

            MainWindow.Show();

            if (this.applicationController != null)
            {
                this.applicationController.Initialize(true);
                this.applicationController.Run(true);
                AnalyticsTracker.Current.IsControllerLoad = true;
                ActivationAppServiceAsCallback.StartMonitoring(() => Dispatcher.BeginInvoke(new Action(ActivationApp.RefreshUI)), false);
            }

            if (MainWindow is ShellView shellView)
            {
                // Queued at idle, so the first-start windows come once the main window has shown.
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => ShowFirstStartWindows(shellView)));
            }
        }

        /// <summary>
        /// The consent window over the main window while the installer's EulaAccepted value is
        /// there (accepting deletes it), then the onboarding when it is due, then the retry of the
        /// welcome e-mail. Refusing the consent ends the program, so nothing follows it.
        /// </summary>
        private void ShowFirstStartWindows(ShellView shellView)
        {
            if (Registry.GetValue(RegistryHelper.CleanMyPCKey, RegEulaRegistryKeys.EulaAcceptedRegistryKey, null) != null)
            {
                var gdprWelcomeViewModel = new GdprWelcomeViewModel();
                var gdprWelcomeView = new GdprWelcomeView { Owner = shellView, DataContext = gdprWelcomeViewModel };
                gdprWelcomeView.Closing += gdprWelcomeViewModel.WindowClosing;
                gdprWelcomeView.KeyDown += gdprWelcomeViewModel.WindowKeyDown;
                gdprWelcomeView.TermsOfServiceLink.MouseLeftButtonUp += gdprWelcomeViewModel.GoReadTermsOfServiceMouseLeftButtonUp;
                gdprWelcomeView.PrivacyPolicyLink.MouseLeftButtonUp += gdprWelcomeViewModel.GoReadPrivacyPolicyMouseLeftButtonUp;
                gdprWelcomeViewModel.OnRequestClose += (sender, e) => gdprWelcomeView.Close();
                gdprWelcomeView.ShowDialog();
                if (!gdprWelcomeViewModel.IsAcceptTerms)
                {
                    return;
                }
            }

            var onboardingResolver = new OnboardingResolver();
            if (onboardingResolver.GetIsShowOnboarding())
            {
                onboardingResolver.ShowOnboarding(shellView, true);
            }

            onboardingResolver.TryResendEmailIfNeeded();
        }

        /// <summary>
        /// Arguments of this start, or of a later one the running copy receives: "/act" opens the
        /// activation window, and the complete-uninstall argument followed by a path opens the
        /// uninstaller on that program.
        /// </summary>
        public bool SignalExternalCommandLineArgs(List<string> args)
        {
            try
            {
                if (args == null || this.container == null || !(this.container.Resolve<IShellViewModel>() is ShellViewModelModel shellViewModel))
                {
                    return true;
                }

                if (args.Contains(ExternalArgumentsConstants.ACTIVATION_ARGUMENT))
                {
                    shellViewModel.ShowActivation(new ActivationArg { EnterCode = true });
                }

                int index = args.IndexOf(ExternalArgumentsConstants.COMPLETE_UNINSTALL_ARGUMENT);
                if (index >= 0 && index + 1 < args.Count)
                {
                    shellViewModel.LeftMenuSelectedCompleteUninstallView(args[index + 1], null);
                }
            }
            catch (Exception exception)
            {
                Logger.Log("[App] arguments: " + exception);
            }

            return true;
        }

        /// <summary>
        /// When the window closes while other windows of the app stay open, the first visible one
        /// becomes the main window.
        /// </summary>
        public static void AsignChangeMainWindowOnClosing(Window window)
        {
            window.Closed += (sender, e) =>
            {
                if (Current == null || Current.MainWindow != window)
                {
                    return;
                }

                Window next = Current.Windows.OfType<Window>().FirstOrDefault(item => item != window && item.IsVisible);
                if (next != null)
                {
                    Current.MainWindow = next;
                }
            };
        }

        /// <summary>
        /// Runs on every exit path: the container is disposed with what it holds.
        /// </summary>
        public static void OnExit()
        {
            App app = CurrentApp;
            if (app?.container != null)
            {
                app.container.Dispose();
                app.container = null;
            }
        }

        #region locale

        /// <summary>
        /// Any failure to open or read the file leaves Locale as it was.
        /// </summary>
        public void LoadLocaleFromFile(string filename)
        {
            try
            {
                using (FileStream fileStream = File.Open(CleanMyPCPaths.sandrafolder + filename, FileMode.Open, FileAccess.Read))
                {
                    Locale = new CleanMyPCXmlSerializer(typeof(Locale)).Deserialize(fileStream) as Locale ?? Locale;
                }
            }
            catch (Exception exception)
            {
                Logger.Log("[App] locale " + filename + ": " + exception.Message);
            }
        }

        /// <summary>
        /// The language the installer recorded, "en-US" when none is recorded or it is not one of
        /// the program's; "es-ES" has the file "es-419".
        /// </summary>
        public static string GetLanguageFromInstall()
        {
            try
            {
                using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(CleanMyPCPaths.alvarioRunnPath, false))
                {
                    switch (subkey?.GetValue("language")?.ToString())
                    {
                        case "fr-FR":
                        case "de-DE":
                        case "pt-BR":
                        case "ro-RO":
                        case "ar-SA":
                        case "it-IT":
                        case "ru-RU":
                        case "ja-JP":
                        case "zh-CN":
                        case "nl-NL":
                            return subkey.GetValue("language").ToString();
                        case "es-ES":
                            return "es-419";
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log("[App] install language: " + exception.Message);
            }

            return "en-US";
        }

        /// <summary>
        /// The locale's text named by name; a name the locale has no text for is shown as it is.
        /// </summary>
        public static string GetLocalizedName(string name, Locale locale)
        {
            if (string.IsNullOrEmpty(name) || locale == null)
            {
                return name;
            }

            PropertyInfo property = typeof(Locale).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            string text = property != null && property.PropertyType == typeof(string) ? property.GetValue(locale, null) as string : null;
            return string.IsNullOrEmpty(text) ? name : text;
        }

        /// <summary>
        /// Shows every item of the tree under the name its key has in the current language.
        /// </summary>
        public void ChangeLocalizedName(ResultInfo root)
        {
            if (root == null)
            {
                return;
            }

            root.LocalizedName = GetLocalizedName(root.Name, Locale);
            foreach (ResultInfo child in root.Child)
            {
                ChangeLocalizedName(child);
            }
        }

        #endregion locale
    }
}
