/*
 * Holds boolean flags, each bound to one view-transition animation of the My Computer module.
 * Setting a flag raises PropertyChanged so bound triggers can start or reset the animation. All
 * but one of the setters raise the notification on every assignment, even when the value does not
 * change, so setting true again notifies again. RunSuggestChangeViewAnimation notifies only on an
 * actual change.
 */
using Alvario.Infrastructure;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class MyComputerAnimationHelper : ViewModelBase
{
	/// <summary>
	/// Each backing field is read and written only through its matching property, so every change
	/// goes through that property's notification.
	/// </summary>
	private bool runFromMainSearchingViewToMainCleanCompletedViewAnimation;

	private bool runFromMainSearchingViewToMainSearchViewAnimation;

	private bool runFromShowDetailsToCleaningViewAnimation;

	private bool runFromShowDetailsToWaitToCleanAnimation;

	private bool runShowDetailsViewAnimation;

	private bool runShowMainCleanCompletedViewAnimation;

	private bool runShowMainCleaningViewAnimation;

	private bool runShowMainCleanViewAnimation;

	private bool runShowMainSearchingViewAnimation;

	private bool runShowMainSearchViewAnimation;

	private bool runSuggestChangeViewAnimation;

	/// <summary>
	/// Nothing is initialized here, so every flag starts false until a caller sets it.
	/// </summary>
	public MyComputerAnimationHelper ( )
	{
	}

	/// <summary>
	/// Notifies unconditionally: assigning the current value still raises PropertyChanged for bound
	/// listeners.
	/// </summary>
	public bool RunFromMainSearchingViewToMainCleanCompletedViewAnimation
	{
		get => runFromMainSearchingViewToMainCleanCompletedViewAnimation;
		set
		{
			runFromMainSearchingViewToMainCleanCompletedViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunFromMainSearchingViewToMainCleanCompletedViewAnimation ) );
		}
	}

	public bool RunFromMainSearchingViewToMainSearchViewAnimation
	{
		get => runFromMainSearchingViewToMainSearchViewAnimation;
		set
		{
			runFromMainSearchingViewToMainSearchViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunFromMainSearchingViewToMainSearchViewAnimation ) );
		}
	}

	public bool RunFromShowDetailsToCleaningViewAnimation
	{
		get => runFromShowDetailsToCleaningViewAnimation;
		set
		{
			runFromShowDetailsToCleaningViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunFromShowDetailsToCleaningViewAnimation ) );
		}
	}

	public bool RunFromShowDetailsToWaitToCleanAnimation
	{
		get => runFromShowDetailsToWaitToCleanAnimation;
		set
		{
			runFromShowDetailsToWaitToCleanAnimation = value;
			RaisePropertyChanged ( nameof ( RunFromShowDetailsToWaitToCleanAnimation ) );
		}
	}

	public bool RunShowDetailsViewAnimation
	{
		get => runShowDetailsViewAnimation;
		set
		{
			runShowDetailsViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunShowDetailsViewAnimation ) );
		}
	}

	public bool RunShowMainCleanCompletedViewAnimation
	{
		get => runShowMainCleanCompletedViewAnimation;
		set
		{
			runShowMainCleanCompletedViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunShowMainCleanCompletedViewAnimation ) );
		}
	}

	public bool RunShowMainCleaningViewAnimation
	{
		get => runShowMainCleaningViewAnimation;
		set
		{
			runShowMainCleaningViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunShowMainCleaningViewAnimation ) );
		}
	}

	public bool RunShowMainCleanViewAnimation
	{
		get => runShowMainCleanViewAnimation;
		set
		{
			runShowMainCleanViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunShowMainCleanViewAnimation ) );
		}
	}

	public bool RunShowMainSearchingViewAnimation
	{
		get => runShowMainSearchingViewAnimation;
		set
		{
			runShowMainSearchingViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunShowMainSearchingViewAnimation ) );
		}
	}

	public bool RunShowMainSearchViewAnimation
	{
		get => runShowMainSearchViewAnimation;
		set
		{
			runShowMainSearchViewAnimation = value;
			RaisePropertyChanged ( nameof ( RunShowMainSearchViewAnimation ) );
		}
	}

	/// <summary>
	/// The only flag guarded by an equality check: setting true twice raises one notification, so
	/// it must go back to false before another true is seen.
	/// </summary>
	public bool RunSuggestChangeViewAnimation
	{
		get => runSuggestChangeViewAnimation;
		set
		{
			if ( runSuggestChangeViewAnimation != value )
			{
				runSuggestChangeViewAnimation = value;
				RaisePropertyChanged ( nameof ( RunSuggestChangeViewAnimation ) );
			}
		}
	}
}
