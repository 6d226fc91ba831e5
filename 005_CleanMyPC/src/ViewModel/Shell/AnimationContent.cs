/*
 * Holds a set of independent boolean flags, one for each screen or screen-to-screen animation,
 * that bound views can watch. Each setter stores the value and then raises PropertyChanged through
 * ViewModelBase, passing a literal that equals the property's own name. The setters do not compare
 * old and new values, so assigning the value a flag already holds still sends a notification.
 * Nothing in the class sets, clears or links the flags, so every change, including setting a flag
 * back to false, has to come from the code that owns this object.
 */
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
	public class AnimationContent : ViewModelBase, IAnimationContent
	{
		/// <summary>
		/// The field is written before the notification is raised, so a handler that reads the
		/// property while handling the event already sees the new value.
		/// </summary>
		public bool RunCompletedViewAnimation
		{
			get
			{
				return this.runCompletedViewAnimation;
			}
			set
			{
				this.runCompletedViewAnimation = value;
				// This string must be renamed together with the property; a mismatch would raise
				// the event for a name no binding listens to, and the view would never see the
				// change.
				base.RaisePropertyChanged("RunCompletedViewAnimation");
			}
		}

		/// <summary>
		/// Flags named as a move from one view to another are stored and notified exactly like the
		/// flags for a single view; the class treats them all as plain booleans.
		/// </summary>
		public bool RunFromMainSearchingViewToMainCleanCompletedViewAnimation
		{
			get
			{
				return this.runFromMainSearchingViewToMainCleanCompletedViewAnimation;
			}
			set
			{
				this.runFromMainSearchingViewToMainCleanCompletedViewAnimation = value;
				base.RaisePropertyChanged("RunFromMainSearchingViewToMainCleanCompletedViewAnimation");
			}
		}

		public bool RunFromMainSearchingViewToMainSearchViewAnimation
		{
			get
			{
				return this.runFromMainSearchingViewToMainSearchViewAnimation;
			}
			set
			{
				this.runFromMainSearchingViewToMainSearchViewAnimation = value;
				base.RaisePropertyChanged("RunFromMainSearchingViewToMainSearchViewAnimation");
			}
		}

		public bool RunFromShowDetailsToCleaningViewAnimation
		{
			get
			{
				return this.runFromShowDetailsToCleaningViewAnimation;
			}
			set
			{
				this.runFromShowDetailsToCleaningViewAnimation = value;
				base.RaisePropertyChanged("RunFromShowDetailsToCleaningViewAnimation");
			}
		}

		/// <summary>
		/// As with every flag here, setting true twice in a row raises two notifications, because
		/// the setter has no equality check.
		/// </summary>
		public bool RunFromShowDetailsToWaitToCleanAnimation
		{
			get
			{
				return this.runFromShowDetailsToWaitToCleanAnimation;
			}
			set
			{
				this.runFromShowDetailsToWaitToCleanAnimation = value;
				base.RaisePropertyChanged("RunFromShowDetailsToWaitToCleanAnimation");
			}
		}

		public bool RunMainViewAnimation
		{
			get
			{
				return this.runMainViewAnimation;
			}
			set
			{
				this.runMainViewAnimation = value;
				base.RaisePropertyChanged("RunMainViewAnimation");
			}
		}

		public bool RunShowDetailsViewAnimation
		{
			get
			{
				return this.runShowDetailsViewAnimation;
			}
			set
			{
				this.runShowDetailsViewAnimation = value;
				base.RaisePropertyChanged("RunShowDetailsViewAnimation");
			}
		}

		public bool RunShowMainCleanCompletedViewAnimation
		{
			get
			{
				return this.runShowMainCleanCompletedViewAnimation;
			}
			set
			{
				this.runShowMainCleanCompletedViewAnimation = value;
				base.RaisePropertyChanged("RunShowMainCleanCompletedViewAnimation");
			}
		}

		/// <summary>
		/// This setter follows the same pattern as the others: it stores the value, then notifies
		/// with the matching name literal.
		/// </summary>
		public bool RunShowMainCleaningViewAnimation
		{
			get
			{
				return this.runShowMainCleaningViewAnimation;
			}
			set
			{
				this.runShowMainCleaningViewAnimation = value;
				base.RaisePropertyChanged("RunShowMainCleaningViewAnimation");
			}
		}

		public bool RunShowMainCleanViewAnimation
		{
			get
			{
				return this.runShowMainCleanViewAnimation;
			}
			set
			{
				this.runShowMainCleanViewAnimation = value;
				base.RaisePropertyChanged("RunShowMainCleanViewAnimation");
			}
		}

		public bool RunShowMainSearchingViewAnimation
		{
			get
			{
				return this.runShowMainSearchingViewAnimation;
			}
			set
			{
				this.runShowMainSearchingViewAnimation = value;
				base.RaisePropertyChanged("RunShowMainSearchingViewAnimation");
			}
		}

		public bool RunShowMainSearchViewAnimation
		{
			get
			{
				return this.runShowMainSearchViewAnimation;
			}
			set
			{
				this.runShowMainSearchViewAnimation = value;
				base.RaisePropertyChanged("RunShowMainSearchViewAnimation");
			}
		}

		/// <summary>
		/// The class does not reset this flag after use; any return to false is left to the caller.
		/// </summary>
		public bool RunStartMainViewAnimation
		{
			get
			{
				return this.runStartMainViewAnimation;
			}
			set
			{
				this.runStartMainViewAnimation = value;
				base.RaisePropertyChanged("RunStartMainViewAnimation");
			}
		}

		public bool RunTutorialViewAnimation
		{
			get
			{
				return this.runTutorialViewAnimation;
			}
			set
			{
				this.runTutorialViewAnimation = value;
				base.RaisePropertyChanged("RunTutorialViewAnimation");
			}
		}

		public bool RunTutorialViewFromMainViewAnimation
		{
			get
			{
				return this.runTutorialViewFromMainViewAnimation;
			}
			set
			{
				this.runTutorialViewFromMainViewAnimation = value;
				base.RaisePropertyChanged("RunTutorialViewFromMainViewAnimation");
			}
		}

		/// <summary>
		/// The three ShowCleanManually flags are separate fields, and setting one of them leaves
		/// the others unchanged.
		/// </summary>
		public bool RunFromShowDetailsToShowCleanManuallyViewAnimation
		{
			get
			{
				return this.runFromShowDetailsToShowCleanManuallyViewAnimation;
			}
			set
			{
				this.runFromShowDetailsToShowCleanManuallyViewAnimation = value;
				base.RaisePropertyChanged("RunFromShowDetailsToShowCleanManuallyViewAnimation");
			}
		}

		public bool RunFromMainCleanToShowCleanManuallyViewAnimation
		{
			get
			{
				return this.runFromMainCleanToShowCleanManuallyViewAnimation;
			}
			set
			{
				this.runFromMainCleanToShowCleanManuallyViewAnimation = value;
				base.RaisePropertyChanged("RunFromMainCleanToShowCleanManuallyViewAnimation");
			}
		}

		public bool RunFromShowCleanManuallyViewToShowDetailsAnimation
		{
			get
			{
				return this.runFromShowCleanManuallyViewToShowDetailsAnimation;
			}
			set
			{
				this.runFromShowCleanManuallyViewToShowDetailsAnimation = value;
				base.RaisePropertyChanged("RunFromShowCleanManuallyViewToShowDetailsAnimation");
			}
		}

		/// <summary>
		/// Every backing field starts as false, the default for bool, so no animation flag is set
		/// until a caller assigns one.
		/// </summary>
		private bool runCompletedViewAnimation;

		private bool runFromMainSearchingViewToMainCleanCompletedViewAnimation;

		private bool runFromMainSearchingViewToMainSearchViewAnimation;

		private bool runFromShowDetailsToCleaningViewAnimation;

		private bool runFromShowDetailsToWaitToCleanAnimation;

		private bool runMainViewAnimation;

		private bool runShowDetailsViewAnimation;

		private bool runShowMainCleanCompletedViewAnimation;

		private bool runShowMainCleaningViewAnimation;

		private bool runShowMainCleanViewAnimation;

		private bool runShowMainSearchingViewAnimation;

		private bool runShowMainSearchViewAnimation;

		private bool runStartMainViewAnimation;

		private bool runTutorialViewAnimation;

		private bool runTutorialViewFromMainViewAnimation;

		private bool runFromShowDetailsToShowCleanManuallyViewAnimation;

		private bool runFromMainCleanToShowCleanManuallyViewAnimation;

		private bool runFromShowCleanManuallyViewToShowDetailsAnimation;
	}
}
