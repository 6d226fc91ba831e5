/*
 * Drives the help dialog and the terms-of-service dialog: it opens them modally, builds a new
 * window whenever the previous one has closed, and attaches key, link and close handlers to them.
 * Commands open the support, report and legacy-support pages in the browser and show a failure
 * message if launching fails. Other commands start deactivation on a foreground thread, print the
 * terms text and reopen onboarding. The terms text is read once at construction from an embedded
 * RTF resource. A one-shot timer hides the scroll bar shortly after scrolling stops, and Dispose
 * releases it.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.ViewModel.HelpControls;
using Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.ViewModel;

public class HelpViewModel : ViewModelBase, IHelpViewModel, IDisposable
{
	/// <summary>
	/// The current help window; null until first shown and again after Close.
	/// </summary>
	private View.HelpView _window;

	/// <summary>
	/// The current terms window, reused while visible and replaced once it has closed.
	/// </summary>
	private View.TermsOfServiceView windowTermsOfService;

	/// <summary>
	/// One-shot timer that hides the scroll bar; it is created stopped and armed by ScrollChanged.
	/// </summary>
	private Timer _timerHideScroll;

	private string _eulaText;

	private string _liberyList;

	private readonly ICommand _callSupportCommand;

	private readonly ICommand _sendReportCommand;

	private readonly ICommand _deActivateCommand;

	private readonly ICommand _closeEulaCommand;

	private readonly ICommand _printEulaCommand;

	private ICommand _closeWindowCommand;

	private ICommand _okBtnCommand;

	private ScrollBarVisibility _WindowsScrollBarVisibility;

	public ICommand CloseWindowCommand
	{
		get
		{
			return _closeWindowCommand;
		}
		set
		{
			_closeWindowCommand = value;
			RaisePropertyChanged("CloseWindowCommand");
		}
	}

	public ICommand OkBtnCommand
	{
		get
		{
			return _okBtnCommand;
		}
		set
		{
			_okBtnCommand = value;
			RaisePropertyChanged("OkBtnCommand");
		}
	}

	public bool IsMain { get; set; }

	public ICommand CallSupportCommand => _callSupportCommand;

	public ICommand SendReportCommand => _sendReportCommand;

	public ICommand DeActivateCommand => _deActivateCommand;

	public ICommand CloseEulaCommand => _closeEulaCommand;

	public ICommand PrintEulaCommand => _printEulaCommand;

	public ICommand ShowOnboardingCommand { get; }

	public ICommand OpenLegacySupportLinkCommand { get; }

	public string EulaText
	{
		get
		{
			return _eulaText;
		}
		set
		{
			_eulaText = value;
			RaisePropertyChanged("EulaText");
		}
	}

	public string LiberyList
	{
		get
		{
			return _liberyList;
		}
		set
		{
			_liberyList = value;
			RaisePropertyChanged("LiberyList");
		}
	}

	public ScrollBarVisibility WindowsScrollBarVisibility
	{
		get
		{
			return _WindowsScrollBarVisibility;
		}
		set
		{
			_WindowsScrollBarVisibility = value;
			RaisePropertyChanged("WindowsScrollBarVisibility");
		}
	}

	public HelpViewModel()
	{
		_callSupportCommand = new CommandModel(CallToSupport);
		_sendReportCommand = new CommandModel(SendReport);
		_deActivateCommand = new CommandModel(DeActivate);
		_closeEulaCommand = new CommandModel(CloseEula);
		_printEulaCommand = new CommandModel(PrintEula);
		// A due time and period of -1 (Timeout.Infinite) leave the timer stopped until
		// ScrollChanged calls Change.
		_timerHideScroll = new Timer(HideSCroll, null, -1, -1);
		CloseWindowCommand = new CommandModel(CloseWindowsCommand);
		OkBtnCommand = new CommandModel(OkBtn_OnClick);
		ShowOnboardingCommand = new CommandModel(ShowOnboarding);
		OpenLegacySupportLinkCommand = new CommandModel(OpenLegacySupportLink);
		// The terms text is read here once per instance, so printing later uses this stored copy.
		EulaText = ReadEulaText();
	}

	/// <summary>
	/// The terms of use as text: the embedded RTF the terms window shows, then the program's terms
	/// link.
	/// </summary>
	private static string ReadEulaText()
	{
		FlowDocument flowDocument = new FlowDocument();
		TextRange textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
		using (Stream stream = typeof(HelpViewModel).Assembly.GetManifestResourceStream("CleanMyPC.GdprHelper.TermsOfService.rtf"))
		{
			// Loading the RTF into the range lets Text return the plain text without formatting.
			textRange.Load(stream, DataFormats.Rtf);
		}
		// The link is appended directly after the text, with no separator added.
		return textRange.Text + TdsLinks.GetLink("TermsOfUse");
	}

	/// <summary>
	/// Only the timer is released here; any open windows are left as they are.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (_timerHideScroll != null)
		{
			_timerHideScroll.Dispose();
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Resets the scroll bar and library label, then builds a fresh window if none exists or the
	/// last one is no longer visible, because a closed WPF window cannot be shown again; ShowDialog
	/// blocks until it closes.
	/// </summary>
	public void Show()
	{
		WindowsScrollBarVisibility = ScrollBarVisibility.Hidden;
		LiberyList = "IDS_INCLUDED_LIBRARYS";
		if (_window == null)
		{
			_window = NewHelpView();
		}
		else if (!_window.IsVisible)
		{
			_window = NewHelpView();
		}
		AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ScreenHelp);
		_window.ShowDialog();
	}

	/// <summary>
	/// Follows the same reuse rule as Show, but the caller chooses the owner window.
	/// </summary>
	public void ShowEula(Window windowOwner)
	{
		if (windowTermsOfService == null)
		{
			windowTermsOfService = NewEulaView(windowOwner);
		}
		else if (!windowTermsOfService.IsVisible)
		{
			windowTermsOfService = NewEulaView(windowOwner);
		}
		windowTermsOfService.ShowDialog();
	}

	/// <summary>
	/// Builds a terms window with its own view model; that view model's close request closes the
	/// window, and the window's key presses go to the view model's handler.
	/// </summary>
	private View.TermsOfServiceView NewEulaView(Window windowOwner)
	{
		View.TermsOfServiceView termsOfServiceView = new View.TermsOfServiceView();
		TermsOfServiceViewModel termsOfServiceViewModel = new TermsOfServiceViewModel();
		termsOfServiceView.DataContext = termsOfServiceViewModel;
		termsOfServiceViewModel.OnRequestClose += delegate
		{
			termsOfServiceView.Close();
		};
		termsOfServiceView.KeyDown += termsOfServiceViewModel.WindowKeyDown;
		// The owner is assigned only once a help window has been created; otherwise the terms
		// window has no owner.
		if (_window != null)
		{
			termsOfServiceView.Owner = windowOwner;
		}
		return termsOfServiceView;
	}

	/// <summary>
	/// Escape closes the help window through Close, which also detaches the Closed handler.
	/// </summary>
	public void WindowKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			Close();
		}
	}

	public void WindowLoaded(object sender, RoutedEventArgs e)
	{
	}

	public void GoToWebSiteMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("Main")))
		{
			CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.IDS_FAIL_LAUNCH_BROWSER, Application.Current.MainWindow);
		}
	}

	public void GoToPrivacyPolicyMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		if (!HelpfulClass.SafeStartBrowserLink("https://www.vendor.example/privacy-policy"))
		{
			CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.IDS_FAIL_LAUNCH_BROWSER, Application.Current.MainWindow);
		}
	}

	/// <summary>
	/// Opened from the help window's terms link, so the help window becomes the owner.
	/// </summary>
	public void GoEULAMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		if (windowTermsOfService == null)
		{
			windowTermsOfService = NewEulaView(_window);
		}
		else if (!windowTermsOfService.IsVisible)
		{
			windowTermsOfService = NewEulaView(_window);
		}
		windowTermsOfService.ShowDialog();
	}

	private void _window_Closed(object sender, EventArgs e)
	{
		AnalyticsTracker.Current.SendScreen(ScreensAnalytics.None, unselect: true);
	}

	private void CloseWindowsCommand(object obj)
	{
		if (obj is Window window)
		{
			window.Close();
		}
	}

	private void OkBtn_OnClick(object obj)
	{
		if (!(obj is Window window))
		{
			return;
		}
		window.Close();
	}

	private void SendReport(object obj)
	{
		AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ScreenHelp, CategoryAnalytics.TabHelp, ActionAnalytics.Help_ReportBug);
		if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("SendReport")))
		{
			CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.IDS_FAIL_LAUNCH_BROWSER, Application.Current.MainWindow);
		}
	}

	private void CallToSupport(object obj)
	{
		AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ScreenHelp, CategoryAnalytics.TabHelp, ActionAnalytics.Help_Support);
		if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("ContactSupport")))
		{
			CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.IDS_FAIL_LAUNCH_BROWSER, Application.Current.MainWindow);
		}
	}

	/// <summary>
	/// Deactivation runs on a new foreground thread, which keeps the process alive until the thread
	/// finishes; the thread copies the caller's culture and UI culture so culture-dependent work on
	/// it matches the UI thread.
	/// </summary>
	private void DeActivate(object obj)
	{
		new Thread(delegate(object state)
		{
			ActivationApp.DeActivate();
		})
		{
			IsBackground = false,
			CurrentCulture = Thread.CurrentThread.CurrentCulture,
			CurrentUICulture = Thread.CurrentThread.CurrentUICulture
		}.Start();
	}

	/// <summary>
	/// The new help window is owned by the main window and bound to this view model.
	/// </summary>
	private View.HelpView NewHelpView()
	{
		View.HelpView helpView = new View.HelpView
		{
			DataContext = this,
			Owner = Application.Current.MainWindow
		};
		// The icon is set only on Windows 8 or later, and any failure to load it keeps the default
		// icon.
		if (SystemProfiler.OsVersion >= ReadableOSVersion.WindowsEight)
		{
			try
			{
				Uri uriResource = new Uri("pack://application:,,,/Resources/AlvarioSW.ico", UriKind.RelativeOrAbsolute);
				helpView.Icon = BitmapFrame.Create(uriResource);
			}
			catch (Exception)
			{
			}
		}
		// Closed reports a cleared analytics screen when the help window goes away.
		helpView.Closed += _window_Closed;
		// Escape closes the window; the links open the terms window and the privacy policy page.
		helpView.KeyDown += WindowKeyDown;
		helpView.TermsofService.MouseLeftButtonUp += GoEULAMouseLeftButtonUp;
		helpView.PrivacyPolicy.MouseLeftButtonUp += GoToPrivacyPolicyMouseLeftButtonUp;
		return helpView;
	}

	/// <summary>
	/// Closes the window, then detaches the Closed handler and clears the field so the next Show
	/// builds a new window.
	/// </summary>
	private void Close()
	{
		if (_window != null)
		{
			_window.Close();
			_window.Closed -= _window_Closed;
			_window = null;
		}
	}

	/// <summary>
	/// Does nothing if the print dialog is cancelled; otherwise it prints EulaText as one
	/// zero-margin paragraph per line, so "A\r\nB" prints as two paragraphs "A" and "B".
	/// </summary>
	private void PrintEula(object obj)
	{
		PrintDialog printDialog = new PrintDialog();
		if (printDialog.ShowDialog() != true)
		{
			return;
		}
		FlowDocument flowDocument = new FlowDocument();
		string[] array = EulaText.Replace("\r", "").Split('\n');
		foreach (string text in array)
		{
			Paragraph paragraph = new Paragraph();
			paragraph.Margin = new Thickness(0.0);
			paragraph.Inlines.Add(new Run(text));
			flowDocument.Blocks.Add(paragraph);
		}
		IDocumentPaginatorSource document = flowDocument;
		// The localized license-agreement heading is passed as the print job description.
		printDialog.PrintDocument(document.DocumentPaginator, App.CurrentApp.Locale.HWTabLicenseAgreementTopText);
	}

	/// <summary>
	/// Closes and forgets the terms window so the next request creates a new one.
	/// </summary>
	private void CloseEula(object obj)
	{
		if (windowTermsOfService != null)
		{
			windowTermsOfService.Close();
			windowTermsOfService = null;
		}
	}

	/// <summary>
	/// Fires 500 ms after the last vertical scroll and hides the scroll bar again.
	/// </summary>
	private void HideSCroll(object state)
	{
		WindowsScrollBarVisibility = ScrollBarVisibility.Hidden;
	}

	/// <summary>
	/// Each vertical scroll shows the bar and restarts the 500 ms one-shot countdown, so scrolls at
	/// 0 ms and 300 ms hide it at 800 ms; changes with no vertical movement are ignored.
	/// </summary>
	public void ScrollChanged(object sender, ScrollChangedEventArgs e)
	{
		if (e.VerticalChange != 0.0)
		{
			WindowsScrollBarVisibility = ScrollBarVisibility.Visible;
			_timerHideScroll.Change(500, -1);
		}
	}

	/// <summary>
	/// Closes the help window first, then shows onboarding over the main shell; any exception is
	/// swallowed, so the command never throws.
	/// </summary>
	private void ShowOnboarding(object parameter)
	{
		try
		{
			Close();
			new Onboarding.OnboardingResolver().ShowOnboarding(MainWindowHelper.Current.MainShellView, false);
		}
		catch
		{
		}
	}

	private void OpenLegacySupportLink(object parameter)
	{
		AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ScreenHelp, CategoryAnalytics.TabHelp, ActionAnalytics.Help_ActLegacySupport);
		if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("LegacySupport")))
		{
			CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.IDS_FAIL_LAUNCH_BROWSER, Application.Current.MainWindow);
		}
	}

	/// <summary>
	/// Only the first newly selected item counts, and only when it is a TabItem; the event label
	/// depends on the tab's Name, and other tabs send nothing.
	/// </summary>
	public void TabCtrlMain_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (e.AddedItems.Count <= 0 || !(e.AddedItems[0] is TabItem tabItem))
		{
			return;
		}
		string name = tabItem.Name;
		if (!(name == "TabItem_Activation"))
		{
			if (name == "TabItem_About")
			{
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ScreenHelp, CategoryAnalytics.TabHelp, ActionAnalytics.Help_Rate, "ActivTab");
			}
		}
		else
		{
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ScreenHelp, CategoryAnalytics.TabHelp, ActionAnalytics.Help_Rate, "AboutTab");
		}
	}
}
