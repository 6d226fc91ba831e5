/*
 * Drives the privacy-scanning screen: it builds the functional buttons, runs scans and cleans
 * through a PrivacyController, and switches views and button states as each phase ends. Initialize
 * does its setup once per instance, guarded by ProcessContent.IsInitialize, and then either shows
 * the tutorial view or starts a scan, depending on a flag stored in the registry. Every action
 * that starts a scan or clean first assigns a new cancellationTokenSource, and the stop actions
 * cancel whichever source is current. SetState maps each PrivacyKeeperState onto button
 * visibility, ScanningState and CurrentState. Cleaning is gated by activation status: an
 * unactivated copy cleans only when the unlock helper allows it, and otherwise an activation
 * dialog is shown.
 */
using CleanMyPC.Common;
using CleanMyPC.Controls.ManualRemoval;
using CleanMyPC.View.Activation;
using CleanMyPC.ViewModel.Shell;
using CleanMyPC.Windows;
using SearchHelper.ExtensionModule;
using SearchHelper.PrivacyFinder;
using SearchHelper.PrivacyModule;
using Alvario.Common;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Enums.Modules;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.TerminationProcesses.View;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Unity;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Implements the screen's view-model contracts; Dispose releases only the cancellation source
    /// that is current at that moment.
    /// </summary>
    internal sealed class PrivacyGuardViewModel : ViewModelBase, IPrivacyGuardViewModel, IMainViewModel, IDisposable
    {
        private readonly IUnityContainer container;

        private FunctionalButtonViewModel cleanButton;

        private bool isCleanEnabled;

        /// <summary>
        /// Set to true only while CleanAction shows the activation dialog, and cleared in a finally
        /// block so it resets even when creating or showing the dialog throws.
        /// </summary>
        private volatile bool isShowTrialAction;

        private bool isWithTutorial;

        private FunctionalButtonViewModel mainFunctionalButton;

        private PrivacyController privacyController;

        private FunctionalButtonViewModel refreshButton;

        private FunctionalButtonViewModel scanButton;

        private CleanMyPCItemsControlState scanningState;

        private ICommand cleanManuallyCommand;

        /// <summary>
        /// Shared by scans and cleans. Each start action replaces it with a new source, so
        /// StopScanAction and StopCleanAction cancel only the operation started most recently.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public IAnimationContent AnimationContent { get; }

        public IGridHelperForShowDetails GridHelperForShowDetails { get; }

        public PrivacyGuardManualRemovalControl ManualRemovalControl { get; }

        public INavigateContent NavigateContent { get; }

        public ICommand CleanManuallyCommand
        {
            get
            {
                return cleanManuallyCommand;
            }
            set
            {
                cleanManuallyCommand = value;
                RaisePropertyChanged("CleanManuallyCommand");
            }
        }

        public FunctionalButtonViewModel CleanButton
        {
            get
            {
                return cleanButton;
            }
            set
            {
                cleanButton = value;
                RaisePropertyChanged("CleanButton");
            }
        }

        public ICommonContent CommonContent { get; }

        /// <summary>
        /// Written only by SetState, after the button and ScanningState updates for the new state
        /// have been applied.
        /// </summary>
        public PrivacyKeeperState CurrentState { get; private set; }

        public IHelpContent HelpContent { get; }

        public bool IsCleanEnabled
        {
            get
            {
                return isCleanEnabled;
            }
            set
            {
                isCleanEnabled = value;
                RaisePropertyChanged("IsCleanEnabled");
            }
        }

        public bool IsWithTutorial
        {
            get
            {
                return isWithTutorial;
            }
            set
            {
                isWithTutorial = value;
                RaisePropertyChanged("IsWithTutorial");
                // Every assignment through the property also writes the value to the registry
                // under the tutorial key. Initialize sets the backing field directly, so it loads
                // the stored value without writing it back.
                bool state = RegistryHelper.SetDataValue(RegistryHelper.PrivacyKeeperTutorial, value);
            }
        }

        public FunctionalButtonViewModel MainFunctionalButton
        {
            get
            {
                return mainFunctionalButton;
            }
            set
            {
                mainFunctionalButton = value;
                RaisePropertyChanged("MainFunctionalButton");
            }
        }

        public PrivacyController PrivacyController
        {
            get
            {
                return privacyController;
            }
            set
            {
                privacyController = value;
                RaisePropertyChanged("PrivacyController");
            }
        }

        public IProcessContent ProcessContent { get; }

        public FunctionalButtonViewModel RefreshButton
        {
            get
            {
                return refreshButton;
            }
            set
            {
                refreshButton = value;
                RaisePropertyChanged("RefreshButton");
            }
        }

        public FunctionalButtonViewModel ScanButton
        {
            get
            {
                return scanButton;
            }
            set
            {
                scanButton = value;
                RaisePropertyChanged("ScanButton");
            }
        }

        public CleanMyPCItemsControlState ScanningState
        {
            get
            {
                return scanningState;
            }
            set
            {
                // Change notification is raised only when the value actually differs, so repeated
                // SetState calls with the same state cause no extra binding updates.
                if (scanningState != value)
                {
                    scanningState = value;
                    RaisePropertyChanged("ScanningState");
                }
            }
        }

        public IMainView ViewCore { get; set; }

        /// <summary>
        /// Creates the content objects, wires the navigate and manual-clean commands, sets the
        /// name, description and icon, and builds the controller. An exception from
        /// PrivacyController.Init is caught, so construction still completes when the controller
        /// fails to initialize.
        /// </summary>
        public PrivacyGuardViewModel(IUnityContainer containe)
        {
            container = containe;
            NavigateContent = new NavigateContent();
            NavigateContent.NavigateCommand = new CommandModel(NavigateMethod);
            CleanManuallyCommand = new CommandModel(ShowCleanManuallyMethod);
            CommonContent = new CommonContent();
            ProcessContent = new ProcessContent();
            HelpContent = new HelpContent();
            AnimationContent = new AnimationContent();
            GridHelperForShowDetails = new GridHelperForShowDetails();
            ManualRemovalControl = new PrivacyGuardManualRemovalControl(container);
            // SetupCommands runs right after the control is created, before any command on it can
            // be invoked.
            ManualRemovalControl.SetupCommands();
            CommonContent.NameItem = Localization.Loc.PrivacyGuardName;
            CommonContent.ItemDescription = Localization.Loc.PrivacyGuardDescription;
            CommonContent.IconFile = "PrivacyGuard_xaml";
            PrivacyController = new PrivacyController(container);
            try
            {
                PrivacyController.Init();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The command parameter selects the list. For example, "Privacy" gives showPrivacy true,
        /// while any other value gives false; a null parameter also gives false, because
        /// Convert.ToString(null) returns an empty string.
        /// </summary>
        private void ShowCleanManuallyMethod(object obj)
        {
            DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, delegate
            {
                bool showPrivacy = Convert.ToString(obj) == "Privacy";
                ManualRemovalControl.SetupCollecton(privacyController, showPrivacy);
                SetManualRemovalView();
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.ShowPrivacyKeeperResult);
            }, sendSyncronized: true);
        }

        /// <summary>
        /// Switches to the manual-removal view and shows the navigate button.
        /// SetShowDetailsFromManualRemovalView undoes each of these settings.
        /// </summary>
        private void SetManualRemovalView()
        {
            AnimationContent.RunFromShowDetailsToShowCleanManuallyViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.CleanManuallyWholePC;
            NavigateContent.IsShowNavigateButton = true;
            NavigateContent.ButtonNavigateText = Localization.Loc.PguardShowMainViewButton;
        }

        private void SetShowDetailsFromManualRemovalView()
        {
            AnimationContent.RunFromShowCleanManuallyViewToShowDetailsAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.ShowDetails;
            NavigateContent.IsShowNavigateButton = false;
        }

        /// <summary>
        /// Returns from manual removal to the details view and starts a fresh scan through
        /// RefreshAction, so the details view lists results from a new scan.
        /// </summary>
        private void NavigateMethod(object obj)
        {
            SetShowDetailsFromManualRemovalView();
            RefreshAction(null);
        }

        public void Dispose()
        {
            CancellationTokenSource obj = cancellationTokenSource;
            if (obj == null)
            {
                return;
            }
            obj.Dispose();
        }

        /// <summary>
        /// SelectedMenuItem calls this every time the menu item is chosen. The IsInitialize flag
        /// makes the buttons be built and the first scan or tutorial start only on the first call.
        /// </summary>
        public void Initialize()
        {
            if (!ProcessContent.IsInitialize)
            {
                ProcessContent.IsInitialize = true;
                MainFunctionalButton = new FunctionalButtonViewModel();
                MainFunctionalButton.CleanAction = StartUsingAction;
                HelpContent.HelpView = new CleanMyPC.HelpControls.PrivacyGuardHelp();
                // Assigns the field rather than the property, so reading the stored flag does not
                // write it back to the registry.
                isWithTutorial = RegistryHelper.CheckTutorialBoolValue(RegistryHelper.PrivacyKeeperTutorial);
                CleanButton = new FunctionalButtonViewModel();
                CleanButton.SetDefaultClean();
                CleanButton.CleanAction = CleanAction;
                CleanButton.StopAction = StopCleanAction;
                ScanButton = new FunctionalButtonViewModel();
                ScanButton.SetDefaultStop();
                ScanButton.StopAction = StopScanAction;
                RefreshButton = new FunctionalButtonViewModel();
                RefreshButton.FunctionalButton = FunctionalButtonEnum.Refresh;
                RefreshButton.ButtonContent = "Refresh";
                RefreshButton.RefreshAction = RefreshAction;
                // With the tutorial flag set, no scan starts here. The scan waits until the user
                // presses the main button, which calls StartUsingAction.
                if (IsWithTutorial)
                {
                    RunFromTutorialView();
                }
                else
                {
                    RunFromMainView();
                }
            }
        }

        public void OnUserStateInteraction(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the force-quit dialog modally over the main window. It returns true only for a
        /// true dialog result; false, or null when the dialog closes without a result, gives false.
        /// </summary>
        public bool privacyController_ProgramsNeedToBeClosed(HolderProgramMonitor monitor)
        {
            bool? dialogResult = new ForceQuit
            {
                Monitor = monitor,
                Owner = App.CurrentApp.MainWindow
            }.ShowDialog();
            return dialogResult == true;
        }

        /// <summary>
        /// Sends the screen and event analytics on every selection, then calls Initialize, which
        /// does its setup only once.
        /// </summary>
        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.PrivacyKeeper, sendDefaulEvents: true, forceSend: false, sendConnectTime: false, sendConnectTimeOffline: false);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.ShowPrivacyKeeper);
            Initialize();
        }

        /// <summary>
        /// Puts the view in the Cleaning state and awaits the controller's clean, passing a
        /// termination alert view resolved from the container. When the clean finishes, the steps
        /// below run on the dispatcher.
        /// </summary>
        public async Task StartClean(CancellationToken cancellationToken)
        {
            ProcessContent.IsInProgress = true;
            CommonContent.IsIndeterminate = true;
            SetState(PrivacyKeeperState.Cleaning);
            CreateGrayList();
            ITerminationAlertView terminationAlertView = container.Resolve<ITerminationAlertView>();
            bool cleaned = await privacyController.Clean(terminationAlertView, UserSettings.Current, cancellationToken);
            DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, delegate
            {
                // Passes 1 after a clean completes; CleanAction passes 0 before it asks
                // CanCleanPrivacyGuard.
                UnlockWindowsHelper.Current.PrivacyGuardUpdateValue(1L);
                // StartScan only queues the scan task and returns. So SetState(ScanCompleted)
                // below runs right away while the rescan continues in the background, and skipShow
                // true stops the rescan from changing the state itself.
                StartScan(cancellationToken, true);
                CommonContent.ProgressValue = 100.0;
                CommonContent.IsIndeterminate = false;
                CommonContent.IsInProgress = false;
                SetState(PrivacyKeeperState.ScanCompleted);
            }, sendSyncronized: true);
        }

        /// <summary>
        /// Returns as soon as the scan task is queued; the returned value of StartNew is not
        /// awaited. With skipShow false the view enters Scanning now and ScanCompleted when the
        /// scan ends. With skipShow true the caller handles the state.
        /// </summary>
        protected void StartScan(CancellationToken cancellationToken, bool skipShow = false)
        {
            if (!skipShow)
            {
                SetState(PrivacyKeeperState.Scanning);
            }
            ProcessContent.IsInProgress = true;
            CommonContent.IsIndeterminate = true;
            Task.Factory.StartNew(async delegate
            {
                // A failed or cancelled scan is caught here, so the steps below still run and the
                // view leaves the in-progress state.
                try
                {
                    PrivacyScannerResult privacyScannerResult = await privacyController.Scan(cancellationToken);
                }
                catch
                {
                }
                ApplyGrayList();
                CommonContent.ProgressValue = 100.0;
                CommonContent.IsIndeterminate = false;
                ProcessContent.IsInProgress = false;
                DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, delegate
                {
                    // Rebuilds the manual-removal list from the controller's current data. False
                    // selects the list that the "Privacy" parameter does not select.
                    ManualRemovalControl.SetupCollecton(privacyController, false);
                    if (!skipShow)
                    {
                        SetState(PrivacyKeeperState.ScanCompleted);
                    }
                }, sendSyncronized: true);
            });
        }

        private void ApplyGrayList()
        {
        }

        /// <summary>
        /// Every clean gets a new cancellation source. An activated copy cleans at once. Otherwise
        /// the unlock helper is updated with 0 and asked whether a clean is allowed. If it is not,
        /// the activation dialog is shown instead.
        /// </summary>
        private void CleanAction(object o)
        {
            cancellationTokenSource = new CancellationTokenSource();
            if (!ActivationApp.IsActivated)
            {
                UnlockWindowsHelper.Current.PrivacyGuardUpdateValue(0L);
                if (UnlockWindowsHelper.Current.CanCleanPrivacyGuard())
                {
                    // The clean is started on the current synchronization context, so StartClean
                    // begins on the calling thread. CancellationToken.None means the start itself
                    // cannot be cancelled; the clean's own token comes from
                    // cancellationTokenSource.
                    Task.Factory.StartNew(async delegate
                    {
                        await StartClean(cancellationTokenSource.Token);
                    }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    try
                    {
                        isShowTrialAction = true;
                        UniversalActivationView universalActivationView = new UniversalActivationView(container);
                        // The as-cast means the dialog is shown only when the view's DataContext
                        // is a UniversalActivationViewModel.
                        IUniversalActivationViewModel universalActivationViewModel = universalActivationView.DataContext as UniversalActivationViewModel;
                        if (universalActivationViewModel != null)
                        {
                            universalActivationViewModel.SetNewWindows(ScreensAnalytics.PrivacyGuardActivation, Localization.Loc.UlaMsgVpnFeaturesDescription, UniversalActivationStep.Start, UniversalActivationType.PrivacyGuard, UniversalActivationTime.None, 0.0, 0L, "");
                            // Owned by the main shell window, so the modal dialog stays over the
                            // application until it closes.
                            universalActivationView.Owner = (Window)MainWindowHelper.Current.MainShellView;
                            bool? flag = universalActivationView.ShowDialog();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        isShowTrialAction = false;
                    }
                }
            }
            else
            {
                Task.Factory.StartNew(async delegate
                {
                    await StartClean(cancellationTokenSource.Token);
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void CreateGrayList()
        {
        }

        /// <summary>
        /// Records a refresh event and starts a new scan with a new cancellation source. The
        /// Scanning state is shown, because skipShow stays false.
        /// </summary>
        private void RefreshAction(object o)
        {
            cancellationTokenSource = new CancellationTokenSource();
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.RefreshPrivacyKeeperResult);
            CreateGrayList();
            StartScan(cancellationTokenSource.Token);
        }

        /// <summary>
        /// Used on first entry when the tutorial flag is off: the start animation plays, then the
        /// first scan begins.
        /// </summary>
        private void RunFromMainView()
        {
            cancellationTokenSource = new CancellationTokenSource();
            SetStartMainView();
            StartScan(cancellationTokenSource.Token);
        }

        /// <summary>
        /// Only shows the tutorial view; scanning waits for StartUsingAction.
        /// </summary>
        private void RunFromTutorialView()
        {
            SetTutorialView();
        }

        /// <summary>
        /// Sends at most one event per record. IsSentGA is set before the send, so a record whose
        /// send throws is not tried again. An event goes out only when Delete is true and the info
        /// type is one of the listed cases; any other type sends nothing.
        /// </summary>
        private void SendAnalytics(PrivacyInfoRecord privacyInfoRecord)
        {
            try
            {
                if (privacyInfoRecord.IsSentGA)
                {
                    return;
                }
                privacyInfoRecord.IsSentGA = true;
                switch (privacyInfoRecord.InfoType)
                {
                    case PrivacyInfoType.Cookies:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlagthesearoodiecounsNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                    case PrivacyInfoType.Programs:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlagtheprogramhaveyouNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                    case PrivacyInfoType.History:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlaghistoryNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                    case PrivacyInfoType.LastMRU:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlaglastMRUNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                    case PrivacyInfoType.RecentlyUsedFile:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlagRecentlyUsedFileNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                    case PrivacyInfoType.Apps:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlagthesearcobeaverNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                    case PrivacyInfoType.OpenButton:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.ScanCleanRepair, ActionAnalytics.FlagtheopenbuttonclickwasNotfoundPrivacyKeeper, privacyInfoRecord.ApplicationName);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// During a clean the scan button is hidden, the clean button stays visible in its stop
        /// style but disabled, and refresh is disabled.
        /// </summary>
        private void SetCleaning()
        {
            ScanButton.Hidden();
            CleanButton.SetEnabled(IsEnabled: false);
            CleanButton.Visible();
            CleanButton.SetDefaultStop();
            RefreshButton.SetEnabled(IsEnabled: false);
            RefreshButton.SetDefaultRefresh();
        }

        private void SetCompletedView()
        {
            AnimationContent.RunCompletedViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.Completed;
        }

        private void SetMainView()
        {
            AnimationContent.RunMainViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.ShowDetails;
        }

        /// <summary>
        /// During a scan only the scan button is visible, as a stop button wired to StopScanAction.
        /// </summary>
        private void SetScaning()
        {
            ScanButton.Visible();
            ScanButton.SetDefaultStop();
            CleanButton.Hidden();
            RefreshButton.Hidden();
        }

        private void SetStartMainView()
        {
            AnimationContent.RunStartMainViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.ShowDetails;
        }

        /// <summary>
        /// Any state value without a case below leaves the buttons and ScanningState unchanged and
        /// only updates CurrentState.
        /// </summary>
        private void SetState(PrivacyKeeperState newState)
        {
            switch (newState)
            {
                case PrivacyKeeperState.Scanning:
                    SetScaning();
                    ScanningState = CleanMyPCItemsControlState.Scanning;
                    break;
                // ScanCompleted restores the clean and refresh buttons and clears the progress
                // flags. This also happens when the state is set after a stop, before the
                // cancelled operation has finished.
                case PrivacyKeeperState.ScanCompleted:
                    SetStop();
                    CommonContent.ProgressValue = 100.0;
                    CommonContent.IsIndeterminate = false;
                    ProcessContent.IsInProgress = false;
                    // Skipped when there is no current Application. Otherwise a PrivacyController
                    // change is queued at DataBind priority, so bindings read the controller's
                    // data again after the scan. Any exception from that notification is caught.
                    if (Application.Current != null)
                    {
                        DispatcherOperation obj = Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, (Action)delegate
                        {
                            try
                            {
                                RaisePropertyChanged("PrivacyController");
                            }
                            catch
                            {
                            }
                        });
                    }
                    ScanningState = CleanMyPCItemsControlState.Normal;
                    break;
                case PrivacyKeeperState.Cleaning:
                    SetCleaning();
                    ScanningState = CleanMyPCItemsControlState.Cleaning;
                    break;
            }
            CurrentState = newState;
        }

        /// <summary>
        /// Restores the buttons after a scan or clean: clean and refresh are visible, in their
        /// default styles, and enabled.
        /// </summary>
        private void SetStop()
        {
            CleanButton.Visible();
            CleanButton.SetDefaultClean();
            CleanButton.SetEnabled(IsEnabled: true);
            RefreshButton.Visible();
            RefreshButton.SetDefaultRefresh();
            RefreshButton.SetEnabled(IsEnabled: true);
        }

        /// <summary>
        /// Gives the main button the "start using" label. CleanAction on that button was wired to
        /// StartUsingAction in Initialize.
        /// </summary>
        private void SetTutorialView()
        {
            MainFunctionalButton.SetDefaultClean(Localization.Loc.StartUsing);
            AnimationContent.RunTutorialViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.Tutorial;
        }

        /// <summary>
        /// Clears the tutorial flag through the property, so the registry is updated and later
        /// visits go straight to a scan. Then the main view is shown and the first scan starts.
        /// </summary>
        private void StartUsingAction(object obj)
        {
            cancellationTokenSource = new CancellationTokenSource();
            IsWithTutorial = false;
            SetMainView();
            StartScan(cancellationTokenSource.Token);
        }

        /// <summary>
        /// Cancels the current source and shows ScanCompleted right away without waiting.
        /// StartClean's own steps after the clean still run when Clean returns.
        /// </summary>
        private void StopCleanAction(object o)
        {
            cancellationTokenSource?.Cancel();
            SetState(PrivacyKeeperState.ScanCompleted);
        }

        /// <summary>
        /// Cancels the current source and shows ScanCompleted right away. StartScan catches the
        /// cancelled scan and, because skipShow is false, sets ScanCompleted again when the scan
        /// task ends.
        /// </summary>
        private void StopScanAction(object o)
        {
            cancellationTokenSource?.Cancel();
            SetState(PrivacyKeeperState.ScanCompleted);
        }
    }
}
