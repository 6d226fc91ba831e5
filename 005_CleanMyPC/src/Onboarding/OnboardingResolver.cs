/*
 * Decides whether onboarding should appear, opens it, and retries the onboarding email in the
 * background. The show check reads the first-start state and the saved success flag.
 * ShowOnboarding builds a view model over a fresh control, shows it and returns it to the caller.
 * The email retry reads and writes the same UserSettings flags.
 */
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Onboarding.Service;
using CleanMyPC.Onboarding.Service.Models;
using CleanMyPC.Onboarding.Views;
using CleanMyPC.View;
using Alvario.Common;
using Alvario.Common.DevMate;
using Alvario.Common.WebHelper;
using System.Threading.Tasks;

namespace CleanMyPC.Onboarding
{
    public class OnboardingResolver
    {
        public OnboardingResolver()
        {
            // nothing to do 
        }

        public bool GetIsShowOnboarding()
        {
            var isFirstStart = DevMateCmpc.Current.IsFirstStart;
            var isOnBoardingSuccessfullyFinished = UserSettings.Current.OnboardingFinishedSuccessfully;
            // Shows on the first start or whenever onboarding has not finished successfully; for
            // example, a later start with the flag still false returns true.
            return isFirstStart || !isOnBoardingSuccessfullyFinished;
        }

        public OnboardingViewModel ShowOnboarding(ShellView parent, bool isAutomaticallyShow)
        {
            var onboardingViewModel = new OnboardingViewModel(parent, new OnboardingControl());
            onboardingViewModel.Show(isAutomaticallyShow);
            return onboardingViewModel;
        }

        public void TryResendEmailIfNeeded()
        {
            // The task is not awaited, so this method returns before the request completes.
            Task.Run(() =>
           {
               if (UserSettings.Current.OnboardingEmailWasSent)
               {
                   return;
               }

               if (string.IsNullOrEmpty(UserSettings.Current.OnboardingUserEmail))
               {
                   return;
               }
               try
               {
                   var result = WebRequestHelper.SendOnboardingEmail(UserSettings.Current.OnboardingUserEmail);
                   UserSettings.Current.OnboardingEmailWasSent = result;
               }
               catch
               {
                   // A failure records false, so a later call tries again.
                   UserSettings.Current.OnboardingEmailWasSent = false;
               }
           }
            );
        }
    }
}
