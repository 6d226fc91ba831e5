/*
 * Drives the pre-uninstall survey window. Picking a reason through SurveyEnum moves the focus
 * flags the view binds to. Continue is enabled once the reason's numeric value is non-zero; it
 * reports the reason and exits with code 0, while Cancel reports cancellation and exits with code
 * 1. Sign-me-up asks the IDataErrorInfo indexer to validate the typed email through a pair of
 * private flags and, for two of the reasons, sends the address to SurveyEmailUrl on a separate
 * thread.
 */
namespace InstallerExtensions.ViewModel;
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Analytics;
using Enums;
using ValidationRules;

public class BeforeUninstallViewModel : ViewModelBase, IDataErrorInfo {
	/// <summary>
	/// Always empty, so errors surface only per property, through the indexer.
	/// </summary>
	public string Error { get; } = string.Empty;
	private bool isFocusBuyWithOf;
	private bool isFocusCancel;
	private bool isFocusContinue = true;
	private bool isFocusYourEmail = true;
	/// <summary>
	/// Latches after the first offer click, so engaged event 1 goes out once per view model.
	/// </summary>
	private bool isSendBuyWithOfAction;
	private bool isSendEmailDidnotSolveMyProblem;
	private bool isSendEmailTooComplicated;
	private string? yourEmail;

	public BeforeUninstallViewModel() {
		CancelCommand = new CommandModel(CancelAction);
		SignMeUpCommand = new CommandModel(SignMeUpAction);
		BuyWithOfCommand = new CommandModel(BuyWithOfAction);
		ContinueCommand = new CommandModel(ContinueAction, CanContinue);
	}

	public ICommand BuyWithOfCommand { get; set; }
	public ICommand CancelCommand { get; set; }
	public ICommand ContinueCommand { get; set; }

	public bool IsFocusBuyWithOf {
		get => this.isFocusBuyWithOf;
		set {
			this.isFocusBuyWithOf = value;
			this.RaisePropertyChanged(nameof(this.IsFocusBuyWithOf));
		}
	}

	public bool IsFocusCancel {
		get => this.isFocusCancel;
		set {
			this.isFocusCancel = value;
			this.RaisePropertyChanged(nameof(this.IsFocusCancel));
		}
	}

	public bool IsFocusContinue {
		get => this.isFocusContinue;
		set {
			this.isFocusContinue = value;
			this.RaisePropertyChanged(nameof(this.IsFocusContinue));
		}
	}

	public bool IsFocusYourEmail {
		get => this.isFocusYourEmail;
		set {
			this.isFocusYourEmail = value;
			this.RaisePropertyChanged(nameof(this.IsFocusYourEmail));
		}
	}

	public bool IsSendEmailDidnotSolveMyProblem {
		get => this.isSendEmailDidnotSolveMyProblem;
		set {
			this.isSendEmailDidnotSolveMyProblem = value;
			this.RaisePropertyChanged(nameof(this.IsSendEmailDidnotSolveMyProblem));
		}
	}

	public bool IsSendEmailTooComplicated {
		get => this.isSendEmailTooComplicated;
		set {
			this.isSendEmailTooComplicated = value;
			this.RaisePropertyChanged(nameof(this.IsSendEmailTooComplicated));
		}
	}

	public ICommand SignMeUpCommand { get; set; }

	/// <summary>
	/// Where the address the user typed is sent: the "SurveyEmailUrl" app setting, else this machine.
	/// </summary>
	public static string SurveyEmailUrl { get; set; } = ConfigurationManager.AppSettings["SurveyEmailUrl"] ?? "http://localhost/survey/email";

	/// <summary>
	/// The initializer bypasses the setter, so SetSurveyState does not run for this starting value.
	/// </summary>
	private UninstallSurveyEnum surveyEnum = UninstallSurveyEnum.NoneOfTheAbove;

	public UninstallSurveyEnum SurveyEnum {
		get => this.surveyEnum;
		set {
			this.surveyEnum = value;
			this.RaisePropertyChanged(nameof(this.SurveyEnum));
			this.SetSurveyState(value);
		}
	}

	public string? YourEmail {
		get => this.yourEmail;
		set {
			this.yourEmail = value;
			this.RaisePropertyChanged(nameof(this.YourEmail));
		}
	}

	/// <summary>
	/// Set by SignMeUpAction to let the indexer run one validation; YourEmailIsValidated carries
	/// the outcome back.
	/// </summary>
	private bool IsCanValidateYourEmail { get; set; }
	private bool YourEmailIsValidated { get; set; }

	public string this[string columnName] {
		get {
			string result = string.Empty;
			if (columnName != null) {
				if (columnName == nameof(this.YourEmail)) {
					// The flag is cleared before validating, so queries raised by the notification
					// below fall through and do not validate again.
					if (this.IsCanValidateYourEmail) {
						this.IsCanValidateYourEmail = false;
						System.Windows.Controls.ValidationResult validation = new EmailValidationRule().Validate(this.YourEmail, null);
						this.RaisePropertyChanged(nameof(this.YourEmail));
						// The outcome is assigned after the re-raise, so a nested query that marks
						// the email validated cannot overwrite a failure; a non-empty string flags
						// the field in error.
						if (validation.IsValid == false) {
							this.YourEmailIsValidated = false;
							return "Valid";
						}
					}
					this.YourEmailIsValidated = true;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// A synchronous GET with the query appended after a question mark; it returns the response
	/// body, or null when no stream comes back, and lets request failures propagate to the caller.
	/// </summary>
	public string? Get(string uri, string query) {
		Stream? dataStream = WebRequest.Create(uri + "?" + query).GetResponse().GetResponseStream();
		return dataStream != null ? new StreamReader(dataStream).ReadToEnd() : null;
	}

	private void BuyWithOfAction(object obj) {
		this.IsFocusCancel = true;
		// The link opens on every click and focus moves to Cancel, but analytics fire only once.
		_ = HelpfulLinkClass.SafeStartBrowserLink(TdsLinks.GetBuyUninstallOfferLink());
		if (this.isSendBuyWithOfAction == false) {
			this.isSendBuyWithOfAction = true;
			AnalyticsDynamicTracker analyticsTracker = new();
			analyticsTracker.EngagedEvent(1);
		}
	}

	private void CancelAction(object obj) {
		AnalyticsDynamicTracker analytics = new();
		analytics.CanceledEvent();

		if (Application.Current == null) return;
		Application.Current.Shutdown(1);
	}

	/// <summary>
	/// Reasons whose numeric value is zero keep Continue disabled.
	/// </summary>
	private bool CanContinue(object obj) => (int)SurveyEnum != 0;

	private void ContinueAction(object obj) {
		AnalyticsDynamicTracker analytics = new();
		// The reason's numeric value is sent as the started-event id.
		analytics.StartedEvent((int)SurveyEnum);

		Application? current = Application.Current;
		current?.Shutdown(0);
	}

	private void SendEmail() {
		try {
			Thread thread = new(() => {
				try {
					_ = this.Get(SurveyEmailUrl, "email=" + Uri.EscapeDataString(this.YourEmail ?? string.Empty));
				}
				catch {
				}
			});
			// A foreground thread keeps the process alive until the request ends, even if the
			// application has already been shut down.
			thread.IsBackground = false;
			thread.Start();
		}
		catch (Exception) {
		}
	}

	private void SetSurveyState(UninstallSurveyEnum value) {
		switch (value) {
			case UninstallSurveyEnum.None:
				break;
			case UninstallSurveyEnum.DidnotSolveMyProblem:
				this.IsFocusYourEmail = true;
				break;
			case UninstallSurveyEnum.TooExpensive:
				this.IsFocusBuyWithOf = true;
				break;
			case UninstallSurveyEnum.TooComplicated:
				this.IsFocusYourEmail = true;
				break;
			case UninstallSurveyEnum.NoneOfTheAbove:
				// Dropping the flag and raising it again at idle priority gives the view a fresh
				// false-to-true change after the selection has been processed, even when Continue
				// already had focus.
				this.IsFocusContinue = false;
				Application? current = Application.Current;
				if (current == null) break;
				_ = current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
					this.IsFocusContinue = true;
				}));
				break;
			default:
				// Values outside the enum's named members throw.
				throw new ArgumentOutOfRangeException(nameof(value), value, null);
		}
	}

	private void SignMeUpAction(object obj) {
		this.IsCanValidateYourEmail = true;
		// Raising the change makes the binding query the indexer, which reads the flag just set.
		// The check below then sees that outcome, or the earlier value if no query happened.
		this.RaisePropertyChanged(nameof(this.YourEmail));
		if (this.YourEmailIsValidated == true) {
			this.IsFocusContinue = true;
			AnalyticsDynamicTracker analyticsTracker = new();
			// Only the two email reasons send anything: TooComplicated reports engaged id 2 and
			// DidnotSolveMyProblem id 3, and each raises its sent flag for the view.
			switch (this.SurveyEnum) {
				case UninstallSurveyEnum.None:
				case UninstallSurveyEnum.TooExpensive:
				case UninstallSurveyEnum.NoneOfTheAbove:
					break;
				case UninstallSurveyEnum.DidnotSolveMyProblem:
					this.SendEmail();
					this.IsSendEmailDidnotSolveMyProblem = true;
					analyticsTracker.EngagedEvent(3);
					break;
				case UninstallSurveyEnum.TooComplicated:
					this.SendEmail();
					this.IsSendEmailTooComplicated = true;
					analyticsTracker.EngagedEvent(2);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		else this.IsFocusYourEmail = true;
	}
}
