/*
 * Drives the onboarding dialog as a sequence of pages. The view model owns the control, an
 * analytics sender and an OnboardingService that receives MoveToNextStep as its callback. The
 * service advances the pages, and the view model swaps in the next page or closes the dialog when
 * none remain. SelectProblem chooses which page set the service walks.
 */
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Onboarding.Service;
using CleanMyPC.Onboarding.Service.Models;
using CleanMyPC.Onboarding.Views;
using CleanMyPC.View;

namespace CleanMyPC.Onboarding
{
    public class OnboardingViewModel
    {
        private readonly OnboardingControl onboardingControl;
        private readonly ShellView shellView;
        private readonly OnboardingService onboardingService;
        private readonly OnboardingAnalytics onboardingAnalytics;

        public OnboardingViewModel(ShellView shellView, OnboardingControl onboardingControl)
        {
            this.shellView = shellView;
            this.onboardingControl = onboardingControl;
            this.onboardingAnalytics = new OnboardingAnalytics();
            this.onboardingService = new OnboardingService(this, this.onboardingAnalytics, MoveToNextStep);
            // Puts the first page in place at once; this call must come after onboardingService is
            // assigned, since MoveToNextStep reads it.
            MoveToNextStep();

        }

        public void Show(bool isAutomaticallyShow)
        {
            this.onboardingAnalytics.SendShown(isAutomaticallyShow);
            if (isAutomaticallyShow)
            {
                // Automatic shows clear the success flag, so GetIsShowOnboarding keeps returning
                // true until the flag is set again.
                UserSettings.Current.OnboardingFinishedSuccessfully = false;
            }

            this.shellView.ShowDialogAsync(this.onboardingControl);
        }

        public void SelectProblem(OnboardingProblem onboardingProblem)
        {
            this.onboardingService.InitializePagesSet(onboardingProblem);
        }

        private void MoveToNextStep()
        {
            var nextView = onboardingService.GetNextPage();
            if (nextView != null)
            {
                this.onboardingControl.SetContent(nextView);
                return;
            }

            this.onboardingAnalytics.SendFinished();
            this.onboardingControl.ForceClose();
        }
    }
}
