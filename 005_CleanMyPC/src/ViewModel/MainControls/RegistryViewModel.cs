/*
 * Runs the registry screen: scanning, cleaning, stopping and refreshing through one scanner object
 * and the shared tree in HelpfulClass.RegistryCleaner, switching buttons and views as events
 * arrive. Initialize wires the buttons and subscribes to scanner, size and language events once.
 * StartScan empties the shared tree and starts a scan, and the scanner's completion event hands
 * ScanComplete to the UI dispatcher. CleanAction either cleans at once or first shows an
 * activation dialog. Each entry deleted during cleaning goes through DeleterErrorDeleted, which
 * counts it against a trial limit, may pause the cleaner, and removes it from the tree. Finishing
 * or stopping ends in SetState, which posts the completed-view text and animation.
 */
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using CleanMyPC.Controls.ManualRemoval;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.Interfaces;
using CleanMyPC.View.Activation;
using CleanMyPC.ViewModel.Shell;
using Common;
using Action = System.Action;
using RegistryCleaner;
using Alvario;
using Alvario.Common.DispatherUtilities;
using DispatherUtilities = Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Enums.Modules;
using Alvario.Infrastructure.Helper;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MainModules.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;
using System.Windows.Threading;
using Unity;

namespace CleanMyPC.ViewModel.MainControls
{
	public class RegistryViewModel : ViewModelBase, IRegistryViewModel, IMainViewModel
	{
		private readonly IUnityContainer container;

		private string buttonText;

		private string cleanCompletedDescriptionLight;

		private string cleanCompletedDescriptionSemiBold;

		private string cleanCompletedTitle;

		/// <summary>
		/// Replaced with a new instance by StartScan and by NormalStartClean. Handlers null-check
		/// it because cleaner events can arrive before either has run.
		/// </summary>
		private Common.RegistryCleanedCountHelper cleanedCountHelper;

		private MyComputerModuleView currentStateMyComputer;

		private readonly CleanMyPC.Converters.BigLetterNameConverter bigLetterNameConverter = new CleanMyPC.Converters.BigLetterNameConverter();

		/// <summary>
		/// The single scanner behind this screen. Initialize subscribes to its scan-completed,
		/// cleaning-completed and entry-deleted events.
		/// </summary>
		private readonly RegistryScannerMasterClass cleaner = new RegistryScannerMasterClass();

		/// <summary>
		/// Reset when a scan or a clean starts. Analytics events report the whole seconds elapsed
		/// since this moment.
		/// </summary>
		private DateTime timeStartScan = DateTime.Now;

		private FunctionalButtonViewModel firstButton;

		private readonly CleanMyPC.Converters.FixedErrorsCountToStringConverter fixedErrorsCountToStringConverter = new CleanMyPC.Converters.FixedErrorsCountToStringConverter();

		private bool isCleaning;

		/// <summary>
		/// Tells StopAction whether the first button's stop means a scan or a clean. StartScan sets
		/// it to true after BeginScaningAll. It is set to false after BeginCleaning, by StopScan,
		/// and by MoveToInitialState.
		/// </summary>
		private bool isScanning;

		/// <summary>
		/// True only while an activation dialog is being built and shown, and reset in a finally
		/// block. It is volatile because the thread-pool work in DeleterErrorDeleted runs alongside
		/// the dispatcher code that sets it.
		/// </summary>
		private volatile bool isShowTrialAction;

		private bool isWithTutorial;

		private readonly CleanMyPC.Converters.LeftMenuRegistrySizeToStringConverter leftMenuRegistrySizeToStringConverter = new CleanMyPC.Converters.LeftMenuRegistrySizeToStringConverter();

		private FunctionalButtonViewModel mainFunctionalButton;

		private bool runTutorialViewFromCompletedViewAnimation;

		private FunctionalButtonViewModel secondButton;

		/// <summary>
		/// SelectedSize captured when a clean is accepted. The limit dialog shows this value minus
		/// RegistryLastTimeCleaned: for example, 120 selected and 50 already cleaned shows 70.
		/// </summary>
		private double selectedSizeForLimit;

		private ICommand startNewScanCommand;

		private ICommand cleanManuallyCommand;

		public RegistryManagerState State { get; protected set; }

		public IMainView ViewCore { get; set; }

		public ICommonContent CommonContent { get; }

		public INavigateContent NavigateContent { get; }

		public IHelpContent HelpContent { get; }

		public IProcessContent ProcessContent { get; }

		public IAnimationContent AnimationContent { get; }

		public RegistryManualRemovalControl ManualRemovalControl { get; }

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

		public MyComputerModuleView CurrentStateMyComputer
		{
			get
			{
				return currentStateMyComputer;
			}
			set
			{
				currentStateMyComputer = value;
				RaisePropertyChanged("CurrentStateMyComputer");
			}
		}

		public string ButtonText
		{
			get
			{
				// While ProcessContent.IsInProgress is true, the stored key is ignored and the
				// cleaning label is shown instead. The key is localized on every read, so a change
				// notification alone refreshes the text for a new language.
				string localizedName = ProcessContent.IsInProgress ? App.GetLocalizedName("#Disks_View_Cleaning", App.CurrentApp.Locale) : App.GetLocalizedName(buttonText, App.CurrentApp.Locale);
				return GetBigLetterNameConverter(localizedName);
			}
			set
			{
				buttonText = value;
				RaisePropertyChanged("ButtonText");
			}
		}

		public FunctionalButtonViewModel FirstButton
		{
			get
			{
				return firstButton;
			}
			set
			{
				firstButton = value;
				RaisePropertyChanged("FirstButton");
			}
		}

		public FunctionalButtonViewModel SecondButton
		{
			get
			{
				return secondButton;
			}
			set
			{
				secondButton = value;
				RaisePropertyChanged("SecondButton");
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

		public string CleanCompletedTitle
		{
			get
			{
				// The stored value is a resource key localized on each read, so raising a change
				// notification after a language switch is enough to update the text.
				return App.GetLocalizedName(cleanCompletedTitle, App.CurrentApp.Locale);
			}
			set
			{
				cleanCompletedTitle = value;
				RaisePropertyChanged("CleanCompletedTitle");
			}
		}

		public string CleanCompletedDescriptionLight
		{
			get
			{
				// Returned exactly as stored, unlike CleanCompletedDescriptionSemiBold. Its text
				// must therefore be rebuilt by CurrentChangeLanguageEvent when the language
				// changes.
				return cleanCompletedDescriptionLight;
			}
			set
			{
				cleanCompletedDescriptionLight = value;
				RaisePropertyChanged("CleanCompletedDescriptionLight");
			}
		}

		public string CleanCompletedDescriptionSemiBold
		{
			get
			{
				// Its stored value is already converter output, and it is passed through
				// GetLocalizedName again on each read.
				return App.GetLocalizedName(cleanCompletedDescriptionSemiBold, App.CurrentApp.Locale);
			}
			set
			{
				cleanCompletedDescriptionSemiBold = value;
				RaisePropertyChanged("CleanCompletedDescriptionSemiBold");
			}
		}

		public IGridHelperForShowDetails GridHelperForShowDetails { get; }

		public bool IsCleaning
		{
			get
			{
				return !isCleaning;
			}
			set
			{
				isCleaning = value;
				RaisePropertyChanged("IsCleaning");
			}
		}

		public ICommand StartNewScanCommand
		{
			get
			{
				return startNewScanCommand;
			}
			set
			{
				startNewScanCommand = value;
				RaisePropertyChanged("StartNewScanCommand");
			}
		}

		public RegistryAnalytics Analytics { get; }

		/// <summary>
		/// Only creates the content holders and sets the menu item's resource keys. The
		/// back-navigation command is bound here. Commands, buttons and event subscriptions wait
		/// for Initialize.
		/// </summary>
		public RegistryViewModel(IUnityContainer container)
		{
			this.container = container;
			NavigateContent = new NavigateContent();
			((NavigateContent)NavigateContent).NavigateCommand = new CommandModel(NavigateMethod);
			CommonContent = new CommonContent();
			ProcessContent = new ProcessContent();
			HelpContent = new HelpContent();
			AnimationContent = new AnimationContent();
			ManualRemovalControl = new RegistryManualRemovalControl(container);
			// The manual-removal control gets its commands before anything can show it.
			ManualRemovalControl.SetupCommands();
			GridHelperForShowDetails = new GridHelperForShowDetails();
			Analytics = new RegistryAnalytics();
			CommonContent.NameItem = "RegistryNameItem";
			CommonContent.ItemDescription = "RegistryItemDescription";
			CommonContent.IconFile = "RegistryIconFile";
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
				// Persists the flag through RegistryHelper. Initialize reads it back into the
				// field directly, so startup neither writes it again nor raises a change.
				RegistryHelper.SetDataValue("IsWithTutorial", value);
			}
		}

		public bool RunTutorialViewFromCompletedViewAnimation
		{
			get
			{
				return runTutorialViewFromCompletedViewAnimation;
			}
			set
			{
				runTutorialViewFromCompletedViewAnimation = value;
				RaisePropertyChanged("RunTutorialViewFromCompletedViewAnimation");
			}
		}

		/// <summary>
		/// Guarded by ProcessContent.IsInitialize because SelectedMenuItem calls this on every menu
		/// selection. Without the guard, each visit would add another subscription to the same
		/// events and run their handlers once per subscription.
		/// </summary>
		public void Initialize()
		{
			if (ProcessContent.IsInitialize)
			{
				return;
			}
			ProcessContent.IsInitialize = true;
			StartNewScanCommand = new CommandModel(StartNewScanMethod);
			CleanManuallyCommand = new CommandModel(ShowCleanManuallyMethod);
			MainFunctionalButton = new FunctionalButtonViewModel();
			// The main button exists only for the tutorial view, where it starts the first scan.
			// FirstButton cleans or stops, and SecondButton refreshes.
			MainFunctionalButton.CleanAction = ScanRegistryAction;
			FirstButton = new FunctionalButtonViewModel();
			FirstButton.SetDefaultClean(null);
			FirstButton.CleanAction = CleanAction;
			FirstButton.StopAction = StopAction;
			SecondButton = new FunctionalButtonViewModel();
			SecondButton.FunctionalButton = FunctionalButtonEnum.Refresh;
			SecondButton.ButtonContent = "#Disks_View_ButtonRefresh";
			SecondButton.RefreshAction = RefreshAction;
			cleaner.ScaningCompited += CleanerScaningCompited;
			cleaner.Deleter.ErrorDeleted += DeleterErrorDeleted;
			cleaner.CleaningComplited += CleanerCleaningComplete;
			HelpfulClass.RegistryCleaner.SelectedSizeChanged += RegistryCleanerSelectedSizeChanged;
			HelpfulClass.RegistryCleaner.SizeChanged += RegistryCleanerSizeChanged;
			LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;
			HelpContent.HelpView = new RegistryHelp();
			// Assigned to the field rather than the property, so the value just read is not
			// written back and no change is raised.
			isWithTutorial = RegistryHelper.CheckTutorialBoolValue("IsWithTutorial");
			// With the tutorial on, nothing scans until the main button runs ScanRegistryAction.
			// Otherwise a scan starts immediately.
			if (IsWithTutorial)
			{
				RunFromTutorialView();
			}
			else
			{
				RunFromMainView();
			}
		}

		public void SelectedMenuItem(SelectedType selectedType)
		{
			Analytics.SelectedMenuItem(selectedType);
			Initialize();
		}

		/// <summary>
		/// Builds a Check/Uncheck context menu for the clicked tree item. It returns early when a
		/// tree view has no selection. If the sender is not a tree view, treeView stays null, the
		/// menu stays empty, and nothing is attached.
		/// </summary>
		public void TlvRegistryErrorsMouseRightUpItemInvoked(object sender, CleanMyPCTreeListView.ItemMouseUpEventArgs e)
		{
			CleanMyPCTreeListView treeView = sender as CleanMyPCTreeListView;
			if (treeView != null && treeView.SelectedItems.Count <= 0)
			{
				return;
			}
			ContextMenu contextMenu = new ContextMenu();
			if (treeView != null && treeView.CanCheckUncheck)
			{
				MenuItem menuCheck3 = new MenuItem();
				if (treeView.SelectedItems.Count == 1)
				{
					CleanMyPCTreeListViewItem item = treeView.SelectedItems[0];
					// Delete is a nullable bool and only an exact true counts as checked. Null or
					// false shows Check, and the toggle below then sets it to true.
					menuCheck3.Header = ((item.DataItem.Delete == true) ? App.CurrentApp.Locale.Uncheck : App.CurrentApp.Locale.Check);
					menuCheck3.Click += delegate
					{
						item.DataItem.Delete = item.DataItem.Delete != true;
					};
					contextMenu.Items.Add(menuCheck3);
				}
				else
				{
					menuCheck3 = new MenuItem
					{
						Header = App.CurrentApp.Locale.Check
					};
					menuCheck3.Click += delegate
					{
						List<CleanMyPCTreeListViewItem> listViewItemContaiers3 = treeView.GetListViewItemContaiers();
						// Containers are sorted by ascending Level, so shallower items are set
						// before deeper ones.
						listViewItemContaiers3.Sort((CleanMyPCTreeListViewItem itemFromTree1, CleanMyPCTreeListViewItem itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
						foreach (CleanMyPCTreeListViewItem container in listViewItemContaiers3)
						{
							container.DataItem.Delete = true;
						}
					};
					contextMenu.Items.Add(menuCheck3);
					menuCheck3 = new MenuItem
					{
						Header = App.CurrentApp.Locale.Uncheck
					};
					menuCheck3.Click += delegate
					{
						List<CleanMyPCTreeListViewItem> listViewItemContaiers2 = treeView.GetListViewItemContaiers();
						listViewItemContaiers2.Sort((CleanMyPCTreeListViewItem itemFromTree1, CleanMyPCTreeListViewItem itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
						foreach (CleanMyPCTreeListViewItem container in listViewItemContaiers2)
						{
							container.DataItem.Delete = false;
						}
					};
					contextMenu.Items.Add(menuCheck3);
				}
			}
			// No menu is attached when the tree does not allow checking, since no items were
			// added.
			if (contextMenu.Items.Count > 0)
			{
				e.Item.ContextMenu = contextMenu;
				e.Item.ContextMenu.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Removes the listed RegInfo entries from their parents' Child collections. It skips
		/// non-RegInfo items, root entries with no Parent, and permanent entries.
		/// </summary>
		public void TlvRegistryErrorsDeleteItemsInvoked(object sender, CleanMyPCTreeListView.DeleteEventArgs e)
		{
			if (!(sender is CleanMyPCTreeListView listView))
			{
				return;
			}
			List<CleanMyPCTreeListViewItem> listViewItemContaiers = listView.GetListViewItemContaiers();
			listViewItemContaiers.Sort((CleanMyPCTreeListViewItem itemFromTree1, CleanMyPCTreeListViewItem itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
			// Walks the level-sorted list from its end, so the deepest entries are removed before
			// shallower ones.
			for (int i = listViewItemContaiers.Count - 1; i >= 0; i--)
			{
				if (!(listViewItemContaiers[i].DataItem is RegInfo regInfo) || regInfo.Parent == null || regInfo.IsPermanent)
				{
					continue;
				}
				List<CleanMyPCTreeListViewItem> listViewItemContaiers2 = listView.GetListViewItemContaiers(withIgnoringSelectedItems: false);
				// Selection moves to the row just above the first sorted container in the full
				// list, clamped at zero. For example, position 5 selects 4, and position 0 selects
				// 0.
				int num = listViewItemContaiers2.IndexOf(listViewItemContaiers[0]) - 1;
				if (num < 0)
				{
					num = 0;
				}
				if (listViewItemContaiers2.Count > num)
				{
					listViewItemContaiers2[num].IsSelected = true;
				}
				listViewItemContaiers[i].IsSelected = false;
				regInfo.Parent.Child.Remove(regInfo);
			}
		}

		internal string GetBigLetterNameConverter(string value)
		{
			return (string)bigLetterNameConverter.Convert(value, null, null, CultureInfo.InvariantCulture);
		}

		private void ShowCleanManuallyMethod(object obj)
		{
			SetManualRemovalView();
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Opened);
		}

		/// <summary>
		/// Cleans straight away when the app is activated or the trial still allows registry
		/// cleaning. Otherwise it shows the activation dialog modally, sized with the current
		/// selection. After the dialog closes, the clean starts only if the app is now activated
		/// and the user did not choose free manual cleanup.
		/// </summary>
		private void CleanAction(object o)
		{
			if (ActivationApp.IsActivated)
			{
				NormalStartClean();
				return;
			}
			if (UnlockWindowsHelper.Current.IsCanCleanRegistry)
			{
				NormalStartClean();
				return;
			}
			bool flag = false;
			try
			{
				isShowTrialAction = true;
				UniversalActivationView universalActivationView = new UniversalActivationView(container);
				if (universalActivationView.DataContext is IUniversalActivationViewModel universalActivationViewModel)
				{
					universalActivationViewModel.SetNewWindows(ScreensAnalytics.RegistryRemoveLimit, "", UniversalActivationStep.Trial, UniversalActivationType.Registry, UniversalActivationTime.OnlyClean, HelpfulClass.RegistryCleaner.SelectedSize);
					universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
					universalActivationView.ShowDialog();
					// flag stays false if the DataContext is not the expected view model or if the
					// dialog throws, since exceptions are swallowed.
					flag = universalActivationViewModel.IsManualCleanupForFree;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				isShowTrialAction = false;
			}
			if (ActivationApp.IsActivated && !flag)
			{
				NormalStartClean();
			}
		}

		/// <summary>
		/// Rescans only in the StartRemove state. In the completed, error and nothing-found states,
		/// Refresh does nothing.
		/// </summary>
		public void Refresh()
		{
			if (State == RegistryManagerState.StartRemove)
			{
				StartScan();
			}
		}

		/// <summary>
		/// Switches the buttons to cleaning and creates a fresh counter. It then counts the entries
		/// whose UI wrapper has Delete exactly true and lets the counter decide, through
		/// ReportWantClean, whether the clean may begin.
		/// </summary>
		public void NormalStartClean()
		{
			IsCleaning = true;
			CommonContent.IsIndeterminate = true;
			timeStartScan = DateTime.Now;
			// Reset to zero so the count covers only this run. The completed text and the limit
			// dialog later read it.
			UserSettings.Current.RegistryLastTimeCleaned = 0L;
			SetCleaning();
			cleanedCountHelper = new Common.RegistryCleanedCountHelper();
			int num = 0;
			foreach (RegistryError item in HelpfulClass.RegistryCleaner.Error)
			{
				if (item.UIWrapper.Delete == true)
				{
					num++;
				}
			}
			if (cleanedCountHelper.ReportWantClean(num))
			{
				selectedSizeForLimit = HelpfulClass.RegistryCleaner.SelectedSize;
				UserSettings.Current.RegistryCleanedCount += 1L;
				UserSettings.Current.Save(true);
				// Resumed before beginning, since DeleterErrorDeleted pauses the cleaner when the
				// trial limit is reached.
				cleaner.ResumeCleaning();
				cleaner.BeginCleaning(cleanedCountHelper, GetIsFakeClean());
				isScanning = false;
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.PressedButtonClean);
			}
		}

		public void OnCheckedItem(object sender, RoutedEventArgs e)
		{
			if (sender is CleanMyPCCheckBox cleanMyPCCheckBox && cleanMyPCCheckBox.TargetResultInfo != null)
			{
				cleanMyPCCheckBox.TargetResultInfo.Delete = true;
			}
			OnUserStateInteraction(sender, e);
		}

		public void OnUncheckedItem(object sender, RoutedEventArgs e)
		{
			if (sender is CleanMyPCCheckBox cleanMyPCCheckBox && cleanMyPCCheckBox.TargetResultInfo != null)
			{
				cleanMyPCCheckBox.TargetResultInfo.Delete = false;
			}
			OnUserStateInteraction(sender, e);
		}

		/// <summary>
		/// Enables FirstButton as soon as one top-level entry has Delete other than false; null
		/// counts as selected. It is disabled when every entry is false or the list is empty.
		/// </summary>
		public void OnUserStateInteraction(object sender, RoutedEventArgs e)
		{
			foreach (ResultInfo item in HelpfulClass.RegistryCleaner.VisualChild)
			{
				if (item.Delete == false)
				{
					continue;
				}
				FirstButton.SetEnabled(IsEnabled: true);
				return;
			}
			FirstButton.SetEnabled(IsEnabled: false);
		}

		/// <summary>
		/// May be raised off the UI thread, so the work is posted to the dispatcher. A failing
		/// counter report is swallowed so the state change and analytics still happen.
		/// </summary>
		public void CleanerCleaningComplete()
		{
			DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
			{
				try
				{
					if (cleanedCountHelper != null)
					{
						cleanedCountHelper.ReportFinished(isManualCleanupForFree: true);
					}
				}
				catch
				{
				}
				SetState(RegistryManagerState.RemovedAllSelected);
				long val = Convert.ToInt64(UserSettings.Current.RegistryLastTimeCleaned);
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Completed, "", val);
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Completed, "#Registry_View_ScansWasTime", Convert.ToInt64((DateTime.Now - timeStartScan).TotalSeconds));
				MoveToInitialState();
			});
		}

		private void RunFromTutorialView()
		{
			SetTutorialView();
		}

		private void SetTutorialView()
		{
			MainFunctionalButton.SetDefaultClean(null);
			AnimationContent.RunTutorialViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.TutorialControl;
		}

		private void SetTutorialViewFromCompletedView()
		{
			MainFunctionalButton.SetDefaultClean(null);
			RunTutorialViewFromCompletedViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.TutorialControl;
		}

		private void RunFromMainView()
		{
			SetStartMainView();
			StartScan();
		}

		/// <summary>
		/// Turns the tutorial off through the setter, so the stored flag is saved as well. It then
		/// scans and shows the main view.
		/// </summary>
		private void ScanRegistryAction(object obj)
		{
			IsWithTutorial = false;
			StartScan();
			SetMainView();
		}

		/// <summary>
		/// Returns to the tutorial view from the completed view on the dispatcher. Any failure is
		/// ignored.
		/// </summary>
		private void StartNewScanMethod(object obj)
		{
			DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
			{
				try
				{
					SetTutorialViewFromCompletedView();
				}
				catch
				{
				}
			});
		}

		/// <summary>
		/// Handles each entry the cleaner deletes. Without activation, it adds one to the trial
		/// counter and pauses the cleaner once no more cleaning is allowed. Thread-pool work then
		/// waits for the user and offers activation, and a dispatcher post removes the entry from
		/// the tree.
		/// </summary>
		private void DeleterErrorDeleted(RegInfo obj)
		{
			if (!ActivationApp.IsActivated)
			{
				UnlockWindowsHelper.Current.RegistryUpdateValue(1L);
				if (!UnlockWindowsHelper.Current.CanCleanRegistry())
				{
					cleaner.PauseCleaning();
				}
			}
			ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				if (!ActivationApp.IsActivated && !UnlockWindowsHelper.Current.CanCleanRegistry())
				{
					if (container.Resolve<IShellViewModel>() is ShellViewModelModel shellViewModelModel)
					{
						// Polls every second until the shell is not busy and its selected
						// left-menu item's type name is DiskControlViewModel. If the resolved
						// shell is not that class, there is no wait.
						while (shellViewModelModel.IsBusyForSelected() || shellViewModelModel.LeftMenuSelectedItem.GetType().Name != "DiskControlViewModel")
						{
							Thread.Sleep(1000);
						}
					}
					if (!ActivationApp.IsActivated)
					{
						DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Background, (Action)delegate
						{
							bool flag = false;
							try
							{
								isShowTrialAction = true;
								UniversalActivationView universalActivationView = new UniversalActivationView(container);
								if (universalActivationView.DataContext is IUniversalActivationViewModel universalActivationViewModel)
								{
									// The remaining amount passed is the size captured at clean
									// start minus what has been cleaned so far.
									universalActivationViewModel.SetNewWindows(ScreensAnalytics.RegistryRemoveLimit, "", UniversalActivationStep.Trial, UniversalActivationType.Registry, UniversalActivationTime.OnlyRegClean, selectedSizeForLimit - UserSettings.Current.RegistryLastTimeCleaned);
									universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
									universalActivationView.ShowDialog();
									flag = universalActivationViewModel.IsManualCleanupForFree;
								}
							}
							catch (Exception)
							{
							}
							finally
							{
								isShowTrialAction = false;
							}
							// Activation during the dialog resumes the paused cleaner. In both
							// branches below, StopClean follows, either as a free manual cleanup
							// or as an interrupted clean.
							if (ActivationApp.IsActivated)
							{
								cleaner.ResumeCleaning();
							}
							if (flag)
							{
								StopClean(isManualCleanupForFree: true);
							}
							else
							{
								StopClean(isManualCleanupForFree: false);
							}
						});
					}
					else
					{
						cleaner.ResumeCleaning();
					}
				}
			});
			DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
			{
				try
				{
					// Removes the entry only if it is still in its parent's Child, so each entry
					// is counted once. If that leaves the parent empty, the parent is removed from
					// its own parent as well, but only that one level up.
					if (obj.Parent != null && obj.Parent.Child.Contains(obj))
					{
						obj.Parent.Child.Remove(obj);
						if (cleanedCountHelper != null)
						{
							cleanedCountHelper.ReportCleanned(1L);
						}
						if (obj.Parent.Child.Count == 0 && obj.Parent.Parent != null && obj.Parent.Parent.Child.Contains(obj.Parent))
						{
							obj.Parent.Parent.Child.Remove(obj.Parent);
						}
					}
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// Text in the completed states is rebuilt because the Light description is stored already
		/// localized. The notifications for Title and SemiBold are enough because those localize on
		/// read. During StartRemove, the size info text is rebuilt too.
		/// </summary>
		private void CurrentChangeLanguageEvent(object sender, EventArgs e)
		{
			if (State == RegistryManagerState.RemovedAllSelected || State == RegistryManagerState.Error)
			{
				CleanCompletedDescriptionSemiBold = (string)fixedErrorsCountToStringConverter.Convert(UserSettings.Current.RegistryLastTimeCleaned, null, true, CultureInfo.InvariantCulture);
				CleanCompletedDescriptionLight = (string)fixedErrorsCountToStringConverter.Convert(UserSettings.Current.RegistryLastTimeCleaned, null, false, CultureInfo.InvariantCulture);
			}
			RaisePropertyChanged("CleanCompletedDescriptionSemiBold");
			RaisePropertyChanged("CleanCompletedTitle");
			if (State == RegistryManagerState.StartRemove)
			{
				CommonContent.InfoTextItem = (string)leftMenuRegistrySizeToStringConverter.Convert(new object[2]
				{
					HelpfulClass.RegistryCleaner.SelectedSize,
					HelpfulClass.RegistryCleaner.Size
				}, null, null, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Rebuilds the left-menu info text from the shared cleaner's sizes. When IsCleaning reads
		/// true, the converter gets the selected and total sizes; otherwise it gets the selected
		/// size twice.
		/// </summary>
		private void RegistryCleanerSizeChanged(object sender, EventArgs e)
		{
			if (IsCleaning)
			{
				CommonContent.InfoTextItem = (string)leftMenuRegistrySizeToStringConverter.Convert(new object[2]
				{
					HelpfulClass.RegistryCleaner.SelectedSize,
					HelpfulClass.RegistryCleaner.Size
				}, null, null, CultureInfo.InvariantCulture);
			}
			else
			{
				CommonContent.InfoTextItem = (string)leftMenuRegistrySizeToStringConverter.Convert(new object[2]
				{
					HelpfulClass.RegistryCleaner.SelectedSize,
					HelpfulClass.RegistryCleaner.SelectedSize
				}, null, null, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Same computation as RegistryCleanerSizeChanged, run when the selection size changes.
		/// </summary>
		private void RegistryCleanerSelectedSizeChanged(object sender, EventArgs e)
		{
			if (IsCleaning)
			{
				CommonContent.InfoTextItem = (string)leftMenuRegistrySizeToStringConverter.Convert(new object[2]
				{
					HelpfulClass.RegistryCleaner.SelectedSize,
					HelpfulClass.RegistryCleaner.Size
				}, null, null, CultureInfo.InvariantCulture);
			}
			else
			{
				CommonContent.InfoTextItem = (string)leftMenuRegistrySizeToStringConverter.Convert(new object[2]
				{
					HelpfulClass.RegistryCleaner.SelectedSize,
					HelpfulClass.RegistryCleaner.SelectedSize
				}, null, null, CultureInfo.InvariantCulture);
			}
		}

		private void StopAction(object o)
		{
			if (isScanning)
			{
				StopScan();
			}
			else
			{
				StopClean(isManualCleanupForFree: false);
			}
		}

		/// <summary>
		/// Raised by the scanner and posted to the application dispatcher. If no Application
		/// instance exists, the event is dropped.
		/// </summary>
		private void CleanerScaningCompited()
		{
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)delegate
				{
					ScanComplete();
				});
			}
		}

		/// <summary>
		/// Puts the screen into StartRemove and empties the shared tree: its errors, children and
		/// size, with Delete reset to true. Only then does it start the scan, because the scanner
		/// fills that same tree. The scan date is saved before scanning begins.
		/// </summary>
		protected void StartScan()
		{
			IsCleaning = false;
			timeStartScan = DateTime.Now;
			ProcessContent.IsInProgress = true;
			FirstButton.SetEnabled(IsEnabled: false);
			cleanedCountHelper = new Common.RegistryCleanedCountHelper();
			SetScaning();
			UserSettings.Current.RegistryLastScanDate = DateTime.Now;
			UserSettings.Current.Save(true);
			SetState(RegistryManagerState.StartRemove);
			CommonContent.ProgressValue = 0.0;
			CommonContent.IsIndeterminate = true;
			CommonContent.ProgressState = TaskbarItemProgressState.Indeterminate;
			HelpfulClass.RegistryCleaner.ForceClearAll();
			HelpfulClass.RegistryCleaner.Error.Clear();
			HelpfulClass.RegistryCleaner.ClearChildren(indexingInditModePause: false);
			HelpfulClass.RegistryCleaner.Size = 0L;
			HelpfulClass.RegistryCleaner.Delete = true;
			cleaner.BeginScaningAll();
			isScanning = true;
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.PressStart);
		}

		/// <summary>
		/// Stops the cleaner with any exception swallowed, then finishes on the dispatcher. The
		/// free manual-cleanup path returns to the stopped view at full progress. The other path
		/// reports the partial count, enters the Error state, and sends three analytics events, the
		/// last tagged with the cleaner's last error type.
		/// </summary>
		protected void StopClean(bool isManualCleanupForFree)
		{
			try
			{
				if (cleaner != null)
				{
					cleaner.StopCleaning();
				}
			}
			catch
			{
			}
			DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
			{
				if (isManualCleanupForFree)
				{
					SetStop();
					CommonContent.IsIndeterminate = false;
					CommonContent.ProgressState = TaskbarItemProgressState.None;
					CommonContent.ProgressValue = 100.0;
					MoveToInitialState();
					IsCleaning = false;
				}
				else
				{
					try
					{
						if (cleanedCountHelper != null)
						{
							long val = cleanedCountHelper.ReportFinished(isManualCleanupForFree: false);
						}
					}
					catch
					{
					}
					SetState(RegistryManagerState.Error);
					long val2 = Convert.ToInt64(UserSettings.Current.RegistryLastTimeCleaned);
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Stoped, "", val2);
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Stoped, "#Registry_View_ScansWasTime", Convert.ToInt64((DateTime.Now - timeStartScan).TotalSeconds));
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Stoped, "break" + HelpfulClass.RegistryCleaner.LastCleanErrorType);
				}
			});
		}

		/// <summary>
		/// Keeps whatever the partial scan found. FirstButton is disabled only when the tree has
		/// neither errors nor children. The manual-removal control receives a list copy of the
		/// current top-level entries.
		/// </summary>
		protected void StopScan()
		{
			SetStop();
			isScanning = false;
			MoveToInitialState();
			cleaner.StopScaning();
			CommonContent.ProgressValue = 100.0;
			CommonContent.IsIndeterminate = false;
			CommonContent.ProgressState = TaskbarItemProgressState.None;
			if (HelpfulClass.RegistryCleaner.Error.Count == 0 && HelpfulClass.RegistryCleaner.Child.Count == 0)
			{
				FirstButton.SetEnabled(IsEnabled: false);
			}
			long val = Convert.ToInt64(HelpfulClass.RegistryCleaner.Error.Count);
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Stopped, "", val);
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.Stopped, "#Registry_View_ScansWasTime", Convert.ToInt64((DateTime.Now - timeStartScan).TotalSeconds));
			ManualRemovalControl.SetupCollecton(System.Linq.Enumerable.ToList<ResultInfo>((IEnumerable<ResultInfo>)HelpfulClass.RegistryCleaner.VisualChild));
		}

		/// <summary>
		/// Enters End only when nothing was found. Otherwise the state stays StartRemove, which
		/// keeps Refresh and the size text active.
		/// </summary>
		protected void ScanComplete()
		{
			SetStop();
			CommonContent.IsIndeterminate = false;
			CommonContent.ProgressState = TaskbarItemProgressState.None;
			CommonContent.ProgressValue = 100.0;
			MoveToInitialState();
			if (HelpfulClass.RegistryCleaner.Error.Count == 0 && HelpfulClass.RegistryCleaner.Child.Count == 0)
			{
				SetState(RegistryManagerState.End);
			}
			long val = Convert.ToInt64(HelpfulClass.RegistryCleaner.Error.Count);
			// A zero full-scan total is sent as a completed full scan, and any other value as a
			// completed fast scan.
			if (RegistryValueHelper.FullRegistryScanTotal() == 0)
			{
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.CompletedFullScan, "", val);
			}
			else
			{
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.CompletedFastScan, "", val);
			}
			double totalSeconds = (DateTime.Now - timeStartScan).TotalSeconds;
			// Convert.ToInt32 on a double rounds to the nearest integer, with halves going to the
			// even number: 2.5 seconds becomes 2 and 3.5 becomes 4.
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Registry_ScanView, CategoryAnalytics.Registry_Scan, ActionAnalytics.CompletedFastScan, "#Registry_View_ScansWasTime", Convert.ToInt32(totalSeconds));
			ManualRemovalControl.SetupCollecton(System.Linq.Enumerable.ToList<ResultInfo>((IEnumerable<ResultInfo>)HelpfulClass.RegistryCleaner.VisualChild));
		}

		private void MoveToInitialState()
		{
			isScanning = false;
			CommonContent.IsIndeterminate = false;
		}

		/// <summary>
		/// During cleaning, FirstButton becomes an enabled stop button and Refresh is disabled but
		/// stays visible.
		/// </summary>
		private void SetCleaning()
		{
			FirstButton.SetEnabled(IsEnabled: true);
			FirstButton.Visible();
			FirstButton.SetDefaultStop();
			SecondButton.SetEnabled(IsEnabled: false);
		}

		/// <summary>
		/// During scanning, FirstButton becomes the stop button and Refresh is hidden.
		/// </summary>
		private void SetScaning()
		{
			FirstButton.Visible();
			FirstButton.SetEnabled(IsEnabled: true);
			FirstButton.SetDefaultStop();
			SecondButton.Hidden();
		}

		/// <summary>
		/// Clears the in-progress flag, which also reverts ButtonText. Clean and Refresh are
		/// restored and enabled.
		/// </summary>
		private void SetStop()
		{
			ProcessContent.IsInProgress = false;
			FirstButton.Visible();
			FirstButton.SetDefaultClean(null);
			SecondButton.Visible();
			SecondButton.SetDefaultRefresh();
			SecondButton.SetEnabled(IsEnabled: true);
		}

		private void RefreshAction(object o)
		{
			Refresh();
		}

		/// <summary>
		/// State is set and announced at once, while the completed-view text and animation are
		/// posted to the dispatcher. StartRemove changes no text.
		/// </summary>
		private void SetState(RegistryManagerState state)
		{
			State = state;
			RaisePropertyChanged("State");
			switch (state)
			{
			case RegistryManagerState.RemovedAllSelected:
				DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
				{
					try
					{
						CommonContent.InfoTextItem = string.Empty;
						CleanCompletedTitle = "CleanupComplete";
						AnimationContent.RunCompletedViewAnimation = true;
						// The converter parameter true gives the semibold part of the
						// cleaned-count text, and false gives the light part.
						CleanCompletedDescriptionSemiBold = (string)fixedErrorsCountToStringConverter.Convert(UserSettings.Current.RegistryLastTimeCleaned, null, true, CultureInfo.InvariantCulture);
						CleanCompletedDescriptionLight = (string)fixedErrorsCountToStringConverter.Convert(UserSettings.Current.RegistryLastTimeCleaned, null, false, CultureInfo.InvariantCulture);
					}
					catch
					{
					}
				});
				break;
			case RegistryManagerState.Error:
				DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
				{
					try
					{
						CommonContent.IsIndeterminate = false;
						CommonContent.InfoTextItem = string.Empty;
						CleanCompletedTitle = "CleanupComplete";
						AnimationContent.RunCompletedViewAnimation = true;
						CleanCompletedDescriptionSemiBold = (string)fixedErrorsCountToStringConverter.Convert(UserSettings.Current.RegistryLastTimeCleaned, null, true, CultureInfo.InvariantCulture);
						CleanCompletedDescriptionLight = (string)fixedErrorsCountToStringConverter.Convert(UserSettings.Current.RegistryLastTimeCleaned, null, false, CultureInfo.InvariantCulture);
					}
					catch
					{
					}
				});
				break;
			case RegistryManagerState.End:
				DispatherUtilities.DispatcherHelper.BeginInvoke(DispatcherPriority.Send, (Action)delegate
				{
					try
					{
						// With nothing found, the title changes and both description lines are
						// cleared.
						CleanCompletedTitle = "ThereIsNothing";
						CleanCompletedDescriptionSemiBold = string.Empty;
						CleanCompletedDescriptionLight = string.Empty;
						AnimationContent.RunCompletedViewAnimation = true;
					}
					catch
					{
					}
				});
				break;
			}
		}

		/// <summary>
		/// Falls back to false when the debug operation is not resolved, is null, or resolving
		/// throws.
		/// </summary>
		private bool GetIsFakeClean()
		{
			try
			{
				return container.Resolve<IDebugModeOperation>()?.LoadIsFakeClean ?? false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Shows the manual-removal view with a visible back button labelled by the GoBack key.
		/// </summary>
		private void SetManualRemovalView()
		{
			AnimationContent.RunFromShowDetailsToShowCleanManuallyViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.ShowCleanManualy;
			NavigateContent.IsShowNavigateButton = true;
			NavigateContent.ButtonNavigateText = "GoBack";
		}

		/// <summary>
		/// Returns to the details view. If no errors remain, Refresh rescans, which happens only in
		/// the StartRemove state.
		/// </summary>
		private void NavigateMethod(object obj)
		{
			SetShowDetailsFromManualRemovalView();
			if (HelpfulClass.RegistryCleaner.Error.Count == 0)
			{
				Refresh();
			}
		}

		private void SetShowDetailsFromManualRemovalView()
		{
			AnimationContent.RunFromShowCleanManuallyViewToShowDetailsAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.StartControl;
			NavigateContent.IsShowNavigateButton = false;
		}

		private void SetStartMainView()
		{
			AnimationContent.RunStartMainViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.StartControl;
		}

		private void SetMainView()
		{
			AnimationContent.RunMainViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.StartControl;
		}
	}
}
