namespace CleanMyPC.ViewModel.MainControls
{
    using Analytics;
    using Common;
    using Common.Interfaces;
    using static Controls.ModernListView;
    using Converters;
    using DevMateKit.DMFeedback.API;
    using CleanMyPC.HelpControls;
    using Alvario.Infrastructure.Base;
    using Alvario.Infrastructure.Enums.Modules;
    using Alvario.Infrastructure.Uninstall.Enums;
    using Shell;
    using Alvario.Common;
    using Alvario.Common.DispatherUtilities;
    using Alvario.Common.GoogleAnalytics;
    using Alvario.Common.WeakEventHelper;
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.MessageManager;
    using Alvario.Infrastructure.Uninstall.Interfaces;
    using Alvario.Modules.Uninstall.AvailablePrograms;
    using Alvario.Modules.Uninstall.Explorer;
    using Alvario.Modules.Uninstall.InstalledApplication;
    using Alvario.Modules.Uninstall.InstalledProgram;
    using Alvario.Modules.Uninstall.MultipleUninstaller;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shell;
    using System.Windows.Threading;
    using Unity;
    using IUnityContainer = Unity.IUnityContainer;
    using SelectedType = Alvario.Infrastructure.Interfaces.SelectedType;
    using View.Activation;
    using View.Uninstall;
    using Windows;
    using Alvario.Common.RegistryUtilities;

    /// <summary>
    /// Logic of Uninstaller module
    /// </summary>
    internal sealed class CompleteUninstallViewModel : ViewModelBase, ICompleteUninstallViewModel, IMainViewModel
    {
        /// <summary>
        /// Callsource when app directly called from another place in PCM, for example from DiskAnalysis
        /// </summary>
        public const string ApplicationDirectUninstallerCallSource = "Uninstaller Module";

        /// <summary>
        /// CallSourse when app from context menu
        /// </summary>
        public const string ContextMenuUninstallerCallSource = "Uninstall Context Menu";

        /// <summary>
        /// Is capation about cleaning
        /// </summary>
        private readonly bool cleaning;

        /// <summary>
        /// Container from Unity
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Registry value that keeps whether the screen's tutorial is still shown
        /// </summary>
        private const string UsingTutorialRegistryPath = "UninstallTutorial";

        /// <summary>
        /// Converter for calculate leftmenu significant
        /// </summary>
        private readonly LeftMenuAppCountToStringConverter leftMenuAppCountToStringConverter;

        /// <summary>
        /// MessageManager
        /// </summary>
        private readonly IMessageManager messageManager;

        /// <summary>
        /// Func for filter
        /// </summary>
        private Func<object, string, bool> filterCriterion;

        /// <summary>
        /// Variable for Buton1 property. Property not for bind, it's need for fast set button type in logic.
        /// </summary>
        private FunctionalButtonViewModel firstButton;

        /// <summary>
        /// Count all installed apps
        /// </summary>
        private long installedAppsCount;

        /// <summary>
        /// Variable for InstalledAppsSize property
        /// </summary>
        private double installedAppsSize;

        /// <summary>
        /// Is run prepare for suggest unistaller module 
        /// </summary>
        private bool isPrepareForSuggestUninstallerModuleRun;

        /// <summary>
        ///Is show multiple uninstall view 
        /// </summary>
        private volatile bool isShowMultipleUninstallView;

        /// <summary>
        /// Is show trial action, not only show, but process open window
        /// </summary>
        private volatile bool isShowTrialAction;

        /// <summary>
        /// Variable for IsWidthTutorial property
        /// </summary>
        private bool isWithTutorial;

        /// <summary>
        /// Variable for Button2 property
        /// </summary>
        private FunctionalButtonViewModel mainFunctionalButton;

        /// <summary>
        /// Search text
        /// </summary>
        private string searchText;

        /// <summary>
        /// Variable for Button3 property
        /// </summary>
        private FunctionalButtonViewModel secondButton;

        /// <summary>
        /// Selected items
        /// </summary>
        private ObservableCollection<object> selectedItems;

        /// <summary>
        /// Limit for selected items
        /// </summary>
        private int selectedItemsLimit;

        /// <summary>
        /// Action if select items limit
        /// </summary>
        private Action selectedItemsLimitAction;

        /// <summary>
        /// Обновляет только количество отображенных приложений но не итоговый размер
        /// </summary>
        private long totalFound;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteUninstallViewModel" /> class.
        /// </summary>
        /// <param name="container">
        /// Container From Unity
        /// </param>
        public CompleteUninstallViewModel(IUnityContainer container)
        {
            this.container = container;
            this.CommonContent = new CommonContent();

            this.ProcessContent = new ProcessContent();
            this.HelpContent = new HelpContent();
            this.AnimationContent = new AnimationContent();
            this.SuggestContent = new SuggestContent(container);

            this.GridHelperForShowDetails = new GridHelperForShowDetails();
            this.Analytics = new CompleteUninstallAnalytics();

            this.CommonContent.NameItem = LocalizationResources.UninstallCaption;
            this.CommonContent.ItemDescription = LocalizationResources.UninstallDiscription;
            this.CommonContent.IconFile = "Images/CommonContent/UninstallIcon.png";
            this.ShowTrial = new CommandModel(this.ShowTrialAction);
            this.leftMenuAppCountToStringConverter = new LeftMenuAppCountToStringConverter();
            this.messageManager = container.Resolve<IMessageManager>();
            this.selectedItems = new ObservableCollection<object>();

            this.AvailablePrograms = container.Resolve<IAvailableProgramsViewModel>();

            // Hanles start scan progress
            this.AvailablePrograms.ScanProgress += this.InstalledProgramsScanProgress;
            this.AvailablePrograms.ScanCompleted += this.InstalledProgramsScanCompleted;
            this.AvailablePrograms.UninstallCompleted += this.InstalledProgramsUninstallCompleted;

            // Change z-index for suggest content for hide command panel
            this.SuggestContent.ZIndex = 10;
            // The tutorial flag is read back from the registry here and again in Initialize; the
            // setter writes the value back, so this read also stores it again.
            this.IsWithTutorial = RegistryHelper.CheckTutorialBoolValue(UsingTutorialRegistryPath);
        }

        /// <summary>
        /// Gets animation properties on UI
        /// </summary>
        public IAnimationContent AnimationContent { get; }

        /// <summary>
        /// Gets installed programs observable colection
        /// </summary>
        public IAvailableProgramsViewModel AvailablePrograms { get; }

        /// <summary>
        /// Gets cimmon content view 
        /// </summary>
        public ICommonContent CommonContent { get; }

        /// <summary>
        /// Gets complete uninstall Analytics
        /// </summary>
        public CompleteUninstallAnalytics Analytics { get; }

        /// <summary>
        /// Gets or sets filter predicate for grid data
        /// </summary>
        public Func<object, string, bool> FilterCriterion
        {
            get
            {
                return this.filterCriterion;
            }

            set
            {
                this.filterCriterion = value;
                this.RaisePropertyChanged(nameof(this.FilterCriterion));
            }
        }

        /// <summary>
        /// Gets or sets first button
        /// </summary>
        public FunctionalButtonViewModel FirstButton
        {
            get
            {
                return this.firstButton;
            }

            set
            {
                this.firstButton = value;
                this.RaisePropertyChanged(nameof(this.FirstButton));
            }
        }

        /// <summary>
        /// Gets details grid view
        /// </summary>
        public IGridHelperForShowDetails GridHelperForShowDetails { get; }

        /// <summary>
        /// Gets help content view 
        /// </summary>
        public IHelpContent HelpContent { get; }

        /// <summary>
        /// Gets or sets count installed apps
        /// </summary>
        public long InstalledAppsCount
        {
            get
            {
                return this.installedAppsCount;
            }

            set
            {
                this.installedAppsCount = value;
                this.RaisePropertyChanged(nameof(this.InstalledAppsCount));
            }
        }

        /// <summary>
        /// Gets or sets summary size installed apps
        /// </summary>
        public double InstalledAppsSize
        {
            get
            {
                return this.installedAppsSize;
            }

            set
            {
                this.installedAppsSize = value;
                this.RaisePropertyChanged(nameof(this.InstalledAppsSize));
            }
        }

        /// <summary>
        /// Gets or sets is with tutorial
        /// </summary>
        public bool IsWithTutorial
        {
            get
            {
                return this.isWithTutorial;
            }

            set
            {
                this.isWithTutorial = value;
                this.CommonContent.IsShowInfoLabel = value;
                this.RaisePropertyChanged(nameof(this.IsWithTutorial));
                // Every assignment writes the value to the registry, including the re-read in
                // Initialize.
                bool isSaved = RegistryHelper.SetDataValue(UsingTutorialRegistryPath, value);
            }
        }

        /// <summary>
        /// Gets or sets main functional button
        /// </summary>
        public FunctionalButtonViewModel MainFunctionalButton
        {
            get
            {
                return this.mainFunctionalButton;
            }

            set
            {
                this.mainFunctionalButton = value;
                this.RaisePropertyChanged(nameof(this.MainFunctionalButton));
            }
        }

        /// <summary>
        /// Gets process content view 
        /// </summary>
        public IProcessContent ProcessContent { get; }

        /// <summary>
        /// Gets or sets search text
        /// </summary>
        public string SearchText 
        {
            get 
            {
                return this.searchText;
            }

            set 
            {
                this.searchText = value;
                this.RaisePropertyChanged(nameof(this.SearchText));
            }
        }

        /// <summary>
        /// Gets or sets second button
        /// </summary>
        public FunctionalButtonViewModel SecondButton
        {
            get
            {
                return this.secondButton;
            }

            set
            {
                this.secondButton = value;
                this.RaisePropertyChanged(nameof(this.SecondButton));
            }
        }

        /// <summary>
        /// Gets count items selected for multiple uninstall
        /// </summary>
        public int SelectedForMultipleUninstallCount
        {
            get
            {
                // A null collection counts as zero selected.
                return this.SelectedItems != null ? this.SelectedItems.Count : 0;
            }
        }

        /// <summary>
        /// Gets or sets selected items main view
        /// </summary>
        public ObservableCollection<object> SelectedItems
        {
            get
            {
                return this.selectedItems;
            }

            set
            {
                this.selectedItems = value;
                this.RaisePropertyChanged(nameof(this.SelectedItems));
                // The count is derived from the collection, so it is raised together with a new
                // collection; changes inside the same collection raise nothing here.
                this.RaisePropertyChanged(nameof(this.SelectedForMultipleUninstallCount));
            }
        }
      
        /// <summary>
        /// Gets or sets selected items limit
        /// </summary>
        public int SelectedItemsLimit
        {
            get
            {
                return this.selectedItemsLimit;
            }

            set
            {
                this.selectedItemsLimit = value;
                this.RaisePropertyChanged(nameof(this.SelectedItemsLimit));
            }
        }

        /// <summary>
        /// Gets or sets action when selected items limite
        /// </summary>
        public Action SelectedItemsLimitAction
        {
            get
            {
                return this.selectedItemsLimitAction;
            }

            set
            {
                this.selectedItemsLimitAction = value;
                this.RaisePropertyChanged(nameof(this.SelectedItemsLimitAction));
            }
        }

        /// <summary>
        /// Gets or sets show trial command
        /// </summary>
        public ICommand ShowTrial { get; set; }

        /// <summary>
        /// Gets or sets show uninstaller from context
        /// </summary>
        public Func<object> ShowUnistallerFromContextMenu { get; internal set; }

        /// <summary>
        /// Gets or sets uninstall manager state; the manager starts waiting
        /// </summary>
        public UninstallManagerState State { get; set; } = UninstallManagerState.Wait;

        /// <summary>
        /// Gets suggest content view
        /// </summary>
        public ISuggestContent SuggestContent { get; }

        /// <summary>
        /// Gets or sets total found
        /// </summary>
        public long TotalFound
        {
            get
            {
                return this.totalFound;
            }

            set
            {
                this.totalFound = value;
                this.RaisePropertyChanged(nameof(this.TotalFound));
            }
        }

        /// <summary>
        /// Обновляет и количество отображенных приложений и итоговый размер
        /// </summary>
        public long TotalSize { get; set; }

        /// <summary>
        /// Gets or sets view for display
        /// </summary>
        public ObservableCollection<InstalledProgramViewModel> View { get; set; }

        /// <summary>
        /// Gets or sets main view
        /// </summary>
        public IMainView ViewCore { get; set; }

        /// <summary>
        /// Hide suggession module component
        /// </summary>
        public void HideSuggest()
        {
            // DataBind priority queues the hiding after pending work; the My Computer suggestion
            // is then told to change view if that view model resolves.
            DispatcherHelper.BeginInvoke(DispatcherPriority.DataBind, () =>
            {
                this.SuggestContent.RunHideSuggestAnimation = true;

                var myComputerViewControl = this.container.Resolve<IMyComputerViewModel>();
                if (myComputerViewControl == null)
                {
                    return;
                }

                myComputerViewControl.SuggestContent?.SuggestChangeView();
            }, true);
        }

        /// <summary>
        /// Initialize instance of CompleteUninstallViewModel
        /// </summary>
        public void Initialize()
        {
            // Initialize runs once; SelectedMenuItem calls it every time the module is chosen.
            if (this.ProcessContent.IsInitialize)
            {
                return;
            }

            this.ProcessContent.IsInitialize = true;
            this.FirstButton = new FunctionalButtonViewModel();
            this.FirstButton.SetDefaultStop();
            this.FirstButton.StopAction = this.StopAction;
            this.FirstButton.RefreshAction = this.RefreshAction;

            this.SecondButton = new FunctionalButtonViewModel();
            this.SecondButton.SetDefaultClean();
            this.SecondButton.ButtonContent = LocalizationResources.UninstallSelectedText;
            this.SecondButton.CleanAction = this.UninstallSelectedActions;

            this.MainFunctionalButton = new FunctionalButtonViewModel();
            this.MainFunctionalButton.CleanAction = this.StartUsingAction;
            this.HelpContent.HelpView = new UninstallHelp();

            // The registry value picks the first view: the tutorial waits for the start button,
            // the main view scans at once.
            this.IsWithTutorial = RegistryHelper.CheckTutorialBoolValue(UsingTutorialRegistryPath);
            if (this.IsWithTutorial)
            {
                this.RunFromTutorialView();
            }
            else
            {
                this.RunFromMainView();
            }

            // At most ten programs can be selected; going past that shows the limit message.
            this.SelectedItemsLimit = 10;
            this.SelectedItemsLimitAction = this.SelectedItemsLimitActionShowMessage;
            this.FilterCriterion = this.FilterCriterionFunc;
            // The left panel text is rebuilt on language change so the count wording follows the
            // new language.
            LanguageManager.Current.ChangeLanguageEvent += this.CurrentChangeLanguageEvent;
        }

      
        /// <summary>
        /// Run NTCE when the PC boot (Program Explorer)
        /// </summary>
        public void PrepareForSuggestUninstallerModule()
        {
            try
            {
                if (this.isPrepareForSuggestUninstallerModuleRun)
                {
                    return;
                }

                this.isPrepareForSuggestUninstallerModuleRun = true;
                // The flag stops a second light scan while one is running; it is reset in the
                // continuation, so a faulted task leaves it reset too, but reading Result on a
                // faulted task throws inside the continuation, where the catch below does not
                // reach.
                new LightProgramsExplorer().GetAllInstalledPrograms(this.container).ContinueWith(installedPrograms =>
                {
                    this.isPrepareForSuggestUninstallerModuleRun = false;
                    // These setters run on the continuation's thread, not necessarily the UI
                    // thread.
                    this.InstalledAppsCount = installedPrograms.Result.InstalledProgramModels.Count;
                    this.InstalledAppsSize = installedPrograms.Result.Size;
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Common event for change menu element on list
        /// </summary>
        /// <param name="selectedType"> Type of selected item
        /// </param>
        public void SelectedMenuItem(SelectedType selectedType)
        {
            this.Analytics.SelectedMenuItem(selectedType, this.SuggestContent.RunShowSuggestAnimation);
            this.HideSuggest();
            this.Initialize();
        }

        /// <summary>
        /// Show details control on window load
        /// </summary>
        /// <param name="sender"> sender
        /// </param>
        /// <param name="e"> e
        /// </param>
        public void ShowDetailsGridOnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Suggest for use NTCE
        /// </summary>
        public void ShowSuggest()
        {
            // The suggestion needs at least 20 installed apps and at least 30 days since it was
            // last shown; for example, one last shown on the 1st is next eligible on the 31st of a
            // 30-day span.
            var lastShowDateTime = UserSettings.Current.LastUninstallerSuggestionDate;
            var currentDateTime = DateTime.Now;

            // InstalledAppsCount is filled by PrepareForSuggestUninstallerModule, so before that
            // scan finishes it is zero and nothing is suggested.
            if (this.InstalledAppsCount < 20)
            {
                return;
            }

            if ((currentDateTime - lastShowDateTime).TotalDays < 30)
            {
                return;
            }

            this.SuggestContent.RunShowSuggestAnimation = true;

            // The date is saved only when the suggestion is actually shown, so a skipped check
            // never postpones the next one.
            UserSettings.Current.LastUninstallerSuggestionDate = currentDateTime;
            UserSettings.Current.Save(true);
        }

        /// <summary>
        /// Occurs when the <see cref="E:MouseRightBtnUp" /> event is invoked.
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="e">
        /// MouseButtonUp event e
        /// </param>
        public void View_OnMouseRightUpInvoked(object sender, ItemMouseUpEventArgs e)
        {
            // With nothing selected, a hidden empty menu replaces any menu left on the item from
            // an earlier click.
            if (this.SelectedForMultipleUninstallCount <= 0)
            {
                var contextMenu1 = new ContextMenu { Visibility = Visibility.Collapsed };
                e.Item.ContextMenu = contextMenu1;

                return;
            }

            var item = e.Item.DataItem as InstalledProgramViewModel;

            if (item == null)
            {
                return;
            }

            var contextMenu = new ContextMenu();

            var uninstallCleanMenuItem = new MenuItem();
            // The menu text follows the item's state, uninstall or clean leftovers, but the click
            // acts on the whole selection.
            uninstallCleanMenuItem.Header = new InstalledProgramStateToUninstallOrCleanLeftoversTextConverter().Convert(item.State, null, null, null);

            uninstallCleanMenuItem.Click += (clickSender, clickEventArgs) => { this.UninstallSelectedActions(clickSender); };
            contextMenu.Items.Add(uninstallCleanMenuItem);

            e.Item.ContextMenu = contextMenu;
            e.Item.ContextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Change language event
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="e">
        /// Event args
        /// </param>
        private void CurrentChangeLanguageEvent(object sender, EventArgs e)
        {
            this.SetInfoInLeftPanel(this.AvailablePrograms.TotalFoundTemp);
        }

        /// <summary>
        /// Execute search
        /// </summary>
        /// <param name="obj"> 
        /// Item from view
        /// </param>
        /// <param name="prefix"> 
        /// Value for search
        /// </param>
        /// <returns>
        /// Is Match to predicate
        /// </returns>
        private bool FilterCriterionFunc(object obj, string prefix)
        {
            // Matching is a case-insensitive substring test on the name with the search text
            // trimmed; items with a null or empty name never match, and a null prefix throws.
            if (obj is InstalledProgramViewModel currentProgram && !string.IsNullOrEmpty(currentProgram.Name))
            {
                return currentProgram.Name.ToLower().Contains(prefix.Trim().ToLower());
            }

            return false;
        }

        /// <summary>
        /// Installed Program Scan Completed event handler
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="e"> 
        /// Scan CompletedEventArgs
        /// </param>
        private void InstalledProgramsScanCompleted(object sender, ScanCompletedEventArgs e)
        {
            // Partial scans only update the shown count and send analytics; the UI is reset only
            // when all items are shown.
            if (!e.ShowAllItems)
            {
                this.TotalFound = e.Count;

                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Uninstaller, CategoryAnalytics.Scan, ActionAnalytics.TurnOn, "Valid application", this.TotalFound);
                return;
            }

            DispatcherHelper.BeginInvoke(
                DispatcherPriority.Send,
                () =>
                {
                    ((IProgressContent)this.CommonContent).IsInProgress = false;
                    ((IProgressContent)this.CommonContent).IsIndeterminate = false;
                    this.CommonContent.ProgressState = TaskbarItemProgressState.None;

                    if (this.State == UninstallManagerState.Cleaning)
                    {
                        ((IProgressContent)this.CommonContent).IsIndeterminate = false;
                    }

                    // Only in the Wait state does the finished scan show the buttons and run a
                    // pending context-menu uninstall.
                    if (this.State == UninstallManagerState.Wait)
                    {
                        ((IProgressContent)this.CommonContent).ProgressValue = 100;
                        this.FirstButton?.SetDefaultRefresh();
                        this.ShowUnistallerFromContext();
                        this.SecondButton.Visible();
                    }
                },
                true);
        }

        /// <summary>
        /// Installed Program Scan Progress event handler
        /// </summary>
        /// <param name="sender"> 
        /// Event sender
        /// </param>
        /// <param name="e"> 
        /// Progress event args
        /// </param>
        private void InstalledProgramsScanProgress(object sender, ProgressEventArgs e)
        {
            DispatcherHelper.BeginInvoke(
                DispatcherPriority.Send,
                () =>
                {
                    this.SetInfoInLeftPanel(this.AvailablePrograms.TotalFoundTemp);

                    // Until the background scan is done the progress bar stays indeterminate; only
                    // the app count in the left panel is updated.
                    if (!this.AvailablePrograms.IsBackgraundScanCompleted)
                    {
                        return;
                    }

                    ((IProgressContent)this.CommonContent).IsIndeterminate = false;
                    this.CommonContent.ProgressState = TaskbarItemProgressState.Normal;
                    ((IProgressContent)this.CommonContent).ProgressValue = e.ProgressArea;
                },
                true);
        }

        /// <summary>
        /// Installed Programs Uninstall Completed event handler
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="e"> 
        /// Scan CompletedEventArgs
        /// </param>
        private void InstalledProgramsUninstallCompleted(object sender, ScanCompletedEventArgs e)
        {
            this.SetInfoInLeftPanel(this.AvailablePrograms.TotalFoundTemp);
        }

        /// <summary>
        /// Determines whether this instance [can show trial action] the specified application.
        /// </summary>
        /// <param name="multipleUninstallerViewModel">
        /// The specified application.
        /// </param>
        /// <param name="isCloseWindowAction">
        /// Is closed window action
        /// </param>
        /// <returns>
        /// Result trial window/
        /// </returns>
        private bool NeedToShowTrialWindow(MultipleUninstallerViewModel multipleUninstallerViewModel, bool isCloseWindowAction)
        {
            var selectedItems = multipleUninstallerViewModel.SelectedForMultipleUninstall;

            // Если выбрано только одно приложение и это PCM то демо не нужна
            if (selectedItems.Count == 1 && selectedItems.First().Name.Contains("PC Mechanic") || ActivationApp.IsActivated)
            {
                return false;
            }

            // Если выбранные приложения только из магазина
            if (selectedItems.All(application => application.IsWinStore))
            {
                return true;
            }

            // The counter is refreshed with zero before the check, so this call itself does not
            // count as a use; UpdateTrialData adds one per non-store uninstall.
            UnlockWindowsHelper.Current.CompleteUninstallUpdateValue(0);

            // The close-window path never asks for the trial window, even when the counter no
            // longer allows cleaning.
            return !UnlockWindowsHelper.Current.CanCleanCompleteUninstall() && !isCloseWindowAction;
        }

        /// <summary>
        /// On Installed Applications Changed
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="eventArgs"> 
        /// Installed Application Changed EventArgs 
        /// </param>
        private void OnInstalledApplicationChanged(object sender, InstalledApplicationChangedEventArgs eventArgs)
        {
            List<IInstalledProgramModel> deleteInstalledProgramModels = new List<IInstalledProgramModel>();

            foreach (var applicationChanges in eventArgs.ApplicationsChangesDictionary)
            {
                var installedProgramModel = applicationChanges.Key.InstalledProgramModel;

                switch (applicationChanges.Value)
                {
                    case InstalledApplicationEventType.Added:
                        {
                            var existingVM =
                                this.AvailablePrograms.View.FirstOrDefault(
                                    item => item.InstalledProgramModel == installedProgramModel);

                            // Only labels of programs already in the list are updated; added
                            // programs are not inserted here.
                            if (existingVM != null && existingVM.Labels != applicationChanges.Key.Labels)
                            {
                               
                                    existingVM.Labels = applicationChanges.Key.Labels;
                                
                            }
                        }

                        break;
                    case InstalledApplicationEventType.Deleted:
                        deleteInstalledProgramModels.Add(installedProgramModel);

                        break;
                }
            }

            // Если удаление пакет групповым удалением sturtet с наиболе новых программ
            this.AvailablePrograms.RemoveUninstallObjectRange(0, deleteInstalledProgramModels);
        }

        /// <summary>
        /// Starts process scan
        /// </summary>
        private void Refresh()
        {
            // The cleaning field is never assigned here, so it stays false and Refresh always
            // starts a scan.
            if (!this.cleaning)
            {
                this.StartScan();
            }
        }

        /// <summary>
        /// Refresh action for button
        /// </summary>
        /// <param name="o"> object o
        /// </param>
        private void RefreshAction(object o)
        {
            this.FirstButton.SetDefaultStop();
            this.Refresh();
        }

        /// <summary>
        /// Run module from main appllication view
        /// </summary>
        private void RunFromMainView()
        {
            this.SetStartMainView();
            this.Refresh();
        }

        /// <summary>
        /// Run module from tutorial view
        /// </summary>
        private void RunFromTutorialView()
        {
            this.SetTutorialView();
        }

        /// <summary>
        /// Action for show message about Maximum count of selected items
        /// </summary>
        private void SelectedItemsLimitActionShowMessage()
        {
            var result = MessageManager.ShowMessage(MessageTypes.Limit2SelectedApps, Application.Current.MainWindow);
        }

        /// <summary>
        /// Display count found apps to the left panel
        /// </summary>
        /// <param name="value"> 
        /// count
        /// </param>
        private void SetInfoInLeftPanel(long value)
        {
            // Invariant culture is passed, but the converter's text depends on the current
            // language, which is why the language event calls this.
            var appsCountText = this.leftMenuAppCountToStringConverter.Convert(value, null, null, System.Globalization.CultureInfo.InvariantCulture);

            if (appsCountText != null)
            {
                this.CommonContent.InfoTextItem = appsCountText.ToString();
            }
        }

        /// <summary>
        /// Run main view
        /// </summary>
        private void SetMainView()
        {
            this.AnimationContent.RunMainViewAnimation = true;
            this.CommonContent.ModuleViewNavigate = ModuleView.MainView;
        }

        /// <summary>
        /// Set start main view set animation
        /// </summary>
        private void SetStartMainView()
        {
            this.AnimationContent.RunStartMainViewAnimation = true;
            this.CommonContent.ModuleViewNavigate = ModuleView.MainView;
        }

        /// <summary>
        /// Set tutorial view with animation
        /// </summary>
        private void SetTutorialView()
        {
            this.MainFunctionalButton.SetDefaultClean(LocalizationResources.UninstallStart);
            this.AnimationContent.RunTutorialViewAnimation = true;
            this.CommonContent.ModuleViewNavigate = ModuleView.Tutorial;
        }

        /// <summary>
        /// Show multiple uninstall windows action.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        /// <param name="eventLabel"> Event Label
        /// </param>
        private void ShowMultipleUninstallWindows(object obj, string eventLabel = ApplicationDirectUninstallerCallSource)
        {
            // Only one batch window may be open, and only while the manager waits; ShowDialog
            // blocks, so the flag is cleared after the window and any bug report window are
            // closed.
            if (this.State != UninstallManagerState.Wait || this.isShowMultipleUninstallView)
            {
                return;
            }

            var multipleUninstallView = new MultipleUninstallView();
            var multipleUninstallViewModel = new MultipleUninstallerViewModel(this.container, this.AvailablePrograms.Temp, multipleUninstallView) { UninstallingEventLabel = eventLabel, ShowTrialWindow = this.ShowTrialWindow, UpdateTrialData = this.UpdateTrialData, IsNeedToShowTrialWindow = this.NeedToShowTrialWindow };

            multipleUninstallView.Owner = MainWindowHelper.Current.MainShellView;
            multipleUninstallView.DataContext = multipleUninstallViewModel;

            // A weak listener lets the dialog's view model report changes without holding this
            // view model alive; detaching removes the handler from that view model.
            var installedApplicationChangedEventsHandler = new WeakEventListener<CompleteUninstallViewModel, object, InstalledApplicationChangedEventArgs>(this)
            {
                OnEventAction = (instance, source, eventArgs) => instance.OnInstalledApplicationChanged(source, eventArgs),
                OnDetachAction = (instance, weakEventListener) => multipleUninstallViewModel.OnApplicationChanged -= weakEventListener.OnEvent
            };

            multipleUninstallViewModel.OnApplicationChanged += installedApplicationChangedEventsHandler.OnEvent;

            this.isShowMultipleUninstallView = true;
            var result = multipleUninstallView.ShowDialog();

            // An error during batch uninstall opens a bug report window owned by the main shell
            // after the batch window closes.
            if (multipleUninstallViewModel.IsError)
            {
                var reportResult = new ReportWindow(FeedbackTypes.Bug) { Owner = MainWindowHelper.Current.MainShellView }.ShowDialog();
            }

            this.isShowMultipleUninstallView = false;
        }

        /// <summary>
        /// Show trial action, event from Trial program files event
        /// </summary>
        /// <param name="obj">Parameters</param>
        /// <exception cref="ArgumentNullException">Parameters is null</exception>
        private void ShowTrialAction(object obj)
        {
            // The trial flow is ignored while a trial window or a batch window is open.
            if (this.isShowTrialAction || this.isShowMultipleUninstallView)
            {
                return;
            }

            // The parameter must be an enumerable with at least two items: the path or marker
            // string first and the event label second; fewer items throw.
            var parameters = ((System.Collections.IEnumerable)obj).Cast<object>().ToArray();
            var eventLabel = parameters[1] as string ?? ApplicationDirectUninstallerCallSource;

            var fromContextOrFromOuterPath = parameters[0] as string;
            if (string.IsNullOrWhiteSpace(fromContextOrFromOuterPath))
            {
                return;
            }

            if (!this.IsWithTutorial)
            {
                this.AvailablePrograms.Refresh();
            }

            // The "From Context Menu" marker skips the path lookup; any other non-blank string is
            // treated as a program path.
            if (!fromContextOrFromOuterPath.Equals("From Context Menu", StringComparison.OrdinalIgnoreCase))
            {
                var installedProgramModel = this.container.Resolve<ICommonInstalledProgramsExplorer>().GetInstalledProgramModelFromPath(fromContextOrFromOuterPath);

                if (installedProgramModel != null)
                {
                    // The uninstall is deferred: the stored callback runs once the next full scan
                    // completes in the Wait state, so the program's view model exists in the list.
                    this.ShowUnistallerFromContextMenu = () =>
                    {
                        var installedProgramViewModel = this.AvailablePrograms.SelectedInstalledProgram(installedProgramModel);
                        this.SelectedItems = new ObservableCollection<object>() { installedProgramViewModel };

                        DispatcherHelper.BeginInvoke(DispatcherPriority.Send, () => this.ShowMultipleUninstallWindows(installedProgramViewModel, eventLabel), true);

                        return null;
                    };

                    return;
                }

                // A path that maps to no installed program shows an error message instead of
                // opening the batch window.
                DispatcherHelper.BeginInvoke(DispatcherPriority.Send, () =>
                    {
                        var result = this.messageManager.ShowMessage(MessageTypes.ContextUninstallError, MainWindowHelper.Current.MainShellView);
                    },
                    true);
            }
        }

        /// <summary>
        /// Specific show trial window
        /// </summary>
        /// <param name="multipleUninstallerViewModel"> 
        /// Multiple uninst1all viewModel
        /// </param>
        private void ShowTrialWindow(MultipleUninstallerViewModel multipleUninstallerViewModel)
        {
            if (multipleUninstallerViewModel == null)
            {
                return;
            }

            // Invoke blocks the caller until the activation dialog closes; the flag inside stops a
            // second window, and finally always clears it, even when the view model is missing or
            // the dialog throws.
            DispatcherHelper.Invoke(DispatcherPriority.Normal, () =>
            {
                if (this.isShowTrialAction)
                {
                    return;
                }

                try
                {
                    this.isShowTrialAction = true;

                    var activationView = new UniversalActivationView(this.container);

                    var tmp = activationView.DataContext as UniversalActivationViewModel;

                    if (tmp == null)
                    {
                        return;
                    }

                    // Store-only selections open the store trial variant; any non-store app opens
                    // the uninstall trial.
                    if (multipleUninstallerViewModel.SelectedForMultipleUninstall.All(application => application.IsWinStore))
                    {
                        tmp.SetNewWindows(ScreensAnalytics.MultipleUninstaller, multipleUninstallerViewModel.UninstallingEventLabel, UniversalActivationStep.RunUnlimitedTrial, UniversalActivationType.StoreAppTrial);
                    }
                    else
                    {
                        tmp.SetNewWindows(ScreensAnalytics.MultipleUninstaller, multipleUninstallerViewModel.UninstallingEventLabel, UniversalActivationStep.RunUnlimitedTrial, UniversalActivationType.UninstallActionTrial);
                    }

                    activationView.Owner = MainWindowHelper.Current.MainShellView;
                    var activationViewResult = activationView.ShowDialog();
                }
                catch
                {
                }
                finally
                {
                    this.isShowTrialAction = false;
                }
            }, true);
        }

        /// <summary>
        /// Show uninstaller from context menu
        /// </summary>
        private void ShowUnistallerFromContext()
        {
            if (this.ShowUnistallerFromContextMenu == null)
            {
                return;
            }

            try
            {
                var result = this.ShowUnistallerFromContextMenu.Invoke();
            }
            catch
            {
                // ignored
            }
            finally
            {
                // The callback is cleared in finally so a context-menu request opens the batch
                // window at most once, even if it throws.
                this.ShowUnistallerFromContextMenu = null;
            }
        }

        /// <summary>
        /// Start scan action
        /// </summary>
        private void StartScan()
        {
            this.FirstButton.SetDefaultStop();
            this.SecondButton.Hidden();

            ((IProgressContent)this.CommonContent).IsInProgress = true;
            // The shown count is reset before the scan so the completion handler sets a fresh
            // value.
            this.TotalFound = 0;
            ((IProgressContent)this.CommonContent).IsIndeterminate = true;
            this.AvailablePrograms.Refresh();

            this.CommonContent.ProgressState = TaskbarItemProgressState.Indeterminate;
        }

        /// <summary>
        /// Start using app action
        /// </summary>
        /// <param name="o">
        /// object o
        /// </param>
        private void StartUsingAction(object o)
        {
            // Leaving the tutorial clears the flag in the registry, so later starts open the main
            // view.
            this.IsWithTutorial = false;

            this.SetMainView();

            this.Refresh();
        }

        /// <summary>
        /// Stop action for button
        /// </summary>
        /// <param name="o"> object o
        /// </param>
        private void StopAction(object o)
        {
            // Stopping keeps the partial list usable: refresh becomes available and the uninstall
            // button is shown.
            this.FirstButton.SetDefaultRefresh();
            this.SecondButton.Visible();
            this.StopScan();
        }

        /// <summary>
        /// Stop scan action
        /// </summary>
        private void StopScan()
        {
            ((IProgressContent)this.CommonContent).IsInProgress = false;
            ((IProgressContent)this.CommonContent).IsIndeterminate = false;
            this.CommonContent.ProgressState = TaskbarItemProgressState.None;
            this.AvailablePrograms.Stop();
        }

        /// <summary>
        /// Uninstall all selected programs
        /// </summary>
        /// <param name="obj">
        /// Parameters for show window
        /// </param>
        private void UninstallSelectedActions(object obj)
        {
            this.ShowMultipleUninstallWindows(obj, ApplicationDirectUninstallerCallSource);
        }

        /// <summary>
        /// Update trial data
        /// </summary>
        /// <param name="multipleUninstallerViewModel">
        /// Multiple uninstaller viewModel
        /// </param>
        private void UpdateTrialData(MultipleUninstallerViewModel multipleUninstallerViewModel)
        {
            var selectedItems = multipleUninstallerViewModel.SelectedForMultipleUninstall;

            // Store-only uninstalls do not add to the counter that NeedToShowTrialWindow checks.
            if (selectedItems.All(application => application.IsWinStore))
            {
                return;
            }

            UnlockWindowsHelper.Current.CompleteUninstallUpdateValue(1);
        }
    }
}
