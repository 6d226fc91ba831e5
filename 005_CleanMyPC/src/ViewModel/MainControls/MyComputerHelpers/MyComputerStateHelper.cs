/*
 * Drives which view the computer-cleaning screen shows and how its controls behave. SetState
 * stores the new CompleteState and rewrites the summary texts through SetCompleteStateDescription.
 * It then calls one Set* method, which switches CurrentStateMyComputer and writes the button label
 * and command, taskbar progress, navigation button and an animation flag into the shared
 * MyComputerViewModel. Several states pick a different animation depending on the previous state,
 * which is captured before the property is overwritten. On a language change the texts for the
 * stored state are rebuilt.
 */
using System;
using System.Globalization;
using CleanMyPC.Common;
using CleanMyPC.Converters;
using CleanMyPC.ViewModel.HelpControls;
using DevMateKit;
using Alvario;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MainModules.Enums;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;
using System.Windows;
using System.Windows.Shell;
using Window = System.Windows.Window;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers
{
	public class MyComputerStateHelper : ViewModelBase, IMyComputerStateHelper
	{
		/// <summary>
		/// Owner whose content, navigation, command and animation helpers every Set* method writes
		/// into; it is assigned only in the constructor.
		/// </summary>
		private readonly MyComputerViewModel myComputerViewModel;

		private CompleteState completeStateDescription;

		private MyComputerModuleView currentStateMyComputer;

		private bool isPauseCircularButtonRotation;

		private bool isPauseClean;

		/// <summary>
		/// Raises a change notification on every set, even for the same value, unlike
		/// CurrentStateMyComputer.
		/// </summary>
		public CompleteState CompleteStateDescription
		{
			get
			{
				return completeStateDescription;
			}
			set
			{
				completeStateDescription = value;
				RaisePropertyChanged("CompleteStateDescription");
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
				// Setting the same view again raises no notification.
				if (currentStateMyComputer != value)
				{
					currentStateMyComputer = value;
					RaisePropertyChanged("CurrentStateMyComputer");
				}
			}
		}

		/// <summary>
		/// False only in the scanning and cleaning states (SetScanning, SetCleaning,
		/// SetCleaningFromDetails); every other Set* method sets it true.
		/// </summary>
		public bool IsPauseCircularButtonRotation
		{
			get
			{
				return isPauseCircularButtonRotation;
			}
			set
			{
				isPauseCircularButtonRotation = value;
				RaisePropertyChanged("IsPauseCircularButtonRotation");
			}
		}

		public bool IsPauseClean
		{
			get
			{
				return isPauseClean;
			}
			set
			{
				isPauseClean = value;
				RaisePropertyChanged("IsPauseClean");
			}
		}

		public MyComputerStateHelper(MyComputerViewModel myComputerViewModel)
		{
			this.myComputerViewModel = myComputerViewModel;
			// Subscribing here means every language switch rebuilds the summary texts, so they
			// follow the new Locale strings.
			LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;
		}

		/// <summary>
		/// Reapplies only the texts for the stored state; no view switch or animation runs.
		/// </summary>
		public void RefreshCompleteStateDescription()
		{
			SetCompleteStateDescription(CompleteStateDescription);
		}

		public void SetState(CompleteState completeState)
		{
			// This local shadows the field and holds the previous state. It is captured before the
			// property is assigned so the branches below can compare against it. Example:
			// ShowDetails followed by NeedClean runs SetWaitToCleanFromShowDetails, while Search
			// followed by NeedClean runs SetWaitToClean.
			CompleteState completeStateDescription = CompleteStateDescription;
			CompleteStateDescription = completeState;
			// Texts are written before the view and animation change.
			SetCompleteStateDescription(completeState);
			switch (completeState)
			{
			case CompleteState.NeedSearch:
				SetWaitToSearch();
				break;
			case CompleteState.Search:
				SetScanning();
				break;
			case CompleteState.SearchStoppedResultZero:
				SetScanStoppedResultZero();
				break;
			case CompleteState.NothingToClean:
				SetCleanedZero();
				break;
			case CompleteState.NeedClean:
			// NeedClean and SearchCompleted share one resting view.
			case CompleteState.SearchCompleted:
				if (completeStateDescription == CompleteState.ShowDetails)
				{
					SetWaitToCleanFromShowDetails();
				}
				else
				{
					SetWaitToClean();
				}
				break;
			case CompleteState.Cleaning:
				// Starting the cleaning from the details view uses its own animation and keeps the
				// current progress value.
				if (completeStateDescription == CompleteState.ShowDetails)
				{
					SetCleaningFromDetails();
				}
				else
				{
					SetCleaning();
				}
				break;
			case CompleteState.Cleaned:
				SetCleaned();
				break;
			// Both stopped-cleaning results end on the same view as NothingToClean.
			case CompleteState.CleaningStoppedResultNothing:
			case CompleteState.CleaningStoppedResultNothingManually:
				SetCleanedZero();
				break;
			case CompleteState.ShowDetails:
				if (completeStateDescription == CompleteState.NeedCleanManually)
				{
					SetShowDetailsFromShowCleanManually();
				}
				else
				{
					SetShowDetails();
				}
				break;
			case CompleteState.NeedCleanManually:
				// Arriving from SearchCompleted or Cleaning plays the from-main-clean animation;
				// from any other state, such as ShowDetails, the from-details one plays.
				if (completeStateDescription == CompleteState.SearchCompleted || completeStateDescription == CompleteState.Cleaning)
				{
					SetShowCleanManuallyFromMainClean();
				}
				else
				{
					SetShowCleanManually();
				}
				break;
			default:
				// Unlisted values throw here, after CompleteStateDescription and the texts have
				// already been updated.
				throw new ArgumentOutOfRangeException("completeState", completeState, null);
			}
		}

		/// <summary>
		/// Scanning resets progress to zero, clears the info and path texts, hides navigation, and
		/// binds the circular button to StopScanCommand.
		/// </summary>
		private void SetScanning()
		{
			CurrentStateMyComputer = MyComputerModuleView.SearchingView;
			IsPauseCircularButtonRotation = false;
			// default(double) is 0.0.
			myComputerViewModel.CommonContent.ProgressValue = default(double);
			myComputerViewModel.CommonContent.InfoTextItem = string.Empty;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.Normal;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.ScaningPathsText = string.Empty;
			myComputerViewModel.ContentHelper.CircularButtonContent = "StopText";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.StopScanCommand;
			myComputerViewModel.AnimationContent.RunShowMainSearchingViewAnimation = true;
		}

		/// <summary>
		/// Same settings as SetScanning, but it shows the cleaning view, binds StopCleanCommand and
		/// plays the cleaning animation.
		/// </summary>
		private void SetCleaning()
		{
			CurrentStateMyComputer = MyComputerModuleView.CleaningView;
			IsPauseCircularButtonRotation = false;
			myComputerViewModel.CommonContent.ProgressValue = default(double);
			myComputerViewModel.CommonContent.InfoTextItem = string.Empty;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.Normal;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.ScaningPathsText = string.Empty;
			myComputerViewModel.ContentHelper.CircularButtonContent = "StopText";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.StopCleanCommand;
			myComputerViewModel.AnimationContent.RunShowMainCleaningViewAnimation = true;
		}

		/// <summary>
		/// Unlike SetCleaning, this leaves ProgressValue as it was.
		/// </summary>
		private void SetCleaningFromDetails()
		{
			CurrentStateMyComputer = MyComputerModuleView.CleaningView;
			IsPauseCircularButtonRotation = false;
			myComputerViewModel.CommonContent.InfoTextItem = string.Empty;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.Normal;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.ScaningPathsText = string.Empty;
			myComputerViewModel.ContentHelper.CircularButtonContent = "StopText";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.StopCleanCommand;
			myComputerViewModel.AnimationContent.RunFromShowDetailsToCleaningViewAnimation = true;
		}

		/// <summary>
		/// Shows the cleaned view with progress at 100, taskbar progress hidden and the button
		/// bound to ScanCommand.
		/// </summary>
		private void SetCleaned()
		{
			CurrentStateMyComputer = MyComputerModuleView.CleanedView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressValue = 100.0;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.ScanCommand;
			myComputerViewModel.AnimationContent.RunShowMainCleanCompletedViewAnimation = true;
		}

		/// <summary>
		/// Same view and progress values as SetCleaned, but it binds CleanCommand and plays the
		/// searching-to-completed animation. It is used for NothingToClean and both
		/// stopped-cleaning results.
		/// </summary>
		private void SetCleanedZero()
		{
			CurrentStateMyComputer = MyComputerModuleView.CleanedView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressValue = 100.0;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunFromMainSearchingViewToMainCleanCompletedViewAnimation = true;
		}

		/// <summary>
		/// Returns to NeedSearchView with progress at zero. It matches SetWaitToSearch except for
		/// the animation and the missing CheckOffer call.
		/// </summary>
		private void SetScanStoppedResultZero()
		{
			CurrentStateMyComputer = MyComputerModuleView.NeedSearchView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressValue = 0.0;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.CommonContent.InfoTextItem = string.Empty;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.CircularButtonContent = "SearchIt!";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.ScanCommand;
			myComputerViewModel.AnimationContent.RunFromMainSearchingViewToMainSearchViewAnimation = true;
		}

		/// <summary>
		/// Shows the clean view with the navigation button visible and labelled "ShowDetails", and
		/// binds the button to CleanCommand.
		/// </summary>
		private void SetWaitToClean()
		{
			CurrentStateMyComputer = MyComputerModuleView.CleanView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressValue = 100.0;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = true;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.NavigateContent.ButtonNavigateText = "ShowDetails";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunShowMainCleanViewAnimation = true;
		}

		/// <summary>
		/// Identical to SetWaitToClean apart from the animation flag.
		/// </summary>
		private void SetWaitToCleanFromShowDetails()
		{
			CurrentStateMyComputer = MyComputerModuleView.CleanView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressValue = 100.0;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = true;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.NavigateContent.ButtonNavigateText = "ShowDetails";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunFromShowDetailsToWaitToCleanAnimation = true;
		}

		/// <summary>
		/// The only Set* method that calls CheckOffer, and it does so after every view property is
		/// set.
		/// </summary>
		private void SetWaitToSearch()
		{
			CurrentStateMyComputer = MyComputerModuleView.NeedSearchView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressValue = 0.0;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.CommonContent.InfoTextItem = string.Empty;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = false;
			myComputerViewModel.ContentHelper.CircularButtonContent = "SearchIt!";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.ScanCommand;
			myComputerViewModel.AnimationContent.RunShowMainSearchViewAnimation = true;
			myComputerViewModel.CheckOffer();
		}

		/// <summary>
		/// The details view leaves ProgressValue untouched and relabels navigation to "GoBack".
		/// </summary>
		private void SetShowDetails()
		{
			CurrentStateMyComputer = MyComputerModuleView.MainDetailView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = true;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.NavigateContent.ButtonNavigateText = "GoBack";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunShowDetailsViewAnimation = true;
		}

		/// <summary>
		/// Same values as SetShowDetails, with a different animation.
		/// </summary>
		private void SetShowDetailsFromShowCleanManually()
		{
			CurrentStateMyComputer = MyComputerModuleView.MainDetailView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = true;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.NavigateContent.ButtonNavigateText = "GoBack";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunFromShowCleanManuallyViewToShowDetailsAnimation = true;
		}

		/// <summary>
		/// Shows the manual view with the same button, command and navigation settings as the
		/// details view.
		/// </summary>
		private void SetShowCleanManually()
		{
			CurrentStateMyComputer = MyComputerModuleView.ManualSearchView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = true;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.NavigateContent.ButtonNavigateText = "GoBack";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunFromShowDetailsToShowCleanManuallyViewAnimation = true;
		}

		/// <summary>
		/// Identical to SetShowCleanManually apart from the animation flag.
		/// </summary>
		private void SetShowCleanManuallyFromMainClean()
		{
			CurrentStateMyComputer = MyComputerModuleView.ManualSearchView;
			IsPauseCircularButtonRotation = true;
			myComputerViewModel.CommonContent.ProgressState = TaskbarItemProgressState.None;
			myComputerViewModel.NavigateContent.IsShowNavigateButton = true;
			myComputerViewModel.ContentHelper.CircularButtonContent = "CleanIt!";
			myComputerViewModel.NavigateContent.ButtonNavigateText = "GoBack";
			myComputerViewModel.CommandHelper.SearchAndCleanCommand = myComputerViewModel.CleanCommand;
			myComputerViewModel.AnimationContent.RunFromMainCleanToShowCleanManuallyViewAnimation = true;
		}

		/// <summary>
		/// Builds the summary texts for the state. Any state not listed, including
		/// CleaningStoppedResultNothingManually, leaves the texts as they were.
		/// </summary>
		private void SetCompleteStateDescription(CompleteState completeState)
		{
			switch (completeState)
			{
			case CompleteState.NeedClean:
			case CompleteState.SearchCompleted:
			{
				// Two converters split one size into a number part and a unit part. If they yield
				// "12" and "MB", the semibold text becomes "12" and the light text becomes "MB"
				// plus a space and the ScanFound string.
				OnlySizeSizeToStringConverter onlySizeSizeToStringConverter = new OnlySizeSizeToStringConverter();
				OnlyTypeSizeToStringConverter onlyTypeSizeToStringConverter = new OnlyTypeSizeToStringConverter();
				// Appending "" after ?.ToString() turns a null converter result into an empty
				// string.
				myComputerViewModel.ContentHelper.ScanCompletedDescriptionSemiBold = onlySizeSizeToStringConverter.Convert(((TrashItemViewModel)myComputerViewModel.TrashHeaderResultViewModel).SelectedSize, null, null, CultureInfo.InvariantCulture)?.ToString() + "";
				MyComputerContentHelper contentHelper = myComputerViewModel.ContentHelper;
				// The cast throws InvalidCastException if TrashHeaderResultViewModel is not a
				// TrashItemViewModel.
				TrashItemViewModel trashHeaderResultViewModel = (TrashItemViewModel)myComputerViewModel.TrashHeaderResultViewModel;
				object sizeUnit = onlyTypeSizeToStringConverter.Convert(trashHeaderResultViewModel.SelectedSize, null, null, CultureInfo.InvariantCulture);
				contentHelper.ScanCompletedDescriptionLight = sizeUnit?.ToString() + " " + App.CurrentApp.Locale.ScanFound;
				break;
			}
			case CompleteState.Cleaned:
			{
				// Reports UserSettings.Current.LastTimeCleaned rather than the selected size,
				// split into number and unit the same way.
				myComputerViewModel.ContentHelper.CleanCompletedTitle = App.CurrentApp.Locale.CleanupComplete;
				OnlySizeSizeToStringConverter onlySizeSizeToStringConverter = new OnlySizeSizeToStringConverter();
				OnlyTypeSizeToStringConverter onlyTypeSizeToStringConverter = new OnlyTypeSizeToStringConverter();
				MyComputerContentHelper contentHelper2 = myComputerViewModel.ContentHelper;
				UserSettings current = UserSettings.Current;
				object sizeNumber = onlySizeSizeToStringConverter.Convert(current.LastTimeCleaned, null, null, CultureInfo.InvariantCulture);
				contentHelper2.CleanCompletedDescriptionSemiBold = sizeNumber?.ToString() + "";
				MyComputerContentHelper contentHelper3 = myComputerViewModel.ContentHelper;
				UserSettings current2 = UserSettings.Current;
				object sizeUnit = onlyTypeSizeToStringConverter.Convert(current2.LastTimeCleaned, null, null, CultureInfo.InvariantCulture);
				contentHelper3.CleanCompletedDescriptionLight = sizeUnit?.ToString() + " " + App.CurrentApp.Locale.CleanFound;
				break;
			}
			// With nothing cleaned, the semibold text is cleared and fixed Locale strings fill the
			// title and the light text.
			case CompleteState.NothingToClean:
			case CompleteState.CleaningStoppedResultNothing:
				myComputerViewModel.ContentHelper.CleanCompletedDescriptionSemiBold = string.Empty;
				myComputerViewModel.ContentHelper.CleanCompletedTitle = App.CurrentApp.Locale.DoneWithExclamation;
				myComputerViewModel.ContentHelper.CleanCompletedDescriptionLight = App.CurrentApp.Locale.ThereIsNothing;
				break;
			}
		}

		private void CurrentChangeLanguageEvent(object sender, EventArgs e)
		{
			// Re-reads the Locale strings for the stored state.
			RefreshCompleteStateDescription();
		}
	}
}
