/*
 * Sends onboarding analytics. SendStarted stores the current problem. Later page events build
 * their identifiers from that problem, the page number and the page type, so until SendStarted is
 * called they use the enum's default value.
 */
using CleanMyPC.Onboarding.Service.Models;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;


namespace CleanMyPC.Analytics
{
	public class OnboardingAnalytics
	{
		private OnboardingProblem currentOnboardingProblem;

		public OnboardingAnalytics()
		{
		}

		public void SendShown(bool isAutomaticallyShow)
		{
			// An automatic show is reported as the welcome-back detail; a user-opened one as the
			// welcome window.
			var details = isAutomaticallyShow ? Analytics.DisplayingToUser.WelcomeBackByChance : Analytics.DisplayingToUser.WelcomeWindow;
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
				ActionAnalytics.OnboardingShowWindow, details);
		}

		public void SendStarted(OnboardingProblem onboardingProblem)
		{
			var actionDetail = EnumUtils.StringValueOf(onboardingProblem);

			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
				ActionAnalytics.OnboardingStarted, actionDetail);
			currentOnboardingProblem = onboardingProblem;
		}

		public void SendClosedWelcome()
		{
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
				ActionAnalytics.OnboardingWasTouched, Analytics.Welcome.Window.Guid);
		}

		public void SendClosedModule(PagePosition pagePosition, OnboardingPageType onboardingPage)
		{
			var pageIdentifier = GetPageIdentifier(currentOnboardingProblem, pagePosition, onboardingPage);

			// Closing on the last page sends nothing.
			if (!pagePosition.IsLastOne)
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
					ActionAnalytics.OnboardingWasTouched, pageIdentifier);
		}

		public void SendClosedSubscription()
		{
			// Identifier is the problem's string value followed by the closed suffix.
			var pageIdentifier = EnumUtils.StringValueOf(currentOnboardingProblem) + Analytics.Detail.OnboardingClosed;

			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
				ActionAnalytics.OnboardingWasTouched, pageIdentifier);
		}

		public void SendFinished()
		{
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
				ActionAnalytics.OnboardingFinished);
		}

		public void SendAnimationClicked(PagePosition pagePosition, OnboardingPageType onboardingPage)
		{
			var pageIdentifier = GetPageIdentifier(currentOnboardingProblem, pagePosition, onboardingPage);

			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Onboarding, CategoryAnalytics.Onboarding,
				ActionAnalytics.OnboardingWasAnimationTouched, pageIdentifier);
		}

		private string GetPageIdentifier(OnboardingProblem onboardingProblem, PagePosition pagePosition, OnboardingPageType onboardingPage)
		{
			// Example: with CurrentPage 1 the identifier is the problem's string value, the
			// splitter, "0P", then the page type's string value; the count starts at 0 because one
			// is subtracted.
			return EnumUtils.StringValueOf(onboardingProblem)
				   + Analytics.Detail.PageSplitter
				   + $"{pagePosition.CurrentPage - 1}P" //Onboarding pages. First number in analytics 0-1-2
				   + EnumUtils.StringValueOf(onboardingPage);
		}
	}
}
