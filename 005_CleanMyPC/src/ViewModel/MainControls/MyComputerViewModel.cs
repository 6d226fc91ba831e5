/*
 * Drives the My Computer scan-and-clean screen on top of the flash scanner base view model. Its
 * Scan and Clean overrides wrap the base work with state changes, a smoothed progress bar, a
 * current-path display, statistics saved to UserSettings, analytics events and an end sound.
 * Scanner events arrive through the overridden handlers, which feed progress and formatted sizes
 * into CommonContent before passing on to the base. StateHelper holds the screen state that
 * RaiseIsChecked, NavigateMethod and GetIsShouldScan branch on. Promo data is loaded and refreshed
 * on background tasks, and icon changes are posted back to the dispatcher.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Aga.Controls.Tree;
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.Promo;
using CleanMyPC.View.Activation;
using CleanMyPC.ViewModel.MainControls.MyComputerHelpers;
using CleanMyPC.ViewModel.Shell;
using static Alvario.Common.ApplicationConstants;
using Alvario.Common.Controls.SmoothProgress.Control;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Helper;
using Alvario.Common.Link;
using Alvario.Common.TerminationProcesses;
using Alvario.Common.Utilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MainModules.Enums;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TerminationProcesses.Enums;
using Alvario.Infrastructure.TerminationProcesses.View;
using Alvario.Modules.Logging.Loggers;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.FlashScanner.InfectedItems.ViewModel;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.TerminationProcesses;
using Alvario.Modules.MyComputer.FlashScanner.ViewModel;
using Alvario.Modules.MyComputer.ViewModel.FaildedToDeleteFiles;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Unity;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.ViewModel.MainControls
{
    /// <summary>
    /// Commands bound by the view reach Scan and Clean through ScanCommand and CleanCommand. The
    /// context menu, navigation and promo handlers are entered from UI events and from the commands
    /// wired in SetupCommands.
    /// </summary>
    public class MyComputerViewModel : FlashScannerViewModel, IMyComputerViewModel, IDisposable
    {
        #region services
        /// <summary>
        /// Used to resolve the termination alert and failed-files views, and handed to
        /// PromoSelector, SuggestContent and each UniversalActivationView created here.
        /// </summary>
        private readonly IUnityContainer container;
        #endregion

        #region private
        /// <summary>
        /// Shows the path currently being processed. It is started before each base scan or clean
        /// and stopped after it, and the inspector callback can also start or stop it.
        /// </summary>
        private readonly CurrentProcessingPathAdapter currentProcessingPathAdapter;
        private readonly LeftMenuSizeToStringConverter leftMenuSizeToStringConverter;
        /// <summary>
        /// Formats byte counts into the InfoTextItem text during scanning and cleaning.
        /// </summary>
        private readonly SizeToStringConverter sizeToStringConverter;
        /// <summary>
        /// Source of the fake-clean flag and of the debug switches that decide how failed deletions
        /// are reported.
        /// </summary>
        private readonly IDebugModeOperation debugModeOperation;
        private readonly SoundPlayerUtility soundPlayerUtility;

        #endregion

        #region Constructor
        /// <summary>
        /// Builds every helper the screen binds to, wires the commands, starts promo loading in the
        /// background and puts the screen into its first state.
        /// </summary>
        public MyComputerViewModel(IUnityContainer container,
            IFlashScannerModel model,
            IFlashScannerService flashScannerService,
            IDebugModeOperation debugModeOperation,
            IScannerIgnoreListController ignoreList,
            IIgnoreListMigrationErrorWatcher ignoreListMigrationErrorWatcher,
            IFlashScannerInspector flashScannerInspector) :
            base(model, flashScannerService, flashScannerInspector)
        {
            this.container = container;
            this.leftMenuSizeToStringConverter = new LeftMenuSizeToStringConverter();
            this.sizeToStringConverter = new SizeToStringConverter();
            this.debugModeOperation = debugModeOperation;
            Analytics = new MyComputerAnalytics();
            StateHelper = new MyComputerStateHelper(this);
            ManualRemovalViewModel = new MyComputerManualRemovalViewModel();
            // The manual removal view model gets its own commands here; its collection is filled
            // after each scan.
            ManualRemovalViewModel.SetupCommands();
            CommonContent = new CommonContent();
            ProcessContent = new ProcessContent();
            HelpContent = new HelpContent();
            HelpContent.HelpView = new HelpHelp();
            AnimationContent = new AnimationContent();
            GridHelperForShowDetails = new GridHelperForShowDetails();
            soundPlayerUtility = new SoundPlayerUtility();
            ContentHelper = new MyComputerContentHelper();
			CommandHelper = new MyComputerCommandHelper();
			// Takes ContentHelper and StateHelper, so both must be created before this line.
			currentProcessingPathAdapter = new CurrentProcessingPathAdapter(ContentHelper, StateHelper);
            NavigateContent = new NavigateContent();
            SuggestContent = new SuggestContent(this.container);
            // Needs CommonContent, so it is created after it.
            SmoothProgressAdapter = new SmoothProgressAdapter(CommonContent, 10, 80, 93, false);
            // SetupCommands writes into NavigateContent and CommandHelper, so it has to run after
            // both exist.
            SetupCommands();
            InitializeContentHelper();
            CommonContent.NameItem = "CleanMyPC";
            CommonContent.IconFile = App.IconFile;
            CommonContent.ItemDescription = UILocalize.ItemShellIvsName;
            // Returns at once; PromoSelector stays null until the background task assigns it.
            InitializeIfPromoView();

            // Links the migration error watcher to the same ignore list this constructor received.
            ignoreListMigrationErrorWatcher.AttachIgnoreListErrorWatching(ignoreList);
            StateHelper.SetState(CompleteState.Begin);
            LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;
            ActivationApp.ActivationStatusChanged += ActivationStatusChanged;
            // Set last, after currentProcessingPathAdapter and StateHelper exist, since
            // InspectorCallBack uses both.
            flashScannerInspector.InspectorCallBack = InspectorCallBack;
        }
        #endregion

        #region public
        public MyComputerAnalytics Analytics { get; }

        public IAnimationContent AnimationContent { get; }

		public MyComputerCommandHelper CommandHelper { get; }
		
		public ICommonContent CommonContent { get; }

        public MyComputerContentHelper ContentHelper { get; }

        public IGridHelperForShowDetails GridHelperForShowDetails { get; }

        public IHelpContent HelpContent { get; }

        public INavigateContent NavigateContent { get; }

        public IProcessContent ProcessContent { get; }

        public PromoSelector PromoSelector { get; set; }

        public long SelectedSize { get; set; }

        public ISmoothProgressAdapter SmoothProgressAdapter { get; }

        public MyComputerStateHelper StateHelper { get; }

        public ISuggestContent SuggestContent { get; }

        public IMainView ViewCore { get; set; }

        public MyComputerManualRemovalViewModel ManualRemovalViewModel { get; }

        /// <summary>
        /// Starts a background promo refresh and returns without waiting for it.
        /// </summary>
        public void CheckOffer()
        {
            ReinitializePromoData();
        }

        public void CleanersContentViewMouseRightUpItemInvoked(object sender, ItemMouseUpEventArgs e)
        {
            var treeList = sender as TreeList;
            // A sender that is not a TreeList passes this check but adds no items, so the Count
            // check below returns before any menu is attached.
            if (treeList is not null && treeList.SelectedItems.Count <= 0)
            {
                return;
            }

            var cm = new ContextMenu();
            if (treeList is not null)
            {
                MenuItem checkOrUncheckAll = null;
                checkOrUncheckAll = new MenuItem { Tag = sender };
                // The selection is captured when the menu opens, so later selection changes do not
                // affect what the menu items act on. Cast throws on any other type, so every
                // selected node's Tag must be a TrashItemViewModel.
                var treeNodes = treeList.SelectedItems.Cast<TreeNode>().ToList();
                var items = treeNodes.Select((item) => { return item.Tag; }).Cast<TrashItemViewModel>().ToList();
                // If any selected item is checked, the entry reads Uncheck and clears all of them;
                // otherwise it reads Check and checks all of them. For example, three selected
                // items with one checked all become unchecked.
                var whatsDo = items.Any(item => item.IsChecked == true);
                checkOrUncheckAll.Header = whatsDo ? App.CurrentApp.Locale.Uncheck : App.CurrentApp.Locale.Check;
                checkOrUncheckAll.Click += (s2, e2) =>
                {
                    foreach (var trashItemViewModel in items)
                    {
                        trashItemViewModel.IsChecked = !whatsDo;
                    }
                };

                _ = cm.Items.Add(checkOrUncheckAll);
                _ = cm.Items.Add(new Separator());
                MenuItem addToBlackList = null;
                addToBlackList = new MenuItem { Header = App.CurrentApp.Locale.AddToBlackList, Tag = sender };
                addToBlackList.Click += (s2, e2) =>
                {
                    // Nothing is removed unless the user confirms the message.
                    if (!MessageManager.ShowMessage(MessageTypes.AddToBlackList, Application.Current.MainWindow))
                        return;

                    foreach (var treeNode in treeNodes)
                    {
                        // Nodes are handled one by one. A node is added to the ignore list and
                        // removed from the tree only when its tag is a TrashItemViewModel and its
                        // Remove call returns true; all other nodes stay.
                        if (treeNode.Tag is not TrashItemViewModel trashItemViewModel)
                        { continue; }

                        if (!trashItemViewModel.Remove())
                        { continue; }

                        AddToIgnoreList(trashItemViewModel);
                        treeNode.Remove();
                    }
                };
                _ = cm.Items.Add(addToBlackList);
            }

            if (cm.Items.Count <= 0)
            {
                return;
            }

            // The menu is attached to the clicked item and made visible.
            e.Item.ContextMenu = cm;
            e.Item.ContextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Records which menu entry was picked, then refreshes promo data in the background.
        /// </summary>
        public void SelectedMenuItem(SelectedType selectedType)
        {
            Analytics.SelectedMenuItem(selectedType);
            CheckOffer();
        }

        /// <summary>
        /// Runs the clean of the selected items. The inspector and the termination alert can each
        /// stop it before anything is deleted. After that, base.Clean runs with the scanner result
        /// the alert returned, and the outcome is saved, shown and reported.
        /// </summary>
        protected override async Task Clean()
        {
            try
            {
                // Blocks the Update and Check For Updates button
                ProcessContent.IsInProgress = true;

                // With nothing selected, only a message is posted. Control still falls through to
                // the analytics block at the end, where a run that was not stopped is reported as
                // completed with the current cleaner size.
                if (TrashHeaderResultViewModel.SelectedCount > 0)
                {
                    // The inspector gets the selected size and count together with the adapter's
                    // waiting task. A false answer ends the clean here, and finally still clears
                    // IsInProgress.
                    var isBeginCleanAccepted =
                        await FlashScannerInspector.InitializeClean(TrashHeaderResultViewModel.SelectedSize,
                            TrashHeaderResultViewModel.SelectedCount, SmoothProgressAdapter.WaitingForRealProgress());
                    if (!isBeginCleanAccepted)
                    {
                        return;
                    }

                    ITerminationAlertView terminationAlert = container.Resolve<ITerminationAlertView>();
                    // The alert's result carries both the user's choice and the scanner result
                    // that base.Clean is given below.
                    var terminationCheckResult = await TerminationAlert(terminationAlert, UserSettings.Current);
                    if (terminationCheckResult.TerminationAlertState == TerminationAlertState.Cancel)
                    {
                        return;
                    }

                    StateHelper.SetState(CompleteState.Progress);
                    Analytics.CleanupStarted();
                    await SmoothProgressAdapter.Set();
                    currentProcessingPathAdapter.StartNew();
                    await base.Clean(terminationCheckResult.ScannerResult);
                    // Progress is finished and the path display stopped only after base.Clean
                    // returns, for both finished and stopped runs.
                    await SmoothProgressAdapter.Done(Model.IsStopped || Model.IsCancellationRequested);
                    currentProcessingPathAdapter.Stop();
                    // The cleaned size is stored even for a stopped run; the clean count and date
                    // are saved only when the model was not stopped.
                    UserSettings.Current.LastTimeCleaned = CleanerResultViewModel.Size;
                    if (!Model.IsStopped)
                    {
                        var cleanerStatistic = UserSettings.Current.CleanStatistics.FindOrCreateByName(nameof(MyComputerViewModel));
                        cleanerStatistic.ActionsCount += 1;
                        UserSettings.Current.LastTimeCleanedMyComputerDate = DateTime.Now;
                        UserSettings.Current.Save(true);
                    }

                    // If the state became CleanManually while cleaning, the method ends here. That
                    // skips the result state, the failed-file notice and the closing analytics and
                    // sound.
                    if (StateHelper.CompleteStateDescription == CompleteState.CleanManually)
                    {
                        return;
                    }

                    // A positive cleaned size leads to Success and zero leads to
                    // HaveNothingToClean. Both state changes are posted to the dispatcher at Send
                    // priority.
                    if (CleanerResultViewModel.Size > 0)
                    {
                         DispatcherHelper.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                         {
                            StateHelper.SetState(CompleteState.Success);
                         }), true);
                    }
                    else
                    {
                         DispatcherHelper.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                         {
                            StateHelper.SetState(CompleteState.HaveNothingToClean);
                         }), true);
                    }

                    // The CleanerResult from the base run decides whether a failed-deletion notice
                    // is shown.
                    NotifyFilesWereNotDeletedIfExist(CleanerResult);
                    terminationCheckResult = null;
                }
                else
                {
                     DispatcherHelper.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                         {
                             _ = MessageManager.ShowMessage(MessageTypes.Message,
                                 Application.Current.MainWindow, (Application.Current as App).Locale.Clean);
                         }), true);
                }

                // Stopped and cancelled runs report the cleaned size and whether the activation
                // limit was hit, a flag that InspectorCallBack sets. Otherwise the run counts as
                // completed and the end sound plays.
                if (Model.IsStopped || Model.IsCancellationRequested)
                {
                    Analytics.CleanupInterrupted(CleanerResultViewModel.Size, Model.IsActivationLimitReached);
                }
                else
                {
                    Analytics.CleanupCompleted(CleanerResultViewModel.Size);
                    // play sound when cleaning My Computer has been completed
                    soundPlayerUtility.PlayScanEndedSound(UserSettings.Current);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the class name as a prefix and rethrown, so the command
                // that called Clean still sees them.
                LoggerBase<MyComputerLogger>.Current.LogError($"({nameof(MyComputerViewModel)})=> {ex.Message}", ex);
                throw;
            }
            finally
            {
                ProcessContent.IsInProgress = false;
            }
        }

        /// <summary>
        /// Each clean progress event advances the smoothed bar without awaiting it, shows the
        /// running total as text and adds the event's current size to the stored lifetime total.
        /// For two events with CurrentSizeCleaned 100 and 50, TotalCleaned grows by 150.
        /// </summary>
        protected override void FlashScannerServiceOnCleanProgressChanged(object sender, CleanerProgressChangedEventArgs e)
        {
            var _ = SmoothProgressAdapter.UpdateProgressValue(e.ProgressValue);
            base.FlashScannerServiceOnScanProgressChanged(sender, e);
            CommonContent.InfoTextItem = (string)sizeToStringConverter.Convert(e.TotalSizeCleaned, null, null, CultureInfo.InvariantCulture);
            UserSettings.Current.TotalCleaned += e.CurrentSizeCleaned;
        }

        /// <summary>
        /// The path message goes to the base first, then to the path adapter for display.
        /// </summary>
        protected override void FlashScannerServiceOnCurrentPathChanged(object sender, ScannerProgressEventArgs e)
        {
            base.FlashScannerServiceOnCurrentPathChanged(sender, e);
            currentProcessingPathAdapter.OnCurrentPathChanged(e.ScannerMessage);
        }

        /// <summary>
        /// Shows the size found so far while scanning.
        /// </summary>
        protected override void FlashScannerServiceOnScanningSizeChanged(object sender, ScanSizeChangedEventArgs e)
        {
            CommonContent.InfoTextItem = (string)sizeToStringConverter.Convert(e.Size, null, null, CultureInfo.InvariantCulture);
            base.FlashScannerServiceOnScanningSizeChanged(sender, e);
        }

        protected override void FlashScannerServiceOnScanProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Scan progress of 95 or more is not passed to the smoothed bar: 94 moves it, but 95
            // or 100 do not. The last stretch is left to SmoothProgressAdapter.Done after
            // base.Scan returns.
            if (e.ProgressValue < 95)
            {
                var _ = SmoothProgressAdapter.UpdateProgressValue(e.ProgressValue);
            }

            base.FlashScannerServiceOnScanProgressChanged(sender, e);
        }

        /// <summary>
        /// The base class asks this to decide on a fake clean, and the answer comes from the debug
        /// mode settings.
        /// </summary>
        protected override bool GetIsFakeClean()
        {
            return debugModeOperation.LoadIsFakeClean;
        }

        /// <summary>
        /// After the base update, the Start, Result and ResultZeroSize views show the selected and
        /// total size together in the info text. The custom-scan, manual and incoming-scan views
        /// keep their text, and any other value throws. This also runs on every language change.
        /// </summary>
        protected override void RaiseIsChecked()
        {
            base.RaiseIsChecked();
            switch (StateHelper.CurrentStateMyComputer)
            {
                case MyComputerModuleView.Start:
                case MyComputerModuleView.ResultZeroSize:
                case MyComputerModuleView.Result:
                    var temp = new LeftMenuSizeToStringConverter();
                    CommonContent.InfoTextItem = (string)temp.Convert(new object[] { TrashHeaderResultViewModel.SelectedSize, TrashHeaderResultViewModel.Size }, null, null, CultureInfo.InvariantCulture);
                    break;
                case MyComputerModuleView.ResultWithCustomScan:
                case MyComputerModuleView.ScanIcoming:
                case MyComputerModuleView.ManuallyResultZeroSize:
                case MyComputerModuleView.ManuallyResult:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The command parameter only decides whether to scan; base.Scan is always given null.
        /// </summary>
        protected override async Task Scan(object data)
        {
            // This check sits outside the try block, so a skipped scan leaves IsInProgress
            // untouched.
            if (!GetIsShouldScan(data))
            {
                return;
            }

            // Blocks the Update and Check For Updates button
            ProcessContent.IsInProgress = true;

            try
            {
                StateHelper.SetState(CompleteState.ScanBegin);
                Analytics.ScanStarted();

                await SmoothProgressAdapter.Set();
                currentProcessingPathAdapter.StartNew();
                await base.Scan(null);
                // The manual removal list is filled from the new tree model before progress is
                // finished, even when the scan was stopped.
                ManualRemovalViewModel.SetupCollecton(ScannerResultTreeModel);
                await SmoothProgressAdapter.Done(Model.IsStopped);
                currentProcessingPathAdapter.Stop();

                // Only a scan that found something and was not stopped updates the scan count,
                // stores the scanned size, saves settings and checks for an offer. An empty result
                // picks the stopped or plain nothing-found state.
                if (TrashHeaderResultViewModel.Size > 0)
                {
                    StateHelper.SetState(CompleteState.ScanCompleted);

                    if (!Model.IsStopped)
                    {
                        var cleanerStatistic = UserSettings.Current.ScanStatistics.FindOrCreateByName(nameof(MyComputerViewModel));
                        cleanerStatistic.ActionsCount += 1;

                        UserSettings.Current.LastTimeScannedSize = TrashHeaderResultViewModel.Size;
                        UserSettings.Current.Save(true);

                        CheckOffer();
                    }
                }
                else
                {
                    StateHelper.SetState(Model.IsStopped ? CompleteState.ScanNothingFoundStoped : CompleteState.ScanNothingFound);
                }

                // Analytics and the end sound follow the stopped flag, whatever was found.
                if (Model.IsStopped)
                {
                    Analytics.ScanInterrupted(TrashHeaderResultViewModel.Size);
                }
                else
                {
                    Analytics.ScanCompleted(TrashHeaderResultViewModel.Size);
                    // play sound when scanning My Computer has been completed
                    soundPlayerUtility.PlayScanEndedSound(UserSettings.Current);
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown as in Clean; finally clears IsInProgress either way.
                LoggerBase<MyComputerLogger>.Current.LogError($"({nameof(MyComputerViewModel)})=> {ex.Message}", ex);
                throw;
            }
            finally
            {
                ProcessContent.IsInProgress = false;
            }
        }

        /// <summary>
        /// A change in activation can change which promo applies, so promo data is refreshed.
        /// </summary>
        private void ActivationStatusChanged(object sender, EventArgs e)
        {
            ReinitializePromoData();
        }

        /// <summary>
        /// The campaign check from DateConstants chooses the purchase link, the analytics screen
        /// and the dialog's event label. A failed browser start shows an error message instead of
        /// sending the click event. In both cases the activation dialog is shown afterwards.
        /// </summary>
        private void BuyWithOffer_OnClick(object obj)
        {
            string eventLabel;
            if (DateConstants.IsInChristmas2017Campaign())
            {
                if (!global::Common.HelpfulClass.SafeStartBrowserLink(TdsLinks.GetBuySaleLink()))
                    _ = MessageManager.ShowMessage(MessageTypes.ErrorHit, Application.Current.MainWindow);
                else
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.DashBoard, CategoryAnalytics.ClickButtonOfferUniversalActivation, ActionAnalytics.TrialMyComputerOfferClick);

                eventLabel = UILocalize.DiscountUniversalSaleLabelMyComputer;
            }
            else
            {
                if (!global::Common.HelpfulClass.SafeStartBrowserLink(TdsLinks.GetBuySpecialOfferLink()))
                    _ = MessageManager.ShowMessage(MessageTypes.ErrorHit, Application.Current.MainWindow);
                else
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerOfferWindow_5020sec,
                        CategoryAnalytics.ClickButtonOfferUniversalActivation, ActionAnalytics.TrialMyComputerOfferClick);

                eventLabel = UILocalize.DiscountUniversalOfferLabelMyComputer;
            }

            try
            {
                // IsShowTrialAction stays true while the modal dialog is open and is reset in
                // finally, even when an exception is swallowed.
                ProcessContent.IsShowTrialAction = true;
                var dlg = new UniversalActivationView(container);
                // The dialog is configured and shown only when its DataContext is a
                // UniversalActivationViewModel, and it is given the currently selected size.
                if (dlg.DataContext is UniversalActivationViewModel viewModel)
                {
                    viewModel.SetNewWindows(ScreensAnalytics.MyComputerOfferWindow_5020sec, eventLabel,
                        UniversalActivationStep.None, UniversalActivationType.Purchase, UniversalActivationTime.None,
                        TrashHeaderResultViewModel.SelectedSize);

                    dlg.Owner = MainWindowHelper.Current.MainShellView;
                    var result = dlg.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ProcessContent.IsShowTrialAction = false;
            }
        }

        /// <summary>
        /// A language switch refreshes promo data, rebuilds the info text through RaiseIsChecked
        /// and relocalizes the header result if there is one.
        /// </summary>
        private void CurrentChangeLanguageEvent(object sender, EventArgs e)
        {
            ReinitializePromoData();
            RaiseIsChecked();
            TrashHeaderResultViewModel?.OnLocalizationChanged();
        }

        /// <summary>
        /// Sets the default icon and button text; UpdateMainIcon may later replace the icon with a
        /// promo one.
        /// </summary>
        private void InitializeContentHelper()
        {
            ContentHelper.MyComputerIconFile = App.MyComputerIconFile;
            ContentHelper.CircularButtonContent = UILocalize.InfectedItemsShell2;
        }

        /// <summary>
        /// On a thread-pool task, PromoSelector is built, given its activation callback and
        /// initialized, and then the icon is updated. Until that task assigns PromoSelector,
        /// refreshes through ReinitializePromoData find it null and only reset the icon to the
        /// default.
        /// </summary>
        private void InitializeIfPromoView()
        {
            var task = Task.Factory.StartNew(() =>
            {
                PromoSelector = new PromoSelector(container, UserSettings.Current)
                {
                    // Activate callback
                    ActivationCallback = PromoActivationCallback
                };

                PromoSelector.InitializePromoData();
                UpdateMainIcon();
            });
        }

        /// <summary>
        /// Activate restarts the path display. If the app is not activated, it also pauses the
        /// circular button rotation and marks the activation limit as reached on the model, which
        /// Clean later reports. StopScanOrClean stops the path display, and any other value throws.
        /// </summary>
        private void InspectorCallBack(ActivationInspectorCallBack callBack)
        {
            switch (callBack)
            {
                case ActivationInspectorCallBack.Activate:
                    currentProcessingPathAdapter?.StartNew();

                    if (ActivationApp.IsActivated)
                        return;

                    StateHelper.IsPauseCircularButtonRotation = true;
                    Model.IsActivationLimitReached = true;
                    break;
                case ActivationInspectorCallBack.StopScanOrClean:
                    currentProcessingPathAdapter?.Stop();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(callBack), callBack, null);
            }
        }

        /// <summary>
        /// Navigation depends on the current view. Result returns to the ScanCompleted state,
        /// ResultWithCustomScan and ResultZeroSize return to Begin, and Start opens the details.
        /// The manual and incoming-scan views ignore it, and unknown values throw.
        /// </summary>
        private void NavigateMethod(object obj)
        {
            switch (StateHelper.CurrentStateMyComputer)
            {
                case MyComputerModuleView.Result:
                    StateHelper.SetState(CompleteState.ScanCompleted);
                    break;
                case MyComputerModuleView.ResultWithCustomScan:
                case MyComputerModuleView.ResultZeroSize:
                    StateHelper.SetState(CompleteState.Begin);
                    break;
                case MyComputerModuleView.Start:
                    // Assigning a new empty model and then the captured one makes the property
                    // change twice. Anything bound to it is therefore handed the model again, even
                    // though the final value is the same instance. This and the ShowDetails state
                    // change run on the dispatcher at DataBind priority.
                    var temp = ScannerResultTreeModel;
                    DispatcherHelper.BeginInvoke(DispatcherPriority.DataBind,
                    (Action)(() =>
                    {
                        ScannerResultTreeModel = new ScannerResultTreeModel();
                        ScannerResultTreeModel = temp;
                        StateHelper.SetState(CompleteState.ShowDetails);
                    }), true);
                    break;
                case MyComputerModuleView.ManuallyResultZeroSize:
                case MyComputerModuleView.ManuallyResult:
                case MyComputerModuleView.ScanIcoming:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Called by PromoSelector with the label used for analytics. When the app is already
        /// activated, it returns before building the dialog, and finally still resets
        /// IsShowTrialAction.
        /// </summary>
        private void PromoActivationCallback(string eventLabel)
        {
            try
            {
                ProcessContent.IsShowTrialAction = true;

                if (ActivationApp.IsActivated)
                    return;

                var dlg = new UniversalActivationView(container);
                if (dlg.DataContext is not UniversalActivationViewModel viewModel)
                    return;

                viewModel.SetNewWindows(ScreensAnalytics.MyComputerOfferWindow_5020sec, eventLabel,
                    UniversalActivationStep.None, UniversalActivationType.Purchase, UniversalActivationTime.None,
                    TrashHeaderResultViewModel.SelectedSize);

                dlg.Owner = MainWindowHelper.Current.MainShellView;
                var result = dlg.ShowDialog();
            }
            catch
            {
            }
            finally
            {
                ProcessContent.IsShowTrialAction = false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool task so the caller does not wait; the icon is updated after the
        /// selector has refreshed.
        /// </summary>
        private void ReinitializePromoData()
        {
            var task = Task.Factory.StartNew(() =>
            {
                PromoSelector?.ReinitializePromoData();
                UpdateMainIcon();
            });
        }

        /// <summary>
        /// Scan and Clean go through asynchronous commands guarded by the base CanScan and
        /// CanClean. The rest are plain commands placed on the helper objects the view binds to.
        /// </summary>
        private void SetupCommands()
        {
            ScanCommand = new AsyncDelegateCommand(Scan, CanScan);
            NavigateContent.NavigateCommand = new CommandModel(NavigateMethod);
			CommandHelper.ShowDetailsCommand = new CommandModel(ShowDetailsMethod);
			CleanCommand = new AsyncCommand(Clean, CanClean);
            CommandHelper.ShareFacebookCommand = new CommandModel(ShareFacebookMethod);
            CommandHelper.ShareTwitterCommand = new CommandModel(ShareTwitterMethod);
            CommandHelper.BuyWithOfferCommand = new CommandModel(BuyWithOffer_OnClick);
            CommandHelper.CleanManuallyCommand = new CommandModel(ShowCleanManuallyMethod);
        }

        /// <summary>
        /// Switching to CleanManually while a clean runs makes Clean return before setting its
        /// result state.
        /// </summary>
        private void ShowCleanManuallyMethod(object obj)
        {
            StateHelper.SetState(CompleteState.CleanManually);
            AnalyticsTracker.Current.SendEvent(
                ScreensAnalytics.DashBoard, 
                CategoryAnalytics.ClickButton,
                ActionAnalytics.CleanManually);
        }

        private void ShareFacebookMethod(object obj)
        {
            SocialHelper.FacebookShareForLastTimeCleaned(ScreensAnalytics.DashBoard);
        }

        private void ShareTwitterMethod(object obj)
        {
            SocialHelper.TweetResultForLastTimeCleaned(ScreensAnalytics.DashBoard);
        }

        private void ShowDetailsMethod(object obj)
        {
            StateHelper.SetState(CompleteState.ShowDetails);
            AnalyticsTracker.Current.SendEvent(
                ScreensAnalytics.DashBoard, 
                CategoryAnalytics.ClickButton,
                ActionAnalytics.MoveToDetails);
        }

        /// <summary>
        /// Called from background tasks, so the icon is set through the dispatcher. The promo check
        /// is made here, but the promo branch reads PromoSelector.CurrentPromo again when the
        /// posted action runs.
        /// </summary>
        private void UpdateMainIcon()
        {
            if (PromoSelector?.CurrentPromo != null)
            {
                 DispatcherHelper.BeginInvoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    ContentHelper.MyComputerIconFile = PromoSelector.CurrentPromo.IconResourceUri;
                }), true);
            }
            else
            {
                 DispatcherHelper.BeginInvoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    ContentHelper.MyComputerIconFile = App.MyComputerIconFile;
                }), true);
            }
        }

        /// <summary>
        /// Nothing is shown without a result or without failed deletions. In debug mode with
        /// detailed output enabled, a dialog listing the failed files is shown. In every other
        /// case, including debug mode without that setting, a generic message is posted.
        /// </summary>
        private void NotifyFilesWereNotDeletedIfExist(CleanerResult cleanerResult)
        {
            if (cleanerResult == null)
            {
                return;
            }

            if (cleanerResult.FailedToDeleteFileModels.Count <= 0)
            {
                return;
            }

            if (debugModeOperation.IsDebugMode)
            {
                if (debugModeOperation.LoadIsDetailedOutputOnMyComputerClean)
                {
                    // The view is resolved and bound on the calling thread; only ShowDialog is
                    // posted to the dispatcher.
                    var failedToDeleteFilesView = container.Resolve<IFailedToDeleteFilesView>();
                    var failedToDeleteFilesViewModel = new FailedToDeleteFilesViewModel(cleanerResult);
                    failedToDeleteFilesView.DataContext = failedToDeleteFilesViewModel;
                    DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        bool? dialogResult = failedToDeleteFilesView.ShowDialog();
                    }), true);
                    return;
                }
            }

            DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                _ = MessageManager.ShowMessage(MessageTypes.FilesIsNotBeDeleted, MainWindowHelper.Current.MainShellView);
            }), true);
        }
        #endregion

        /// <summary>
        /// Returns true for any parameter other than the string TryScanAgain, compared ignoring
        /// case, and that includes null. For TryScanAgain it returns true only when the current
        /// view is ScanIcoming, so try-again on the Result view does not scan.
        /// </summary>
        private bool GetIsShouldScan(object parameter)
        {
            return !(parameter is string par 
                && par.Equals("TryScanAgain", StringComparison.OrdinalIgnoreCase))
                || StateHelper.CurrentStateMyComputer == MyComputerModuleView.ScanIcoming;
        }

        /// <summary>
        /// Releases the path adapter created in the constructor.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (currentProcessingPathAdapter != null)
            {
                currentProcessingPathAdapter.Dispose();
            }
        }

        /// <summary>
        /// Calls Dispose(true) and tells the garbage collector not to run a finalizer for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
