/*
 * View model for a tutorial page that describes one module. OnboardingPageFactory constructs it
 * and then sets its icon, text and anchor. It turns the chosen onboarding problem into a short
 * heading. It reports page closes and animation clicks to analytics, tagged with its page position
 * and step. The next-page command closes it through the shared handler in the base class.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using CleanMyPC.Analytics;
using CleanMyPC.Onboarding.Enums;
using CleanMyPC.Onboarding.Service.Models;
using Alvario.Infrastructure.Base;
using static CleanMyPC.Onboarding.Service.Models.OnboardingPageType;

namespace CleanMyPC.Onboarding.PageViewModels
{
    public class ModuleDescriptionPageViewModule : OnboardingPageViewModel
    {
        #region Members

        /// <summary>
        /// Only the three problems matched in OnboardingProblemString are accepted there; any other
        /// value throws when that property is read, not here.
        /// </summary>
        private readonly OnboardingProblem onboardingProblem;

        #endregion

        #region Constructors & Destructors

        public ModuleDescriptionPageViewModule(Action pageCloseHandler, PagePosition pagePosition,
            OnboardingProblem onboardingProblem, OnboardingPageType onboardingStep, OnboardingAnalytics analytics)
            : base(pageCloseHandler, onboardingStep, analytics)
        {
            PagePosition = pagePosition;
            this.onboardingProblem = onboardingProblem;
            // The command ignores its parameter.
            NextPageCommand = new CommandModel(MoveToNextPage);
            // Center is only a starting value; the factory's object initializer replaces
            // AnchorType after this constructor runs.
            OverlayDialogAnimation = OverlayDialogAnimation.ModuleDescription;
            AnchorType = AnchorOverlayDialogContentType.Center;
        }

        #endregion

        #region Properties

        public ContentControl ModuleIcon { get; set; }

        public ICommand NextPageCommand { get; set; }

        /// <summary>
        /// For a value outside the three cases, the getter throws ArgumentOutOfRangeException, so
        /// the error appears when a binding reads it.
        /// </summary>
        public string OnboardingProblemString
        {
            get
            {
                switch (onboardingProblem)
                {
                    case OnboardingProblem.MoreSpeedProblem:
                        return "More speed!";
                    case OnboardingProblem.MoreSpaceProblem:
                        return "More free space!";
                    case OnboardingProblem.ReduceClutterProblem:
                        return "No clutter!";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public PagePosition PagePosition { get; }

        public string TextContent { get; set; }

        #endregion

        #region Methods

        public override void OnPageClosing()
        {
            // The base implementation is empty; it is called first to keep the order the other
            // pages use.
            base.OnPageClosing();
            Analytics.SendClosedModule(PagePosition, OnboardingStep);
        }

        /// <summary>
        /// Mouse-event signature so the view can attach it directly; sender and event arguments are
        /// unused.
        /// </summary>
        public void OnAnimationClicked(object sender, MouseButtonEventArgs e)
        {
            Analytics.SendAnimationClicked(PagePosition, OnboardingStep);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Invokes the close callback passed in by the factory; it does not call OnPageClosing
        /// itself.
        /// </summary>
        private void MoveToNextPage(object parameter)
        {
            ClosePage();
        }

        #endregion
    }
}
