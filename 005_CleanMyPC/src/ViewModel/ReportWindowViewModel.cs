/*
 * Drives the feedback and crash-report window: it holds the bound form fields, validates them,
 * manages attachments, sends the report and decides what happens afterwards. The constructor sets
 * the caption set for the feedback type, wires the commands, loads preferences, logs and system
 * info, and then restores any saved form. Sending goes from SendFeedback, after validation and
 * attachment checks, to a synchronous SentryManager call, and then straight into
 * FeedbackFrameworkOnSendReportCompleted with a success or failure flag. That handler reads the
 * shared flags IsCancel, IsRestart, _wasCanceled and _isInBackground to choose between closing,
 * restarting, re-subscribing or showing a retry dialog. SaveFormDetailed is the single place the
 * form is persisted, and _isSaved lets it write only once per instance.
 */
using CleanMyPC.Common;
using CleanMyPC.View;
using DevMateKit.DMFeedback.API;
using DevMateKit.DMFeedback.API.Args;
using DevMateKit.DMFeedback.Data;
using DevMateKit.DMFramework.UI.Common;
using DevMateKit.DMFramework.UI.Common.ValidationRules;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.SentryRaven;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.MessageManager;
using Alvario.Modules.Logging;
using Alvario.Modules.Logging.Loggers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Common.Helpers;

namespace CleanMyPC.ViewModel
{
	public class ReportWindowViewModel : ViewModelBase, IDataErrorInfo, IDisposable
	{
		/// <summary>
		/// 5 MiB, which is 5 × 1024 × 1024 = 5,242,880 bytes. The attachment size checks below
		/// compute the same limit inline as 5.0 * Math.Pow(1024, 2).
		/// </summary>
		private const long MAX_FILE_SIZE = 5L * 1024 * 1024;

		/// <summary>
		/// 5000 ms. The timer field is built with the same interval written inline.
		/// </summary>
		private const long TIME_TO_SHOW_SEND_IN_BACKGROUND = 5000L;

		/// <summary>
		/// Starts unsignaled, so ShowFormRestoredMessage blocks its worker thread until the event
		/// is Set; only then does the restored-form message box appear.
		/// </summary>
		private readonly AutoResetEvent _contentRendered = new AutoResetEvent(initialState: false);

		/// <summary>
		/// The window this model serves. It is closed after a successful send, a failed background
		/// send, the disconnected message, or the Discard/Save choices of the failure dialog.
		/// </summary>
		private readonly Window _parentDmUpdatesWindow;

		/// <summary>
		/// Started in SendFeedback. Its Elapsed handler stops it first, so it fires once, 5 s after
		/// a send begins, and then reveals the send-in-background option.
		/// </summary>
		private readonly System.Timers.Timer timer = new System.Timers.Timer(5000.0);

		private string _descriptionTitle;

		private string _exceptionText;

		private string _feedBackTitleDescription;

		private string _formDescription;

		private string _formTitle;

		private string _headTitle;

		/// <summary>
		/// Chooses the failure branch in the completion handler: when true, a failed send is saved
		/// silently and the window closes instead of showing the retry dialog.
		/// </summary>
		private bool _isInBackground;

		/// <summary>
		/// Once SaveFormDetailed has written the form, this stays true and every later save call
		/// returns early.
		/// </summary>
		private bool _isSaved;

		private bool _isSending;

		private bool _isSendPrivateInfo;

		private bool _isVisibilityComboBox;

		private bool _isVisibilitySendNRestart;

		private string _logs;

		private string _preferences;

		private int _ratingLevel;

		private string _sendReportText;

		private bool _shouldFocusFeedbackText;

		private bool _shouldFocusSendButton;

		private bool _shouldFocusUserEmail;

		private bool _shouldFocusUserName;

		private bool _showSendInBackGround;

		private string _systemInfo;

		private string _textPlaceholder;

		/// <summary>
		/// Set by SaveForm when the window is closed while a send is running, so the resulting
		/// failure is saved without showing the retry dialog.
		/// </summary>
		private bool _wasCanceled;

		private string _windowsTitle;

		/// <summary>
		/// The crash being reported, or null for plain feedback. It is passed as is to
		/// SentryManager.Send.
		/// </summary>
		private Exception exception;

		private System.Collections.ObjectModel.ObservableCollection<AttachedFile> _attachedFiles = new System.Collections.ObjectModel.ObservableCollection<AttachedFile>();

		private bool _canAttachFile = true;

		private string _feedbackText = string.Empty;

		private string _headImageSource = "ImageFeedBackLogoCrash";

		private FeedbackTypes _itemsTypeFeedBack = FeedbackTypes.Feedback;

		private bool _sendAnonymousInfo = true;

		private string _userEmail = string.Empty;

		private string _userName = string.Empty;

		/// <summary>
		/// The three *Changed flags make the indexer report an empty or invalid field only after
		/// the user has touched it, so a freshly opened form shows no errors.
		/// </summary>
		protected bool feedbackTextChanged;

		/// <summary>
		/// Owns the SendReportCompleted subscription. The cancel branch of the completion handler
		/// replaces it with a new instance and re-subscribes.
		/// </summary>
		private FeedbackFramework feedbackFrameworkGlobal = new FeedbackFramework();

		protected bool userEmailChanged;

		protected bool userNameChanged;

		/// <summary>
		/// Adding or removing items goes through AttachedFilesOnCollectionChanged, which is hooked
		/// to the initial collection in the constructor; a collection assigned here is not hooked.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<AttachedFile> AttachedFiles
		{
			get
			{
				return _attachedFiles;
			}
			set
			{
				_attachedFiles = value;
				RaisePropertyChanged("AttachedFiles");
			}
		}

		public System.Windows.Input.ICommand AttachFileCommand
		{
			get;
			set;
		}

		public bool CanAttachFile
		{
			get
			{
				return _canAttachFile;
			}
			set
			{
				_canAttachFile = value;
				RaisePropertyChanged("CanAttachFile");
			}
		}

		public System.Windows.Input.ICommand CancelFeedbackCommand
		{
			get;
			set;
		}

		public System.Windows.Input.ICommand DeleteAttachedFileCommand
		{
			get;
			set;
		}

		public string DescriptionTitle
		{
			get
			{
				return _descriptionTitle;
			}
			set
			{
				_descriptionTitle = value;
				RaisePropertyChanged("DescriptionTitle");
			}
		}

		/// <summary>
		/// Passes a null column name to the indexer. Null matches none of the field checks, so this
		/// returns null in every case.
		/// </summary>
		public string Error
		{
			get
			{
				return this[null];
			}
		}

		public string ExceptionText
		{
			get
			{
				return _exceptionText;
			}
			set
			{
				_exceptionText = value;
				RaisePropertyChanged("ExceptionText");
			}
		}

		/// <summary>
		/// Marks the text as touched for validation, and asks CommandManager to re-run
		/// CanSendFeedback so the send buttons follow the new text.
		/// </summary>
		public string FeedbackText
		{
			get
			{
				return _feedbackText;
			}
			set
			{
				_feedbackText = value;
				RaisePropertyChanged("FeedbackText");
				feedbackTextChanged = true;
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public System.Windows.Input.ICommand FeedbackTextLostFocusCommand
		{
			get;
			set;
		}

		public string FormDescription
		{
			get
			{
				return _formDescription;
			}
			set
			{
				_formDescription = value;
				RaisePropertyChanged("FormDescription");
			}
		}

		public string FormTitle
		{
			get
			{
				return _formTitle;
			}
			set
			{
				_formTitle = value;
				RaisePropertyChanged("FormTitle");
			}
		}

		public string HeadImageSource
		{
			get
			{
				return _headImageSource;
			}
			set
			{
				if (value != _headImageSource)
				{
					_headImageSource = value;
					RaisePropertyChanged("HeadImageSource");
				}
			}
		}

		public string HeadTitle
		{
			get
			{
				return _headTitle;
			}
			set
			{
				_headTitle = value;
				RaisePropertyChanged("HeadTitle");
			}
		}

		public string HeadTitleDescription
		{
			get
			{
				return _feedBackTitleDescription;
			}
			set
			{
				_feedBackTitleDescription = value;
				RaisePropertyChanged("HeadTitleDescription");
			}
		}

		public bool IsCloseOK
		{
			get;
			set;
		}

		/// <summary>
		/// Also raises IsVisibilitySendNRestart because that getter reads _isSending. Attaching is
		/// disabled while sending and re-enabled afterwards only below five files (4 files gives
		/// true, 5 gives false), which matches the limit in AttachedFilesOnCollectionChanged.
		/// </summary>
		public bool IsSending
		{
			get
			{
				return _isSending;
			}
			set
			{
				_isSending = value;
				RaisePropertyChanged("IsSending");
				RaisePropertyChanged("IsVisibilitySendNRestart");
				if (value)
				{
					CanAttachFile = false;
				}
				else
				{
					CanAttachFile = AttachedFiles.Count < 5;
				}
			}
		}

		public bool IsSendPrivateInfo
		{
			get
			{
				return _isSendPrivateInfo;
			}
			set
			{
				_isSendPrivateInfo = value;
				RaisePropertyChanged("IsSendPrivateInfo");
			}
		}

		public bool IsVisibilityComboBox
		{
			get
			{
				return _isVisibilityComboBox;
			}
			set
			{
				_isVisibilityComboBox = value;
				RaisePropertyChanged("IsVisibilityComboBox");
			}
		}

		/// <summary>
		/// The stored flag is combined with _isSending, so the Send-and-Restart button is hidden
		/// for as long as a send is running.
		/// </summary>
		public bool IsVisibilitySendNRestart
		{
			get
			{
				return _isVisibilitySendNRestart && !_isSending;
			}
			set
			{
				_isVisibilitySendNRestart = value;
				RaisePropertyChanged("IsVisibilitySendNRestart");
			}
		}

		/// <summary>
		/// Every assignment, including the restore in LoadForm, re-applies the titles, image and
		/// button caption through SetItemsTypeFeedBack.
		/// </summary>
		public FeedbackTypes ItemsTypeFeedBack
		{
			get
			{
				return _itemsTypeFeedBack;
			}
			set
			{
				_itemsTypeFeedBack = value;
				RaisePropertyChanged("ItemsTypeFeedBack");
				SetItemsTypeFeedBack(_itemsTypeFeedBack);
			}
		}

		/// <summary>
		/// Builds a new dictionary on each read from the current locale. It offers only the three
		/// user-selectable types; the crash types are set from code.
		/// </summary>
		public Dictionary<FeedbackTypes, string> ItemsTypeFeedBackWithCaptions
		{
			get
			{
				return new Dictionary<FeedbackTypes, string>
				{
					{ FeedbackTypes.Feedback, App.CurrentApp.Locale.Feedback_FeedbackTypes },
					{ FeedbackTypes.BugReport, App.CurrentApp.Locale.BugReport_FeedbackTypes },
					{ FeedbackTypes.SupportRequest, App.CurrentApp.Locale.SupportRequest_FeedbackTypes }
				};
			}
		}

		public string LogFilePath
		{
			get;
			set;
		}

		public string Logs
		{
			get
			{
				return _logs;
			}
			set
			{
				_logs = value;
				RaisePropertyChanged("Logs");
			}
		}

		public string Preferences
		{
			get
			{
				return _preferences;
			}
			set
			{
				_preferences = value;
				RaisePropertyChanged("Preferences");
			}
		}

		public int RatingLevel
		{
			get
			{
				return _ratingLevel;
			}
			set
			{
				_ratingLevel = value;
				RaisePropertyChanged("RatingLevel");
			}
		}

		public System.Windows.Input.ICommand SaveFormCommand
		{
			get;
			set;
		}

		public System.Windows.Input.ICommand SendAndResrtartCommand
		{
			get;
			set;
		}

		/// <summary>
		/// Reads the stored privacy setting on every get. The setter ignores its value and only
		/// raises the notification, so the view re-reads the setting.
		/// </summary>
		public bool SendAnonymousInfo
		{
			get
			{
				return UserSettings.Current.PrivacyShareSystemInfo;
			}
			set
			{
				RaisePropertyChanged("SendAnonymousInfo");
			}
		}

		public System.Windows.Input.ICommand SendFeedbackCommand
		{
			get;
			set;
		}

		public string SendReportText
		{
			get
			{
				return _sendReportText;
			}
			set
			{
				_sendReportText = value;
				RaisePropertyChanged("SendReportText");
			}
		}

		public bool ShouldFocusFeedbackText
		{
			get
			{
				return _shouldFocusFeedbackText;
			}
			set
			{
				_shouldFocusFeedbackText = value;
				RaisePropertyChanged("ShouldFocusFeedbackText");
			}
		}

		public bool ShouldFocusSendButton
		{
			get
			{
				return _shouldFocusSendButton;
			}
			set
			{
				_shouldFocusSendButton = value;
				RaisePropertyChanged("ShouldFocusSendButton");
			}
		}

		public bool ShouldFocusUserEmail
		{
			get
			{
				return _shouldFocusUserEmail;
			}
			set
			{
				_shouldFocusUserEmail = value;
				RaisePropertyChanged("ShouldFocusUserEmail");
			}
		}

		public bool ShouldFocusUserName
		{
			get
			{
				return _shouldFocusUserName;
			}
			set
			{
				_shouldFocusUserName = value;
				RaisePropertyChanged("ShouldFocusUserName");
			}
		}

		public bool ShowSendInBackGround
		{
			get
			{
				return _showSendInBackGround;
			}
			set
			{
				_showSendInBackGround = value;
				RaisePropertyChanged("ShowSendInBackGround");
			}
		}

		public System.Windows.Input.ICommand SubPastedCommand
		{
			get;
			set;
		}

		public string SystemInfo
		{
			get
			{
				return _systemInfo;
			}
			set
			{
				_systemInfo = value;
				RaisePropertyChanged("SystemInfo");
			}
		}

		public string TextPlaceholder
		{
			get
			{
				return _textPlaceholder;
			}
			set
			{
				_textPlaceholder = value;
				RaisePropertyChanged("TextPlaceholder");
			}
		}

		/// <summary>
		/// Unlike UserName and FeedbackText, this setter does not mark the field as touched;
		/// UserEmailLostFocus and SendFeedback do that.
		/// </summary>
		public string UserEmail
		{
			get
			{
				return _userEmail;
			}
			set
			{
				_userEmail = value;
				RaisePropertyChanged("UserEmail");
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public System.Windows.Input.ICommand UserEmailLostFocusCommand
		{
			get;
			set;
		}

		/// <summary>
		/// Marks the name as touched, so a later empty value is reported by the indexer. The
		/// restore in LoadForm also goes through here.
		/// </summary>
		public string UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				_userName = value;
				RaisePropertyChanged("UserName");
				userNameChanged = true;
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public System.Windows.Input.ICommand UserNameLostFocusCommand
		{
			get;
			set;
		}

		public string WindowsTitle
		{
			get
			{
				return _windowsTitle;
			}
			set
			{
				_windowsTitle = value;
				RaisePropertyChanged("WindowsTitle");
			}
		}

		/// <summary>
		/// Set by CancelFeedback so that the next completion is treated as a cancel rather than a
		/// failure; the completion handler clears it.
		/// </summary>
		private bool IsCancel
		{
			get;
			set;
		}

		/// <summary>
		/// Set by SendAndResrtart; a successful completion then calls Restart instead of closing
		/// the window.
		/// </summary>
		private bool IsRestart
		{
			get;
			set;
		}

		/// <summary>
		/// Rules, in order: the crash types never report errors, and with system-info sharing off
		/// nothing is reported either. Otherwise a touched empty name, a touched email that
		/// EmailValidationRule rejects, or touched empty text each returns its localized error; any
		/// other column gives null.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				if (ItemsTypeFeedBack == FeedbackTypes.Assistance || ItemsTypeFeedBack == FeedbackTypes.SpotIssueSilentStop)
				{
					return null;
				}
				if (!UserSettings.Current.PrivacyShareSystemInfo)
				{
					return null;
				}
				if (columnName == "UserName" && userNameChanged && string.IsNullOrEmpty(UserName))
				{
					return App.CurrentApp.Locale.Error_Name;
				}
				if (columnName == "UserEmail" && userEmailChanged && !new EmailValidationRule().Validate(UserEmail, null).IsValid)
				{
					return App.CurrentApp.Locale.Error_Email;
				}
				if (columnName == "FeedbackText" && feedbackTextChanged && string.IsNullOrEmpty(FeedbackText))
				{
					return App.CurrentApp.Locale.Error_Message;
				}
				return null;
			}
		}

		/// <summary>
		/// Order matters here: the feedback type is set before LoadForm, so LoadForm's type checks
		/// and the captions are in place before saved values are restored.
		/// </summary>
		public ReportWindowViewModel(CleanMyPcWindowBase dmFeedBackWindow, FeedbackTypes feedbacktype, Exception exception = null)
		{
			if (exception != null)
			{
				this.exception = exception;
			}
			// For the two crash types the app-wide DontReportCrash flag is set.
			if (feedbacktype == FeedbackTypes.Assistance || feedbacktype == FeedbackTypes.SpotIssueSilentStop)
			{
				App.DontReportCrash = true;
			}
			DevMateCmpc.Current.CheckDevMate();
			_parentDmUpdatesWindow = dmFeedBackWindow;
			// Closing the main window cancels any send in progress on the current framework
			// instance, which the delegate reads from the field at call time.
			System.Windows.Application.Current.MainWindow.Closing += delegate
			{
				feedbackFrameworkGlobal.CancelSendingFeedback();
			};
			timer.Elapsed += delegate
			{
				timer.Stop();
				ShowSendInBackGround = true;
			};
			feedbackFrameworkGlobal.SendReportCompleted += FeedbackFrameworkOnSendReportCompleted;
			ItemsTypeFeedBack = feedbacktype;
			SubPastedCommand = new DelegateCommand(SubPasted);
			// Both sends follow CommandManager, which the form's setters requery, so they come on once
			// the form is complete.
			SendFeedbackCommand = new CommandModel(SendFeedback, CanSendFeedback);
			CancelFeedbackCommand = new DelegateCommand(CancelFeedback);
			SendAndResrtartCommand = new CommandModel(SendAndResrtart, CanSendFeedback);
			AttachFileCommand = new DelegateCommand(AttachFile);
			DeleteAttachedFileCommand = new DelegateCommand(DeleteAttachedFile);
			UserNameLostFocusCommand = new DelegateCommand(UserNameLostFocus);
			UserEmailLostFocusCommand = new DelegateCommand(UserEmailLostFocus);
			FeedbackTextLostFocusCommand = new DelegateCommand(FeedbackTextLostFocus);
			SaveFormCommand = new DelegateCommand(SaveForm);
			ExceptionText = ((exception != null) ? exception.ToString() : string.Empty);
			_attachedFiles.CollectionChanged += AttachedFilesOnCollectionChanged;
			FeedbackFramework feedbackManager = new FeedbackFramework();
			// The log archive is built on a pool thread, and any exception is swallowed. Until
			// that work item finishes, or when analytics sharing is off, LogFilePath stays null.
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					if (AnalyticsTracker.Current.PrivacyShareSystemInfo)
					{
						LogFilePath = LastLog();
					}
				}
				catch (Exception)
				{
				}
			});
			// Preferences, logs and system info come from a separate local FeedbackFramework, not
			// from the instance that sends.
			Preferences = feedbackManager.LoadPreferences();
			Logs = feedbackManager.LoadLogs();
			SystemInfo = feedbackManager.LoadSystemInfo();
			if (UserSettings.Current.PrivacyShareSystemInfo)
			{
				IsSendPrivateInfo = true;
			}
			else
			{
				IsSendPrivateInfo = false;
			}
			// Runs last, so restored values go through the setters and their notifications after
			// every command and caption is ready.
			LoadForm();
		}

		/// <summary>
		/// Standard dispose pattern. It releases only the wait handle and the timer; event
		/// subscriptions stay in place.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_contentRendered.Dispose();
				timer.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Single-file picker. A file is added only if it is at most 5 MiB and its full path is not
		/// already attached; a duplicate is skipped without a message. For example, a 6 MiB file is
		/// not added and the "too large" box names it.
		/// </summary>
		private void AttachFile(object obj)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			openFileDialog.RestoreDirectory = true;
			bool? flag = openFileDialog.ShowDialog();
			if (flag.HasValue && flag == true)
			{
				FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
				string name = Path.GetFileName(openFileDialog.FileName);
				if ((double)fileInfo.Length <= 5.0 * Math.Pow(1024.0, 2.0) && !AttachedFiles.Any((AttachedFile af) => af.FilePath == openFileDialog.FileName))
				{
					AttachedFiles.Add(new AttachedFile
					{
						FileName = name,
						FilePath = openFileDialog.FileName
					});
				}
				if (fileInfo.Length > 5.0 * Math.Pow(1024.0, 2.0))
				{
					new DMMessageBox(string.Format(App.CurrentApp.Locale.Error_FileIssue_Large, name), string.Empty, MessageBoxButton.OK, MessageBoxImage.Exclamation)
					{
						YesButtonText = App.CurrentApp.Locale.ButtonTitle_OK
					}.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Marks the cancel before asking the framework to stop, so the completion handler takes
		/// its cancel branch.
		/// </summary>
		private void CancelFeedback(object obj)
		{
			IsCancel = true;
			feedbackFrameworkGlobal.CancelSendingFeedback();
		}

		/// <summary>
		/// The crash types can always be sent. With sharing off only non-empty text is needed.
		/// Otherwise name, email and text must all be non-empty and the email must pass
		/// EmailValidationRule; for example, name "A", email "a@b", text "hi" is sent only if that
		/// rule accepts "a@b".
		/// </summary>
		private bool CanSendFeedback(object obj)
		{
			if (ItemsTypeFeedBack == FeedbackTypes.Assistance || ItemsTypeFeedBack == FeedbackTypes.SpotIssueSilentStop)
			{
				return true;
			}
			ValidationResult validationResult = new EmailValidationRule().Validate(UserEmail, null);
			if (!UserSettings.Current.PrivacyShareSystemInfo)
			{
				return !string.IsNullOrEmpty(FeedbackText);
			}
			if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(UserEmail) && !string.IsNullOrEmpty(FeedbackText))
			{
				return validationResult.IsValid;
			}
			return false;
		}

		/// <summary>
		/// Writes every file under path, recursing into subfolders after the files, as entries of
		/// the given zip stream. folderOffset is the number of leading characters cut from each
		/// full path to form the entry name, which ZipEntry.CleanName then turns into zip form; for
		/// example, "C:\logs\a\b.txt" with offset 8 becomes "a/b.txt". Folders without files add no
		/// entries.
		/// </summary>
		private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
		{
			string[] files = Directory.GetFiles(path);
			foreach (string filePath in files)
			{
				FileInfo fileInfo = new FileInfo(filePath);
				ZipEntry zipEntry = new ZipEntry(ZipEntry.CleanName(filePath.Substring(folderOffset)));
				zipEntry.DateTime = fileInfo.LastWriteTime;
				zipEntry.Size = fileInfo.Length;
				zipStream.PutNextEntry(zipEntry);
				byte[] buffer = new byte[4096];
				using (FileStream source = File.OpenRead(filePath))
				{
					// Copies through a 4 KB buffer, so a file is never loaded whole into memory.
					StreamUtils.Copy(source, zipStream, buffer);
				}
				zipStream.CloseEntry();
			}
			string[] directories = Directory.GetDirectories(path);
			foreach (string subfolder in directories)
			{
				CompressFolder(subfolder, zipStream, folderOffset);
			}
		}

		/// <summary>
		/// obj is the FileId string that AttachedFilesOnCollectionChanged assigned. An unknown or
		/// null id leaves the list unchanged.
		/// </summary>
		private void DeleteAttachedFile(object obj)
		{
			if (obj != null)
			{
				string id = obj.ToString();
				AttachedFile attachedFile = AttachedFiles.FirstOrDefault((AttachedFile af) => af.FileId == id);
				if (attachedFile != null)
				{
					bool flag = AttachedFiles.Remove(attachedFile);
				}
			}
		}

		/// <summary>
		/// Three outcomes: success saves the form, records a clean finish and restarts or closes
		/// the window; a user cancel swaps in a fresh FeedbackFramework; any other failure either
		/// saves and closes (background) or offers the retry dialog.
		/// </summary>
		private void FeedbackFrameworkOnSendReportCompleted(object sender, SendFeedbackCompletedEventArgs sendFeedbackCompletedEventArgs)
		{
			if (System.Windows.Application.Current != null)
			{
				// Clears IsSending asynchronously at Send priority, so this may run before or
				// after the rest of the handler; exceptions from it are swallowed.
				DispatcherOperation dispatcherOperation = System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)delegate
				{
					try
					{
						IsSending = false;
					}
					catch
					{
					}
				});
			}
			if (sendFeedbackCompletedEventArgs.Successful)
			{
				Trace.TraceInformation("Feedback sent");
				// A successful save stores no description, so the next opening starts with an
				// empty text.
				SaveFormDetailed(successful: true);
				IsCloseOK = true;
				try
				{
					UserSettings.Current.LastTimeFinishedOk = true;
					// Persisting the settings is best effort: a failure to save them does not stop
					// the restart or close.
					UserSettings.Current.Save(true);
				}
				catch
				{
				}
				if (IsRestart)
				{
					Restart();
				}
				else if (System.Windows.Application.Current != null)
				{
					System.Windows.Application.Current.Dispatcher.Invoke(delegate
					{
						_parentDmUpdatesWindow.Close();
					});
				}
				return;
			}
			if (IsCancel)
			{
				IsCancel = false;
				// The old instance is unhooked and replaced, and the new one is hooked on the UI
				// thread, so the next send reports through a clean subscription.
				feedbackFrameworkGlobal.SendReportCompleted -= FeedbackFrameworkOnSendReportCompleted;
				feedbackFrameworkGlobal = new FeedbackFramework();
				if (System.Windows.Application.Current != null)
				{
					System.Windows.Application.Current.Dispatcher.Invoke(delegate
					{
						try
						{
							feedbackFrameworkGlobal.SendReportCompleted += FeedbackFrameworkOnSendReportCompleted;
							System.Windows.Application.Current.MainWindow.Closing += delegate
							{
								feedbackFrameworkGlobal.CancelSendingFeedback();
							};
						}
						catch (Exception)
						{
						}
					});
				}
				return;
			}
			Trace.TraceError("send report canceled by user");
			timer.Stop();
			// Foreground failure: after a close-during-send (_wasCanceled) the form is saved
			// quietly; otherwise the Try again/Discard/Save dialog is shown on the UI thread.
			if (!_isInBackground)
			{
				IsSending = false;
				if (_wasCanceled)
				{
					Trace.TraceInformation("send report failed; form saved");
					SaveFormDetailed(successful: false);
				}
				else if (System.Windows.Application.Current != null)
				{
					System.Windows.Application.Current.Dispatcher.Invoke(delegate
					{
						ShowSendFailedDialog();
					});
				}
			}
			else
			{
				Trace.TraceInformation("send report failed; form saved");
				SaveFormDetailed(successful: false);
				if (System.Windows.Application.Current != null)
				{
					System.Windows.Application.Current.Dispatcher.Invoke(delegate
					{
						_parentDmUpdatesWindow.Close();
					});
				}
			}
		}

		/// <summary>
		/// Setting the text to empty and back raises two change notifications, so the binding
		/// queries the indexer again and a validation error appears as soon as focus leaves.
		/// </summary>
		private void FeedbackTextLostFocus(object obj)
		{
			string feedbackText = FeedbackText;
			FeedbackText = string.Empty;
			FeedbackText = feedbackText;
		}

		/// <summary>
		/// Flattens the exception and at most two levels of inner exceptions into one line:
		/// message, source and stack trace joined by "||", with a dash line at the start and a plus
		/// line before each inner level. A third level or deeper is dropped.
		/// </summary>
		private string FormatExceptionMessage(Exception ex)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("------------------------------------").Append(string.Empty);
			stringBuilder.Append(ex.Message);
			stringBuilder.Append("||");
			stringBuilder.Append(ex.Source);
			stringBuilder.Append("||");
			stringBuilder.Append(ex.StackTrace);
			if (ex.InnerException != null)
			{
				stringBuilder.Append("++++++++++++++++++++++++++++++++++++");
				stringBuilder.Append(ex.InnerException.Message);
				stringBuilder.Append("||");
				stringBuilder.Append(ex.InnerException.Source);
				stringBuilder.Append("||");
				stringBuilder.Append(ex.InnerException.StackTrace);
				if (ex.InnerException.InnerException != null)
				{
					stringBuilder.Append("++++++++++++++++++++++++++++++++++++");
					stringBuilder.Append(ex.InnerException.InnerException.Message);
					stringBuilder.Append("||");
					stringBuilder.Append(ex.InnerException.InnerException.Source);
					stringBuilder.Append("||");
					stringBuilder.Append(ex.InnerException.InnerException.StackTrace);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Zips the logs found in the current directory into the temp folder under a new GUID name
		/// and returns the archive path, or "NO FILE" if anything throws.
		/// </summary>
		private string LastLog()
		{
			string result = "NO FILE";
			try
			{
				LogsManager logsManager = new LogsManager(Directory.GetCurrentDirectory(), 26214400);
				result = logsManager.SaveZipLogs(Guid.NewGuid().ToString(), Path.GetTempPath());
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Restores the last saved form. flag makes only the first empty field, name before email,
		/// take focus; for example, a saved name with no email focuses the email box. Without saved
		/// data the name box is focused.
		/// </summary>
		private void LoadForm()
		{
			bool flag = false;
			FeedbackFormData feedbackFormData = new FeedbackFramework().LoadForm();
			if (feedbackFormData == null)
			{
				ShouldFocusUserName = true;
				return;
			}
			if (!string.IsNullOrEmpty(feedbackFormData.UserName))
			{
				UserName = feedbackFormData.UserName;
			}
			else if (!flag)
			{
				ShouldFocusUserName = true;
				flag = true;
			}
			if (!string.IsNullOrEmpty(feedbackFormData.UserEmail))
			{
				UserEmail = feedbackFormData.UserEmail;
			}
			else if (!flag)
			{
				ShouldFocusUserEmail = true;
				flag = true;
			}
			// The description is brought back only when the last save was a failure or came from
			// closing the window; the "restored" notice appears only for a failure.
			if (!feedbackFormData.IsSuccessful || feedbackFormData.IsFromClose)
			{
				if (!feedbackFormData.IsSuccessful)
				{
					Trace.TraceInformation("Feedback form loaded");
					// The notice runs on a task because ShowFormRestoredMessage blocks until
					// _contentRendered is signalled.
					Task task = new TaskFactory().StartNew(ShowFormRestoredMessage);
				}
				// Saved text is restored only for the three user-selectable types, so a crash
				// report never inherits it.
				if (!string.IsNullOrEmpty(feedbackFormData.Description) && (ItemsTypeFeedBack == FeedbackTypes.BugReport || ItemsTypeFeedBack == FeedbackTypes.Feedback || ItemsTypeFeedBack == FeedbackTypes.SupportRequest))
				{
					FeedbackText = feedbackFormData.Description;
					if (!flag)
					{
						ShouldFocusFeedbackText = true;
					}
					RatingLevel = feedbackFormData.Rating;
					// Restoring the type goes through its setter, so titles and button caption
					// switch to the saved type.
					ItemsTypeFeedBack = (FeedbackTypes)feedbackFormData.FeedbackType;
					if (feedbackFormData.AttachedFiles != null)
					{
						feedbackFormData.AttachedFiles.ForEach(delegate(string af)
						{
							string name = Path.GetFileName(af);
							AttachedFiles.Add(new AttachedFile
							{
								FileName = name,
								FilePath = af
							});
						});
					}
				}
				// When the text box did not take focus, the send button gets it instead.
				if (!ShouldFocusFeedbackText)
				{
					ShouldFocusSendButton = true;
				}
			}
			else if (feedbackFormData.IsSuccessful && !flag)
			{
				ShouldFocusFeedbackText = true;
			}
		}

		/// <summary>
		/// The relaunch and the Shutdown sit in finally, so they happen even if saving the settings
		/// throws. The executing assembly is started again with the /CloseCleanMyPc=1 argument and
		/// the current application then shuts down.
		/// </summary>
		private void Restart()
		{
			IsCloseOK = true;
			try
			{
				UserSettings.Current.LastTimeFinishedOk = true;
				UserSettings.Current.Save(true);
			}
			catch
			{
			}
			finally
			{
				string location = Assembly.GetExecutingAssembly().Location;
				bool flag = global::Common.HelpfulClass.SafeStartProcess(new System.Diagnostics.Process
				{
					StartInfo = 
					{
						FileName = location,
						WorkingDirectory = Path.GetDirectoryName(location),
						Arguments = "/CloseCleanMyPc=1"
					}
				});
				System.Windows.Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// Close path. A running send is cancelled and flagged through _wasCanceled so its failure
		/// is not shown; fromClose makes the save keep the description.
		/// </summary>
		private void SaveForm(object obj)
		{
			if (_isSending)
			{
				_wasCanceled = true;
				feedbackFrameworkGlobal.CancelSendingFeedback();
			}
			SaveFormDetailed(successful: true, fromClose: true);
		}

		/// <summary>
		/// SendAnonymousInfo is true for a plain successful save and otherwise follows the privacy
		/// setting. Description, rating, type and attachment paths are stored only for failed or
		/// close-time saves of the three user types; for example, (successful: true, fromClose:
		/// false) stores just name and email.
		/// </summary>
		private void SaveFormDetailed(bool successful, bool fromClose = false)
		{
			if (_isSaved)
			{
				return;
			}
			FeedbackFormData feedbackFormData = new FeedbackFormData
			{
				UserName = UserName,
				UserEmail = UserEmail,
				IsSuccessful = successful,
				SendAnonymousInfo = (successful && !fromClose || UserSettings.Current.PrivacyShareSystemInfo)
			};
			feedbackFormData.IsFromClose = fromClose;
			if ((!successful || fromClose) && !string.IsNullOrEmpty(FeedbackText) && (ItemsTypeFeedBack == FeedbackTypes.BugReport || ItemsTypeFeedBack == FeedbackTypes.Feedback || ItemsTypeFeedBack == FeedbackTypes.SupportRequest))
			{
				feedbackFormData.Description = FeedbackText;
				feedbackFormData.Rating = RatingLevel;
				feedbackFormData.FeedbackType = (int)ItemsTypeFeedBack;
				feedbackFormData.AttachedFiles = AttachedFiles.Select((AttachedFile af) => af.FilePath).ToList();
			}
			new FeedbackFramework().SaveForm(feedbackFormData);
			_isSaved = true;
		}

		/// <summary>
		/// The argument 1 only goes on to CanSendFeedback, which does not read it.
		/// </summary>
		private void SendAndResrtart(object obj)
		{
			IsRestart = true;
			SendFeedback(1);
		}

		private void SendFeedback(object obj)
		{
			// On invalid input every field is marked touched and reset to empty and back, so the
			// indexer is queried again and all current errors are shown at once.
			if (!CanSendFeedback(obj))
			{
				string userName = UserName;
				UserName = string.Empty;
				UserName = userName;
				userName = UserEmail;
				userEmailChanged = true;
				UserEmail = string.Empty;
				UserEmail = userName;
				userName = FeedbackText;
				FeedbackText = string.Empty;
				FeedbackText = userName;
				return;
			}
			// Stop (Yes) cancels the send. Continue (No) drops every attachment whose file is gone
			// and carries on.
			if (AttachedFiles.Any((AttachedFile af) => !File.Exists(af.FilePath)))
			{
				string missingFileName = Path.GetFileName(AttachedFiles.First((AttachedFile af) => !File.Exists(af.FilePath)).FilePath);
				DMMessageBox messageBox = new DMMessageBox(string.Format(App.CurrentApp.Locale.Error_FileIssue_Deleted, missingFileName), string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Exclamation)
				{
					YesButtonText = App.CurrentApp.Locale.ButtonTitle_Stop,
					NoButtonText = App.CurrentApp.Locale.ButtonTitle_Continue
				};
				messageBox.ShowDialog();
				if (messageBox.Result == MessageBoxResult.Yes)
				{
					return;
				}
				// The ids are collected into a list first, because removing items while
				// enumerating the live collection would throw.
				foreach (string item in AttachedFiles.Where((AttachedFile af) => !File.Exists(af.FilePath)).Select((AttachedFile af) => af.FileId).ToList())
				{
					DeleteAttachedFile(item);
				}
			}
			// The size is checked again at send time because a file can grow after it was
			// attached; an oversized file only shows the message and nothing is sent.
			if (AttachedFiles.Any((AttachedFile af) => new FileInfo(af.FilePath).Length > 5.0 * Math.Pow(1024.0, 2.0)))
			{
				string oversizedFileName = Path.GetFileName(AttachedFiles.First((AttachedFile af) => new FileInfo(af.FilePath).Length > 5.0 * Math.Pow(1024.0, 2.0)).FilePath);
				new DMMessageBox(string.Format(App.CurrentApp.Locale.Error_FileIssue_Large, oversizedFileName), string.Empty, MessageBoxButton.OK, MessageBoxImage.Exclamation)
				{
					YesButtonText = App.CurrentApp.Locale.ButtonTitle_Stop
				}.ShowDialog();
			}
			else
			{
				ShowSendInBackGround = false;
				IsSending = true;
				timer.Start();
				try
				{
					// Sentry gets the attachment paths plus LogFilePath as the last entry, which
					// may be an archive path, "NO FILE" or null. The call is synchronous on the
					// calling thread, and success is then reported straight to the completion
					// handler.
					SentryManager.Current.Send(exception, UserName, UserEmail, FeedbackText, AttachedFiles.Select((AttachedFile af) => af.FilePath).Concat(new[] { LogFilePath }).ToArray());
					FeedbackFrameworkOnSendReportCompleted(this, new SendFeedbackCompletedEventArgs(true));
				}
				catch (Exception ex)
				{
					LoggerBase<LoggerCmpc>.Current.LogError("Send feedback error", ex);
					if (System.Windows.Application.Current != null)
					{
						// The disconnected message also closes the window; the failure completion
						// that follows then takes its failure branch.
						System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(ShowDisconnectedMessage));
					}
					FeedbackFrameworkOnSendReportCompleted(this, new SendFeedbackCompletedEventArgs(false));
				}
			}
		}

		/// <summary>
		/// The first switch picks image, visibility and titles for user versus crash types; the
		/// second picks the send button caption. Any other type leaves the current values
		/// unchanged.
		/// </summary>
		private void SetItemsTypeFeedBack(FeedbackTypes feedbacktype)
		{
			switch (feedbacktype)
			{
			case FeedbackTypes.Feedback:
			case FeedbackTypes.BugReport:
			case FeedbackTypes.SupportRequest:
				HeadImageSource = "ImageFeedBackLogoFeedback";
				IsVisibilitySendNRestart = false;
				IsVisibilityComboBox = false;
				WindowsTitle = App.CurrentApp.Locale.WindowTitleStringValue_Feedback;
				FormTitle = App.CurrentApp.Locale.TextViewStringValue_FeedbackForm;
				FormDescription = App.CurrentApp.Locale.TextFieldStringValue_FeedbackDescription;
				HeadTitle = App.CurrentApp.Locale.FeedBackTitle;
				HeadTitleDescription = App.CurrentApp.Locale.CrashReportSecondWord;
				DescriptionTitle = App.CurrentApp.Locale.FeedBackDescriptionTitle;
				break;
			case FeedbackTypes.Assistance:
			case FeedbackTypes.SpotIssueSilentStop:
				HeadImageSource = "ImageFeedBackLogoCrash";
				IsVisibilitySendNRestart = true;
				IsVisibilityComboBox = true;
				WindowsTitle = App.CurrentApp.Locale.WindowTitleStringValue_CrashReport;
				FormTitle = App.CurrentApp.Locale.TextViewStringValue_CrashReportForm;
				FormDescription = App.CurrentApp.Locale.TextFieldStringValue_CrashReportDescription;
				HeadTitle = App.CurrentApp.Locale.CrashTitle;
				HeadTitleDescription = App.CurrentApp.Locale.CrashTitleDescription;
				DescriptionTitle = App.CurrentApp.Locale.CrashDescriptionTitle;
				break;
			}
			switch (feedbacktype)
			{
			case FeedbackTypes.Feedback:
				SendReportText = App.CurrentApp.Locale.ButtonTitle_SendFeedback;
				break;
			case FeedbackTypes.BugReport:
			case FeedbackTypes.Assistance:
			case FeedbackTypes.SpotIssueSilentStop:
				SendReportText = App.CurrentApp.Locale.ButtonTitle_SendReport;
				break;
			case FeedbackTypes.SupportRequest:
				SendReportText = App.CurrentApp.Locale.ButtonTitle_SendRequest;
				break;
			}
		}

		/// <summary>
		/// Appends the pasted text and cuts the result to 10,000 characters; for example, 9,990
		/// existing characters plus 20 pasted keep the first 10,000. A null paste leaves the text
		/// as it is, though it still counts as touched.
		/// </summary>
		private void SubPasted(object obj)
		{
			string text = FeedbackText + ((obj != null) ? obj.ToString() : null);
			if (text.Length > 10000)
			{
				text = text.Substring(0, 10000);
			}
			FeedbackText = text;
		}

		/// <summary>
		/// Marks the email as touched, which its setter does not do, then toggles the value so the
		/// error shows on focus loss.
		/// </summary>
		private void UserEmailLostFocus(object obj)
		{
			userEmailChanged = true;
			string userEmail = UserEmail;
			UserEmail = string.Empty;
			UserEmail = userEmail;
		}

		private void UserNameLostFocus(object obj)
		{
			string userName = UserName;
			UserName = string.Empty;
			UserName = userName;
		}

		/// <summary>
		/// On Add only the first new item gets a fresh GUID as FileId, which DeleteAttachedFile
		/// later matches. After any change, up to four files keep attaching enabled, so at most
		/// five files can be added through the picker.
		/// </summary>
		private void AttachedFilesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
		{
			if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				if (args.NewItems.Count == 0)
				{
					return;
				}
				AttachedFile attachedFile = args.NewItems[0] as AttachedFile;
				if (attachedFile != null)
				{
					attachedFile.FileId = Guid.NewGuid().ToString();
				}
			}
			if (_attachedFiles.Count <= 4)
			{
				CanAttachFile = true;
			}
			else
			{
				CanAttachFile = false;
			}
		}

		/// <summary>
		/// Runs on a task thread. It waits on _contentRendered, then shows the "form restored" box
		/// on the UI thread and swallows any error from it.
		/// </summary>
		private void ShowFormRestoredMessage()
		{
			bool num = _contentRendered.WaitOne();
			if (System.Windows.Application.Current != null)
			{
				System.Windows.Application.Current.Dispatcher.Invoke(delegate
				{
					try
					{
						bool? flag = new DMMessageBox(App.CurrentApp.Locale.Error_Restored, string.Empty, MessageBoxButton.OK, MessageBoxImage.Asterisk)
						{
							YesButtonText = App.CurrentApp.Locale.ButtonTitle_OK
						}.ShowDialog();
					}
					catch
					{
					}
				});
			}
		}

		/// <summary>
		/// Invoked on the UI thread from SendFeedback. It shows the Disconnected message over the
		/// main shell when one exists, then closes the feedback window.
		/// </summary>
		private void ShowDisconnectedMessage()
		{
			CleanMyPC.View.ShellView mainShellView = MainWindowHelper.Current.MainShellView;
			if (mainShellView != null)
			{
				bool flag = CleanMyPC.Common.MessageManager.ShowMessage(MessageTypes.Disconnected, mainShellView, new string[0]);
			}
			if (System.Windows.Application.Current != null)
			{
				System.Windows.Application.Current.Dispatcher.Invoke(delegate
				{
					_parentDmUpdatesWindow.Close();
				});
			}
		}

		/// <summary>
		/// Assistance gets a Yes/No box with its own message, and the other listed types get
		/// Yes/No/Cancel; any other type throws. Try again resends; Discard saves as a success, so
		/// no description is kept, and closes; Save saves as a close, keeping the text, and closes.
		/// </summary>
		private void ShowSendFailedDialog()
		{
			string message = App.CurrentApp.Locale.Error_Internet;
			MessageBoxButton buttons = MessageBoxButton.YesNoCancel;
			switch (ItemsTypeFeedBack)
			{
			case FeedbackTypes.Assistance:
				buttons = MessageBoxButton.YesNo;
				message = App.CurrentApp.Locale.Error_InternetYesNo;
				break;
			default:
				throw new ArgumentOutOfRangeException();
			case FeedbackTypes.SpotIssueSilentStop:
			case FeedbackTypes.Feedback:
			case FeedbackTypes.BugReport:
			case FeedbackTypes.SupportRequest:
				break;
			}
			DMMessageBox dMMessageBox = new DMMessageBox(message, string.Empty, buttons, MessageBoxImage.Exclamation)
			{
				YesButtonText = App.CurrentApp.Locale.ButtonTitle_TryAgain,
				NoButtonText = App.CurrentApp.Locale.ButtonTitle_DiscardAndClose,
				CancelButtonText = App.CurrentApp.Locale.ButtonTitle_SaveAndClose
			};
			bool? flag = dMMessageBox.ShowDialog();
			switch (dMMessageBox.Result)
			{
			case MessageBoxResult.Yes:
				SendFeedback(null);
				break;
			case MessageBoxResult.No:
				SaveFormDetailed(successful: true);
				_parentDmUpdatesWindow.Close();
				break;
			case MessageBoxResult.Cancel:
				SaveFormDetailed(successful: true, fromClose: true);
				_parentDmUpdatesWindow.Close();
				break;
			}
		}
	}
}
