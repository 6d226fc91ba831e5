/*
 * Base for the onboarding page view models. It keeps the close callback, the page's step and the
 * analytics sink. It exposes overlay anchor and animation settings through IOverlayDialogContent,
 * which subclasses set in their constructors. Subclasses call ClosePage to move on and override
 * OnPageClosing, calling the base first, to send their own analytics.
 */
using System;
using CleanMyPC.Analytics;
using CleanMyPC.Onboarding.Enums;
using CleanMyPC.Onboarding.Interfaces;
using CleanMyPC.Onboarding.Service.Models;
using Alvario.Infrastructure;

namespace CleanMyPC.Onboarding.PageViewModels
{
    public class OnboardingPageViewModel : ViewModelBase, IOverlayDialogContent
    {
        #region Members

        /// <summary>
        /// May be null; ClosePage then does nothing.
        /// </summary>
        private readonly Action pageCloseHandler;

        protected readonly OnboardingAnalytics Analytics;
        /// <summary>
        /// Passed by subclasses into their analytics calls so events name the page they came from.
        /// </summary>
        protected readonly OnboardingPageType OnboardingStep;

        #endregion

        #region Constructors

        public OnboardingPageViewModel(Action pageCloseHandler, OnboardingPageType onboardingStep, OnboardingAnalytics analytics)
        {
            this.pageCloseHandler = pageCloseHandler;
            OnboardingStep = onboardingStep;
            Analytics = analytics;
        }

        #endregion

        #region IOverlayDialogContent Members

        /// <inheritdoc />
        public AnchorOverlayDialogContentType AnchorType { get; set; }

        /// <inheritdoc />
        public OverlayDialogAnimation OverlayDialogAnimation { get; set; }

        /// <inheritdoc />
        public virtual void OnPageClosing()
        {
        }

        #endregion

        #region Methods

        protected void ClosePage()
        {
            pageCloseHandler?.Invoke();
        }

        #endregion
    }
}
