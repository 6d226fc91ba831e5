/*
 * Backs a single multi-purpose button whose role (clean, scan, stop or refresh) is switched at run
 * time by the SetDefault methods, while one command sends each click to the action delegate for
 * the current role. The label is stored as a localization key and translated on every read. A
 * language-change subscription makes bound views read the label again.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.ViewModel;

public class FunctionalButtonViewModel : ViewModelBase
{
	/// <summary>
	/// Holds the localization key, not display text; the ButtonContent getter translates it.
	/// </summary>
	private string _buttonContent;

	private FunctionalButtonEnum _functionalButton;

	private ICommand _functionalCommand;

	private Visibility _buttonVisibility;

	private bool _isEnabled;

	public string ButtonContent
	{
		get
		{
			// Translated on each read, so a key such as "IDS_SCAN" shows in the current locale
			// without being set again.
			return App.GetLocalizedName(_buttonContent, App.CurrentApp.Locale);
		}
		set
		{
			_buttonContent = value;
			RaisePropertyChanged("ButtonContent");
		}
	}

	public FunctionalButtonEnum FunctionalButton
	{
		get
		{
			return _functionalButton;
		}
		set
		{
			_functionalButton = value;
			RaisePropertyChanged("FunctionalButton");
		}
	}

	public ICommand FunctionalCommand
	{
		get
		{
			return _functionalCommand;
		}
		set
		{
			_functionalCommand = value;
			RaisePropertyChanged("FunctionalCommand");
		}
	}

	/// <summary>
	/// The four role actions are assigned by the owner; a click in a role whose action is null does
	/// nothing.
	/// </summary>
	public Action<object> CleanAction { get; set; }

	public Action<object> ScanAction { get; set; }

	public Action<object> StopAction { get; set; }

	public Action<object> RefreshAction { get; set; }

	public Visibility ButtonVisibility
	{
		get
		{
			return _buttonVisibility;
		}
		set
		{
			_buttonVisibility = value;
			RaisePropertyChanged("ButtonVisibility");
		}
	}

	public bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
			RaisePropertyChanged("IsEnabled");
		}
	}

	public FunctionalButtonViewModel()
	{
		// CanUseFunctionalCommand always returns true, so the button's enabled state comes only
		// from IsEnabled.
		FunctionalCommand = new CommandModel(FunctionalVoid, CanUseFunctionalCommand);
		// Hooks the shared language manager so the label is translated again when the language
		// changes.
		LanguageManager.Current.ChangeLanguageEvent += Current_ChangeLanguageEvent;
		ButtonVisibility = Visibility.Visible;
		IsEnabled = true;
	}

	public void SetEnabled(bool IsEnabled)
	{
		this.IsEnabled = IsEnabled;
	}

	public void Hidden()
	{
		ButtonVisibility = Visibility.Collapsed;
	}

	public void Visible()
	{
		ButtonVisibility = Visibility.Visible;
	}

	/// <summary>
	/// Each SetDefault pair sets the role first and then the key; the parameterless overload uses a
	/// fixed key, the other takes a key from the caller.
	/// </summary>
	public void SetDefaultClean()
	{
		FunctionalButton = FunctionalButtonEnum.Clean;
		ButtonContent = "BtnClean";
	}

	public void SetDefaultClean(string buttonName)
	{
		FunctionalButton = FunctionalButtonEnum.Clean;
		ButtonContent = buttonName;
	}

	public void SetDefaultScan()
	{
		FunctionalButton = FunctionalButtonEnum.Scan;
		ButtonContent = "IDS_SCAN";
	}

	public void SetDefaultScan(string buttonName)
	{
		FunctionalButton = FunctionalButtonEnum.Scan;
		ButtonContent = buttonName;
	}

	public void SetDefaultStop()
	{
		FunctionalButton = FunctionalButtonEnum.Stop;
		ButtonContent = "MenuStop";
	}

	public void SetDefaultStop(string buttonName)
	{
		FunctionalButton = FunctionalButtonEnum.Stop;
		ButtonContent = buttonName;
	}

	public void SetDefaultRefresh()
	{
		FunctionalButton = FunctionalButtonEnum.Refresh;
		ButtonContent = "IDS_REFRESH";
	}

	public void SetDefaultRefresh(string buttonName)
	{
		FunctionalButton = FunctionalButtonEnum.Refresh;
		ButtonContent = buttonName;
	}

	/// <summary>
	/// Raising ButtonContent with an unchanged key makes bindings call the getter again and pick up
	/// the new translation.
	/// </summary>
	private void Current_ChangeLanguageEvent(object sender, EventArgs e)
	{
		RaisePropertyChanged("ButtonContent");
	}

	/// <summary>
	/// Routes the click by the role at click time, so after SetDefaultStop the same button calls
	/// StopAction with the command parameter; a role outside the four cases throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	private void FunctionalVoid(object obj)
	{
		switch (FunctionalButton)
		{
		case FunctionalButtonEnum.Clean:
			CleanAction?.Invoke(obj);
			break;
		case FunctionalButtonEnum.Scan:
			ScanAction?.Invoke(obj);
			break;
		case FunctionalButtonEnum.Stop:
			StopAction?.Invoke(obj);
			break;
		case FunctionalButtonEnum.Refresh:
			RefreshAction?.Invoke(obj);
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	public bool CanUseFunctionalCommand(object parameter)
	{
		return true;
	}
}
