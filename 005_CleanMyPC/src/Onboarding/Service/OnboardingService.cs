/*
 * Drives the onboarding sequence. Construction queues the welcome page. InitializePagesSet, called
 * with the user's problem, appends that problem's tutorial pages and, unless an email was already
 * sent, the subscription page; it then reports the start. Each GetNextPage call takes the next
 * unshown page type from OnboardingPagesSet, decides whether it is the last page, and asks
 * OnboardingPageFactory for the view with a matching PagePosition. It returns null once every page
 * has been handed out.
 */
using System;
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Onboarding.Service.Models;
using CleanMyPC.Onboarding.Views;

namespace CleanMyPC.Onboarding.Service
{
    public class OnboardingService
    {
        #region Members

        /// <summary>
        /// The queue that GetNextPage consumes and InitializePagesSet extends.
        /// </summary>
        private readonly OnboardingPagesSet onboardingPagesSet;
        private readonly OnboardingPageFactory onboardingPageFactory;
        private readonly OnboardingAnalytics onboardingAnalytics;

        #endregion

        #region Constructors

        public OnboardingService(OnboardingViewModel onboardingViewModel, OnboardingAnalytics onboardingAnalytics, Action pageCloseHandler)
        {
            onboardingPageFactory = new OnboardingPageFactory(onboardingViewModel, pageCloseHandler, onboardingAnalytics);
            onboardingPagesSet = new OnboardingPagesSet();
            this.onboardingAnalytics = onboardingAnalytics;

            SetUpPagesSet();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by InitializePagesSet and passed to every tutorial page; it holds the enum's default
        /// value until then.
        /// </summary>
        public OnboardingProblem OnboardingProblem { get; set; }

        #endregion

        #region Methods

        public OnboardingPageView GetNextPage()
        {
            // pagePosition is the page's 1-based index, or -1 when none is left.
            var page = onboardingPagesSet.GetNextPageType(out var pagePosition);

            if (page == OnboardingPageType.None)
            {
                return null;
            }

            var isLastOne = false;

            switch (page)
            {
                // The subscription page is added after all others, so when present it is always
                // last.
                case OnboardingPageType.SubscriptionPage:
                    isLastOne = true;
                    break;
                case OnboardingPageType.MyComputerTutorialPage:
                case OnboardingPageType.MultipleUninstallTutorialPage:
                case OnboardingPageType.ExtensionsTutorialPage:
                case OnboardingPageType.AutorunTutorialPage:
                    // IsLastOne is read after the current page was marked shown; for MoreSpeed
                    // with the email already sent, the queue is Welcome, MyComputer, Autorun, so
                    // Autorun at index 3 is marked last.
                    if (onboardingPagesSet.IsLastOne && UserSettings.Current.OnboardingEmailWasSent)
                    {
                        isLastOne = true;
                    }

                    break;
                case OnboardingPageType.WelcomePage:
                    // The welcome page is never marked last.
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }


            // PagesCount is read at this moment, so a page built before InitializePagesSet counts
            // only the welcome page in its total.
            return onboardingPageFactory.GeneratePage(page, OnboardingProblem,
                new PagePosition(onboardingPagesSet.PagesCount, pagePosition, isLastOne));
        }

        /// <summary>
        /// Call at most once: a second call adds MyComputer again, and the set throws on the
        /// duplicate.
        /// </summary>
        public void InitializePagesSet(OnboardingProblem onboardingProblem)
        {
            OnboardingProblem = onboardingProblem;

            switch (onboardingProblem)
            {
                case OnboardingProblem.MoreSpeedProblem:
                    InitializeMoreSpeedProblemPages();
                    break;
                case OnboardingProblem.MoreSpaceProblem:
                    InitializeMoreSpacedProblemPages();
                    break;
                case OnboardingProblem.ReduceClutterProblem:
                    InitializeReduceClutterProblemPages();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Wrong problem type", onboardingProblem, null);
            }

            if (!UserSettings.Current.OnboardingEmailWasSent)
            {
                // Appended last, so it is offered only after every tutorial page.
                onboardingPagesSet.AddPage(OnboardingPageType.SubscriptionPage);
            }

            // Reported only after the page set is complete; an unknown problem throws earlier and
            // sends nothing.
            onboardingAnalytics.SendStarted(onboardingProblem);
        }

        #endregion

        #region Private Methods

        private void SetUpPagesSet()
        {
            // The welcome page comes first because it is queued before any problem pages.
            onboardingPagesSet.AddPage(OnboardingPageType.WelcomePage);
        }

        private void InitializeMoreSpeedProblemPages()
        {
            onboardingPagesSet.AddPage(OnboardingPageType.MyComputerTutorialPage);
            onboardingPagesSet.AddPage(OnboardingPageType.AutorunTutorialPage);
        }

        private void InitializeMoreSpacedProblemPages()
        {
            onboardingPagesSet.AddPage(OnboardingPageType.MyComputerTutorialPage);
            onboardingPagesSet.AddPage(OnboardingPageType.MultipleUninstallTutorialPage);
            onboardingPagesSet.AddPage(OnboardingPageType.ExtensionsTutorialPage);
        }

        private void InitializeReduceClutterProblemPages()
        {
            // Same pages, in the same order, as the more-space problem; the two problems differ
            // only in the OnboardingProblem passed to each page.
            onboardingPagesSet.AddPage(OnboardingPageType.MyComputerTutorialPage);
            onboardingPagesSet.AddPage(OnboardingPageType.MultipleUninstallTutorialPage);
            onboardingPagesSet.AddPage(OnboardingPageType.ExtensionsTutorialPage);
        }

        #endregion
    }
}
