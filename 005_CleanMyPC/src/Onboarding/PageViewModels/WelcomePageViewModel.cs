/*
 * View model for the first onboarding page, where the user picks a problem. SelectProblemCommand
 * passes the choice to the owning OnboardingViewModel and then closes the page through the shared
 * close callback. Closing the page reports a welcome-page close to analytics after the base hook
 * runs.
 */
using System;
using System.Windows.Input;
using CleanMyPC.Analytics;
using CleanMyPC.Onboarding.Enums;
using CleanMyPC.Onboarding.Service.Models;
using Common;
using Action = System.Action;
using Alvario.Infrastructure.Base;
using static CleanMyPC.Onboarding.Service.Models.OnboardingPageType;

namespace CleanMyPC.Onboarding.PageViewModels
{
    public class WelcomePageViewModel : OnboardingPageViewModel
    {
        #region Members

        /// <summary>
        /// Owner that receives the chosen problem.
        /// </summary>
        private readonly OnboardingViewModel onboardingViewModel;

        #endregion

        #region Constructors & Destructors

        public WelcomePageViewModel(Action pageCloseHandler, OnboardingViewModel onboardingViewModel, OnboardingAnalytics analytics)
            : base(pageCloseHandler, OnboardingPageType.WelcomePage, analytics)
        {
            this.onboardingViewModel = onboardingViewModel;
            SelectProblemCommand = new CommandModel(SelectProblem);

            AnchorType = AnchorOverlayDialogContentType.Center;
            OverlayDialogAnimation = OverlayDialogAnimation.Welcome;
        }

        #endregion

        #region Properties

        public ICommand SelectProblemCommand { get; set; }

        #endregion

        #region Methods

        public override void OnPageClosing()
        {
            base.OnPageClosing();
            // Sent on every close of this page, including the close that follows a selection.
            Analytics.SendClosedWelcome();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The parameter must be a boxed OnboardingProblem, for example from the view's command
        /// parameter.
        /// </summary>
        private void SelectProblem(object parameter)
        {
            try
            {
                // A null or differently typed parameter makes this cast throw; the empty catch
                // swallows it and the page stays open.
                var selectedOnboardingProblem = (OnboardingProblem)parameter;

                onboardingViewModel.SelectProblem(selectedOnboardingProblem);
                // Runs only if the owner accepted the choice without throwing; otherwise the page
                // is not closed.
                ClosePage();
            }
            catch
            {
                // ignored
            }
        }

        #endregion
    }
}
