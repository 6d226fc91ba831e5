/*
 * Hosts the main window's state: the left-menu screens, the view shown beside them, and the
 * commands for help, settings, activation and debug mode. WindowLoaded fills LeftMenuItems from
 * views resolved through the Unity container, then opens the first screen. The LeftMenuSelected*
 * helpers find a screen by its view-model type and pass it to LeftMenuSelectedView, which swaps
 * CurrentView and tells that screen it was chosen. The shared _isShowTrialAction flag, set while
 * an activation dialog is open, and each screen's own trial flag make IsBusyForSelected true, and
 * that blocks every switch except the forced Registry one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.View;
using CleanMyPC.View.Activation;
using CleanMyPC.View.HelpControls;
using CleanMyPC.ViewModel.MainControls;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MessageManager;
using Unity;
using Unity.Resolution;

namespace CleanMyPC.ViewModel.Shell;

internal sealed class ShellViewModelModel : ViewModelBase, IShellViewModel
{
	private readonly IUnityContainer _container;

	private readonly IHelpViewModel _helpViewModel;

	private object _currentTrialView;

	private object _currentView;

	private bool _isMain;

	/// <summary>
	/// Volatile so a read from any thread sees the latest write; it is true only while an
	/// activation dialog opened here is showing.
	/// </summary>
	private volatile bool _isShowTrialAction;

	private IMainViewModel _leftMenuSelectedItem;

	private ObservableCollection<IMainViewModel> _leftMenuItems = new ObservableCollection<IMainViewModel>();

	private bool shouldShowBadge = true;

	/// <summary>
	/// Inverts the stored setting, so setting this to false persists ShouldHideBadgeForHelp as
	/// true; saving to disk is left to the caller, as ShowHelpWindows does.
	/// </summary>
	public bool ShouldShowBadgeForHelp
	{
		get
		{
			return !UserSettings.Current.ShouldHideBadgeForHelp;
		}
		set
		{
			UserSettings.Current.ShouldHideBadgeForHelp = !value;
			RaisePropertyChanged("ShouldShowBadgeForHelp");
		}
	}

	public ICommand ActivationCommand { get; }

	public IHelpViewModel HelpViewModel => _helpViewModel;

	public object CurrentTrialView
	{
		get
		{
			return _currentTrialView;
		}
		set
		{
			_currentTrialView = value;
			RaisePropertyChanged("CurrentTrialView");
		}
	}

	public object CurrentView
	{
		get
		{
			return _currentView;
		}
		set
		{
			_currentView = value;
			RaisePropertyChanged("CurrentView");
		}
	}

	public IDebugModeOperation DebugModeOperation { get; }

	public ICommand HelpWindowsCommand { get; }

	/// <summary>
	/// True as soon as any screen's ProcessContent reports work in progress. An exception during
	/// the scan is swallowed, and the result found so far is returned.
	/// </summary>
	public bool IsInProgress
	{
		get
		{
			bool result = false;
			try
			{
				foreach (IMainViewModel leftMenuItem in LeftMenuItems)
				{
					if (leftMenuItem.ProcessContent.IsInProgress)
					{
						result = true;
						break;
					}
				}
				return result;
			}
			catch
			{
				return result;
			}
		}
	}

	public bool IsMain
	{
		get
		{
			return _isMain;
		}
		set
		{
			_isMain = value;
			RaisePropertyChanged("IsMain");
		}
	}

	public bool IsShowTrialAction
	{
		get
		{
			return _isShowTrialAction;
		}
		// Raises no change notification, unlike the other setters here.
		set
		{
			_isShowTrialAction = value;
		}
	}

	public ObservableCollection<IMainViewModel> LeftMenuItems
	{
		get
		{
			return _leftMenuItems;
		}
		set
		{
			_leftMenuItems = value;
			RaisePropertyChanged("LeftMenuItems");
		}
	}

	public IMainViewModel LeftMenuSelectedItem
	{
		get
		{
			return _leftMenuSelectedItem;
		}
		// Used by the list binding: the choice goes through LeftMenuSelectedItemChange with
		// SelectedType.Menu. It raises no notification, so if a busy check blocks the switch, the
		// field and the shown view no longer match.
		set
		{
			_leftMenuSelectedItem = value;
			LeftMenuSelectedItemChange(value);
		}
	}

	public ICommand OptionCommand { get; }

	public ICommand ShowDebugModeCommand { get; }

	/// <summary>
	/// Each command is bound to a private handler; ActivationCommand takes the object overload of
	/// ShowActivation, not the ActivationArg one.
	/// </summary>
	public ShellViewModelModel(IUnityContainer container, IDebugModeOperation debugModeOperation, IHelpViewModel helpViewModel)
	{
		_container = container;
		DebugModeOperation = debugModeOperation;
		_helpViewModel = helpViewModel;
		ShowDebugModeCommand = new CommandModel(ShowDebugMode);
		HelpWindowsCommand = new CommandModel(ShowHelpWindows);
		ActivationCommand = new CommandModel(ShowActivation);
		OptionCommand = new CommandModel(ShowOption);
	}

	/// <summary>
	/// Maps the selected screen to an analytics screen by its runtime class name, so renaming a
	/// view-model class silently changes the result. Example: a selected ShredderViewModel gives
	/// ScreensAnalytics.Shredder, and Hibernation's view model gives Hibernation; a name with no
	/// case gives None.
	/// </summary>
	public ScreensAnalytics GetScreensAnalytics()
	{
		ScreensAnalytics result = ScreensAnalytics.None;
		switch (((object)LeftMenuSelectedItem).GetType().Name ?? "")
		{
		case "MyComputerViewModel":
			result = ScreensAnalytics.MyComputer;
			break;
		case "CompleteUninstallViewModel":
			result = ScreensAnalytics.Uninstaller;
			break;
		case "RegistryViewModel":
			result = ScreensAnalytics.Registry;
			break;
		case "HibernationViewModel":
			result = ScreensAnalytics.Hibernation;
			break;
		case "ExtensionViewModel":
			result = ScreensAnalytics.Extension;
			break;
		case "PrivacyGuardViewModel":
			result = ScreensAnalytics.ProtectMyPC;
			break;
		case "ShredderViewModel":
			result = ScreensAnalytics.Shredder;
			break;
		case "AutorunViewModel":
			result = ScreensAnalytics.Autorun;
			break;
		}
		return result;
	}

	/// <summary>
	/// Busy means an activation dialog is open here or any screen is showing its trial prompt. An
	/// exception while checking reads as not busy.
	/// </summary>
	public bool IsBusyForSelected()
	{
		try
		{
			IEnumerable<IMainViewModel> source = LeftMenuItems.OfType<IMainViewModel>();
			if (_isShowTrialAction)
			{
				return true;
			}
			return source.Any((IMainViewModel item) => item.ProcessContent.IsShowTrialAction);
		}
		catch (Exception)
		{
		}
		return false;
	}

	/// <summary>
	/// Any mouse-up in the left list hides the uninstaller's suggestion, whichever item was
	/// clicked.
	/// </summary>
	public void LeftMenuList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		ICompleteUninstallViewModel completeUninstallViewModel = _container.Resolve<ICompleteUninstallViewModel>(Array.Empty<ResolverOverride>());
		completeUninstallViewModel?.HideSuggest();
	}

	public void LeftMenuSelectedAutorunView(SelectedType selectedType = SelectedType.None)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		AutorunViewModel autorunViewModel = LeftMenuItems.OfType<AutorunViewModel>().FirstOrDefault();
		if (autorunViewModel != null)
		{
			LeftMenuSelectedView(autorunViewModel, selectedType);
		}
	}

	public void LeftMenuSelectedCompleteUninstallView(SelectedType selectedType = SelectedType.None)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		CompleteUninstallViewModel completeUninstallViewModel = LeftMenuItems.OfType<CompleteUninstallViewModel>().FirstOrDefault();
		if (completeUninstallViewModel != null)
		{
			LeftMenuSelectedView(completeUninstallViewModel, selectedType);
		}
	}

	public void LeftMenuSelectedMyComputerView(SelectedType selectedType = SelectedType.None)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		MyComputerViewModel myComputerViewModel = LeftMenuItems.OfType<MyComputerViewModel>().FirstOrDefault();
		if (myComputerViewModel != null)
		{
			LeftMenuSelectedView(myComputerViewModel, selectedType);
		}
	}

	public void LeftMenuSelectedExtensionView(SelectedType selectedType = SelectedType.None)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		ExtensionViewModel extensionViewModel = LeftMenuItems.OfType<ExtensionViewModel>().FirstOrDefault();
		if (extensionViewModel != null)
		{
			LeftMenuSelectedView(extensionViewModel, selectedType);
		}
	}

	/// <summary>
	/// The screen switch runs on the caller's thread; the trial prompt is then queued on the thread
	/// pool with a two-element array, app name first and event label second, and this method
	/// returns without waiting for it.
	/// </summary>
	public void LeftMenuSelectedCompleteUninstallView(string appName, string eventLabel)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		CompleteUninstallViewModel item = LeftMenuItems.OfType<CompleteUninstallViewModel>().FirstOrDefault();
		if (item != null)
		{
			LeftMenuSelectedView(item);
			ThreadPool.QueueUserWorkItem(delegate
			{
				item.ShowTrial.Execute(new object[2] { appName, eventLabel });
			});
		}
	}

	/// <summary>
	/// The dispatcher delegate selects My Computer before running its scan command, so the scan
	/// starts on the visible screen. It is sent at Send priority with waitFinish set.
	/// </summary>
	public void LeftMenuSelectedMyComputerAndScan()
	{
		if (IsBusyForSelected())
		{
			return;
		}
		MyComputerViewModel myComp = LeftMenuItems.OfType<MyComputerViewModel>().FirstOrDefault();
		if (myComp != null)
		{
			DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
			{
				LeftMenuSelectedView(myComp);
				myComp.ScanCommand.Execute((object)"");
			}, waitFinish: true);
		}
	}

	public void LeftMenuSelectedMyComputerAndShowManullyRemove()
	{
		if (IsBusyForSelected())
		{
			return;
		}
		MyComputerViewModel myComp = LeftMenuItems.OfType<MyComputerViewModel>().FirstOrDefault();
		if (myComp != null)
		{
			DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
			{
				LeftMenuSelectedView(myComp);
				myComp.CommandHelper.CleanManuallyCommand.Execute((object)null);
			}, waitFinish: true);
		}
	}

	public void LeftMenuSelectedRegistryAndShowManullyRemove()
	{
		if (IsBusyForSelected())
		{
			return;
		}
		RegistryViewModel myComp = LeftMenuItems.OfType<RegistryViewModel>().FirstOrDefault();
		if (myComp != null)
		{
			DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
			{
				LeftMenuSelectedView(myComp);
				myComp.CleanManuallyCommand.Execute((object)null);
			}, waitFinish: true);
		}
	}

	public void LeftMenuSelectedPrivacyGuardAndShowManullyRemove()
	{
		if (IsBusyForSelected())
		{
			return;
		}
		PrivacyGuardViewModel myComp = LeftMenuItems.OfType<PrivacyGuardViewModel>().FirstOrDefault();
		if (myComp != null)
		{
			DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
			{
				LeftMenuSelectedView(myComp);
				myComp.CleanManuallyCommand.Execute((object)null);
			}, waitFinish: true);
		}
	}

	public void LeftMenuSelectedPrivacyGuardView()
	{
		if (IsBusyForSelected())
		{
			return;
		}
		PrivacyGuardViewModel privacyGuardViewModel = LeftMenuItems.OfType<PrivacyGuardViewModel>().FirstOrDefault();
		if (privacyGuardViewModel != null)
		{
			LeftMenuSelectedView(privacyGuardViewModel);
		}
	}

	public void LeftMenuSelectedRegistryView(SelectedType selectedType)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		RegistryViewModel registryViewModel = LeftMenuItems.OfType<RegistryViewModel>().FirstOrDefault();
		if (registryViewModel != null)
		{
			LeftMenuSelectedView(registryViewModel, selectedType);
		}
	}

	/// <summary>
	/// Skips the busy check here and passes isForce, so LeftMenuSelectedItemChange skips it too;
	/// this switch to Registry happens even while a trial prompt or activation dialog is open.
	/// </summary>
	public void LeftMenuSelectedRegistryViewForce()
	{
		RegistryViewModel registryViewModel = LeftMenuItems.OfType<RegistryViewModel>().FirstOrDefault();
		if (registryViewModel != null)
		{
			LeftMenuSelectedView(registryViewModel, SelectedType.None, isForce: true);
		}
	}

	/// <summary>
	/// Same pattern as the uninstaller overload, but ShowTrial receives only the event label.
	/// </summary>
	public void LeftMenuSelectedShredderView(string eventLabel)
	{
		if (IsBusyForSelected())
		{
			return;
		}
		ShredderViewModel item = LeftMenuItems.OfType<ShredderViewModel>().FirstOrDefault();
		if (item != null)
		{
			LeftMenuSelectedView(item);
			ThreadPool.QueueUserWorkItem(delegate
			{
				item.ShowTrial.Execute(eventLabel);
			});
		}
	}

	public void LeftMenuSelectedView()
	{
		if (IsBusyForSelected())
		{
			return;
		}
		MyComputerViewModel myComputerViewModel = LeftMenuItems.OfType<MyComputerViewModel>().FirstOrDefault();
		if (myComputerViewModel != null)
		{
			LeftMenuSelectedView(myComputerViewModel);
		}
	}

	/// <summary>
	/// The field is set before LeftMenuSelectedItemChange runs its busy check, so a blocked switch
	/// still leaves this item as the selected one. SelectedType defaults to None here, while the
	/// setter path uses Menu.
	/// </summary>
	public void LeftMenuSelectedView(IMainViewModel item, SelectedType selectedType = SelectedType.None, bool isForce = false)
	{
		_leftMenuSelectedItem = item;
		LeftMenuSelectedItemChange(_leftMenuSelectedItem, selectedType, isForce);
		// Raised here only, so the list shows a screen chosen in code as selected.
		RaisePropertyChanged("LeftMenuSelectedItem");
	}

	/// <summary>
	/// Closing is cancelled only when work is in progress and the user answers no to the cancel
	/// question. If anything throws, the exception is swallowed and the window closes.
	/// </summary>
	public void ShellView_OnClosing(object sender, CancelEventArgs e)
	{
		try
		{
			if (IsInProgress && !MessageManager.ShowMessage(MessageTypes.AskCanceling, MainWindowHelper.Current.MainShellView))
			{
				e.Cancel = true;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Does nothing when the app is already activated or an activation dialog is already open.
	/// Defaults: label "Activated Menu", step SubmitCode. With an argument, a non-blank label
	/// replaces the default, and EnterCode false selects ActivatedMenu instead of SubmitCode.
	/// </summary>
	public void ShowActivation(ActivationArg activationArg)
	{
		if (ActivationApp.IsActivated || _isShowTrialAction)
		{
			return;
		}
		string eventLabel = "Activated Menu";
		UniversalActivationStep activationStep = UniversalActivationStep.SubmitCode;
		if (activationArg != null)
		{
			if (!string.IsNullOrWhiteSpace(activationArg.EventLabel))
			{
				eventLabel = activationArg.EventLabel;
			}
			activationStep = (activationArg.EnterCode ? UniversalActivationStep.SubmitCode : UniversalActivationStep.ActivatedMenu);
		}
		try
		{
			// Set before the modal dialog so that navigation helpers see the shell as busy while
			// it is open; the finally block clears it even when showing the dialog throws.
			_isShowTrialAction = true;
			UniversalActivationView universalActivationView = new UniversalActivationView(_container);
			if (universalActivationView.DataContext is UniversalActivationViewModel universalActivationViewModel)
			{
				universalActivationViewModel.SetNewWindows(ScreensAnalytics.OutSide, eventLabel, activationStep);
				universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
				universalActivationView.ShowDialog();
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			_isShowTrialAction = false;
		}
	}

	public void WindowKeyDown(object sender, KeyEventArgs e)
	{
		// Active only in debug mode with the crash-me option loaded: Ctrl+Shift+E constructs a
		// StreamReader on the relative path "CrashMe".
		if (e.Key == Key.E && (((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) & ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0)) && DebugModeOperation != null && DebugModeOperation.IsDebugMode && DebugModeOperation.LoadIsCrashMe)
		{
			new StreamReader("CrashMe");
		}
	}

	/// <summary>
	/// Add order sets the menu order: My Computer, Complete Uninstall, Registry, Hibernation,
	/// Extension, Autorun, Privacy Guard, Shredder. Each view's DataContext is cast to
	/// IMainViewModel, so a view bound to anything else throws here.
	/// </summary>
	public void WindowLoaded(object sender, RoutedEventArgs e)
	{
		object dataContext = _container.Resolve<MyComputerView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext);
		object dataContext2 = _container.Resolve<CompleteUninstallView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext2);
		object dataContext8 = _container.Resolve<RegistryView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext8);
		object dataContext3 = _container.Resolve<HibernationView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext3);
		object dataContext4 = _container.Resolve<ExtensionView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext4);
		object dataContext5 = _container.Resolve<AutorunView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext5);
		object dataContext6 = _container.Resolve<PrivacyGuardView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext6);
		object dataContext7 = _container.Resolve<ShredderView>(Array.Empty<ResolverOverride>()).DataContext;
		LeftMenuItems.Add((IMainViewModel)dataContext7);
		ActivationApp.CheckOldKey();
		// Fills in a source only when none was recorded earlier, so an existing source is kept.
		if (AnalyticsTracker.Current.SourceApplication == MixpanelSourceAnalytics.None)
		{
			AnalyticsTracker.Current.SourceApplication = MixpanelSourceAnalytics.TrialIcon;
		}
		AnalyticsTracker.Current.IsMainWindowsLoad = true;
		// The window opens on My Computer, the first screen of the list.
		LeftMenuSelectedView();
	}

	/// <summary>
	/// The busy check is skipped only when force is true. A null item changes nothing. Otherwise
	/// CurrentView becomes the item's ViewCore first, and then the item is told how it was
	/// selected.
	/// </summary>
	private void LeftMenuSelectedItemChange(IMainViewModel menuItem, SelectedType selectedType = SelectedType.Menu, bool force = false)
	{
		if (!force && IsBusyForSelected())
		{
			return;
		}
		IMainViewModel mainViewModel = menuItem;
		if (mainViewModel != null)
		{
			CurrentView = mainViewModel.ViewCore;
			mainViewModel.SelectedMenuItem(selectedType);
			RaisePropertyChanged("CurrentView");
		}
	}

	/// <summary>
	/// Menu path for activation: unlike the ActivationArg overload, it does not check whether the
	/// app is already activated. Subscribers get the ProUpgradeMenu type; everyone else gets the
	/// plain ActivatedMenu step.
	/// </summary>
	private void ShowActivation(object obj)
	{
		try
		{
			_isShowTrialAction = true;
			UniversalActivationView universalActivationView = new UniversalActivationView(_container);
			if (universalActivationView.DataContext is UniversalActivationViewModel universalActivationViewModel)
			{
				if (ActivationApp.HasSubscription())
				{
					universalActivationViewModel.SetNewWindows(ScreensAnalytics.OutSide, "Activated Menu", UniversalActivationStep.ActivatedMenu, UniversalActivationType.ProUpgradeMenu);
				}
				else
				{
					universalActivationViewModel.SetNewWindows(ScreensAnalytics.OutSide, "Activated Menu", UniversalActivationStep.ActivatedMenu);
				}
				universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
				universalActivationView.ShowDialog();
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			_isShowTrialAction = false;
		}
	}

	private void ShowDebugMode(object obj)
	{
		DebugModeOperation.ShowDebugModeWindow();
	}

	/// <summary>
	/// The analytics event is tagged with the current screen. The help badge is hidden and settings
	/// are saved before the help view opens, so the badge stays hidden even if Show throws.
	/// </summary>
	private void ShowHelpWindows(object obj)
	{
		AnalyticsTracker.Current.SendEvent(GetScreensAnalytics(), CategoryAnalytics.Help, ActionAnalytics.Click);
		ShouldShowBadgeForHelp = false;
		UserSettings.Current.Save(true);
		_helpViewModel.Show();
	}

	/// <summary>
	/// Reports the settings screen, then a click event tagged with the current screen, and opens
	/// preferences modally. After the dialog closes, it reports screen None with the extra flag
	/// set.
	/// </summary>
	private void ShowOption(object obj)
	{
		AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ChangeSettings);
		AnalyticsTracker.Current.SendEvent(GetScreensAnalytics(), CategoryAnalytics.Settings, ActionAnalytics.Click);
		_container.Resolve<PreferencesView>(Array.Empty<ResolverOverride>()).ShowDialog();
		AnalyticsTracker.Current.SendScreen(ScreensAnalytics.None, true);
	}
}
