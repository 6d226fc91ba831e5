/*
 * Starts the application's shared services and reports its activation state to analytics. The
 * parameterless Initialize calls all five injected operations, and Run(string[]) runs four of them
 * plus the uninstaller when asked. The bool overloads each do their work once per instance,
 * guarded by their own flags, and send launch events whose labels come from StringResources.
 * Initialize(bool) also queues a background registry check that may send a further event later.
 * Run(bool) folds three operations' CheckActivation results and ActivationApp.IsActivated into one
 * status on AnalyticsTracker.Current.
 */
using System.Threading;
using Alvario.Infrastructure.Interfaces;
using Unity;
using System.Linq;
using Alvario.Infrastructure;
using Alvario.Common.GoogleAnalytics;
using CleanMyPC.Common;
using Microsoft.Win32;
using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Common;

namespace CleanMyPC
{
    public class ApplicationController
    {
        #region Private members

        private readonly IAnalyticsOperation analyticsOperation;
        private readonly IUnityContainer container;
        private readonly IDebugModeOperation debugModeOperation;
        private readonly ILanguageOperation languageOperation;
        private readonly ILoggingOperation loggingOperation;
        private readonly ICommonInstalledProgramsExplorer uninstallerOperation;

        /// <summary>
        /// Once-only guards for Initialize(bool) and Run(bool); each is set on the first call and
        /// never cleared, so later calls on the same instance return at once.
        /// </summary>
        private bool initializeOne;
        private bool runOne;

        #endregion

        #region Constructor

        public ApplicationController(IUnityContainer container, IAnalyticsOperation analyticsOperation,
                                     IDebugModeOperation debugModeOperation, ILanguageOperation languageOperation,
                                     ILoggingOperation loggingOperation, ICommonInstalledProgramsExplorer uninstallerOperation)
        {
            this.container = container;
            this.analyticsOperation = analyticsOperation;
            this.debugModeOperation = debugModeOperation;
            this.languageOperation = languageOperation;
            this.loggingOperation = loggingOperation;
            this.uninstallerOperation = uninstallerOperation;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize application
        /// </summary>
        public void Initialize()
        {
            // Each operation's Initialize runs in this fixed order with no guard, so a second call
            // initializes all five again; Run(string[]) later runs them in a different order.
            loggingOperation.Initialize();
            debugModeOperation.Initialize();
            languageOperation.Initialize();
            analyticsOperation.Initialize();
            uninstallerOperation.Initialize();
        }

        public void Initialize(bool one)
        {
            if (initializeOne) return;

            // The flag is set before any work, so even if the code below throws, a later call
            // still returns at once.
            initializeOne = true;

            // The check is queued on the thread pool and not awaited, so its event may arrive
            // before or after the launch event below, or not at all.
            CheckDeactivatedAppLaunchBefore();

            // Exactly one launch event is sent here, its label chosen by whether the application
            // is activated at this moment.
            if (ActivationApp.IsActivated)
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MainScreen, CategoryAnalytics.ActivationStatus, ActionAnalytics.LaunchApp,
                    StringResources.Get(3210));
            else
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MainScreen, CategoryAnalytics.ActivationStatus, ActionAnalytics.LaunchApp,
                    StringResources.Get(3241));
        }

        /// <summary>
        /// Run application
        /// </summary>
        public void Run(string[] args)
        {
            // The uninstaller runs only when the command line carries the complete-uninstall
            // argument, and it runs ahead of the other operations; a null args array skips it.
            if (args != null && args.Contains(ExternalArgumentsConstants.COMPLETE_UNINSTALL_ARGUMENT))
                uninstallerOperation.Run();

            loggingOperation.Run();
            languageOperation.Run();
            analyticsOperation.Run();
            debugModeOperation.Run();
            // Published to the shared user settings only after debugModeOperation.Run has
            // returned.
            UserSettings.Current.DebugModeOperation = debugModeOperation;
        }

        public void Run(bool one)
        {
            if (runOne) return;

            runOne = true;

            // Starts from None; each of the three branches below replaces it.
            AnalyticsTracker.Current.MixpanelValueAnalytics = MixpanelValueAnalytics.None;

            DevMateCmpc.Current.DebugModeOperation = debugModeOperation;

            // If all four checks are true, the application counts as fully activated, and if all
            // four are false, as not activated. Any mix falls to the else branch. For example,
            // language true and analytics false fails this test at analytics and the next at
            // language, giving PartiallyActivated. CheckActivation may be queried twice per
            // operation.
            if (languageOperation.CheckActivation()
                && analyticsOperation.CheckActivation()
                && debugModeOperation.CheckActivation()
                && ActivationApp.IsActivated)
            {
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MainScreen, CategoryAnalytics.ActivationStatus, ActionAnalytics.LaunchApp,
                    StringResources.Get(3274));

                AnalyticsTracker.Current.MixpanelValueAnalytics = MixpanelValueAnalytics.EverythingIsActivated;

                AnalyticsTracker.Current.ActivationStatus = AnalyticsTracker.ActivationStatusEnum.JackUnlockedAppActivated;
            }
            else if (!languageOperation.CheckActivation()
                     && !analyticsOperation.CheckActivation()
                     && !debugModeOperation.CheckActivation()
                     && !ActivationApp.IsActivated)
            {
                // Unlike the other two branches, this one sends no launch event.
                AnalyticsTracker.Current.MixpanelValueAnalytics = MixpanelValueAnalytics.EverythingIsNotActivated;

                AnalyticsTracker.Current.ActivationStatus = AnalyticsTracker.ActivationStatusEnum.EverthingIsNotActivated;
            }
            else
            {
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MainScreen, CategoryAnalytics.ActivationStatus, ActionAnalytics.LaunchApp,
                    StringResources.Get(3317));

                AnalyticsTracker.Current.MixpanelValueAnalytics = MixpanelValueAnalytics.AppIsNotActivatedOrJackLocked;

                AnalyticsTracker.Current.ActivationStatus = AnalyticsTracker.ActivationStatusEnum.PartiallyActivated;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks whether deactivated app was launched before
        /// </summary>
        private void CheckDeactivatedAppLaunchBefore()
        {
            // Runs on a pool thread so the caller does not wait on the registry read.
            ThreadPool.QueueUserWorkItem(win =>
            {
                RegistryKey regkeyApp = null;

                try
                {
                    string valueName = StringResources.Get(54461);

                    // OpenSubKey with one argument opens the key read-only under
                    // HKEY_LOCAL_MACHINE; a missing key yields null and nothing is sent.
                    regkeyApp = Registry.LocalMachine.OpenSubKey(StringResources.Get(8309));

                    if (regkeyApp != null)
                    {
                        List<string> names = new List<string>(regkeyApp.GetValueNames());

                        // Checking the names first means GetValue is only called for a value that
                        // exists.
                        if (names.Contains(valueName))
                        {
                            // The stored value is turned to text and parsed, so both a DWORD 1 and
                            // a string "1" reach the comparison; any other content fails the parse
                            // or the test and nothing is sent.
                            if (int.TryParse(regkeyApp.GetValue(valueName).ToString(), out int res))
                            {
                                if (res == 1)
                                {
                                    // Activation is read at the time the pool thread gets here.
                                    if (!ActivationApp.IsActivated)
                                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MainScreen, CategoryAnalytics.ActivationStatus, ActionAnalytics.LaunchApp,
                                            StringResources.Get(75196));
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //nothing
                }
                finally
                {
                    // Closes the key whether or not the reads threw; the null check covers a
                    // missing key or a throw before the key was opened.
                    regkeyApp?.Close();
                }
            });
        }

        #endregion
    }
}
