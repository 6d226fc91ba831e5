/*
 * Builds the WPF view for a given onboarding page type and attaches a new view model as its
 * DataContext. Every view model gets the close handler and analytics object given to the factory,
 * so closing any page calls back into the same owner. The four tutorial types share
 * GenerateGenericView and differ only in localized description, icon control, anchor and page
 * type. The welcome and subscription pages have their own view models; the subscription one also
 * receives its view, so it can find the thank-you storyboard. None yields null, and any unlisted
 * type throws.
 */
using System;
using System.Windows.Controls;
using CleanMyPC.Analytics;
using CleanMyPC.Onboarding.Enums;
using CleanMyPC.Onboarding.PageViewModels;
using CleanMyPC.Onboarding.Service.Models;
using CleanMyPC.Onboarding.Views;
using CleanMyPC.Onboarding.Views.Icons;
using Common;
using Action = System.Action;

namespace CleanMyPC.Onboarding.Service
{
    public class OnboardingPageFactory
    {
        #region Members

        /// <summary>
        /// Handed only to the welcome page's view model, so the problem the user picks reaches its
        /// owner.
        /// </summary>
        private readonly OnboardingViewModel onboardingViewModel;
        /// <summary>
        /// The one close callback that every page built here invokes.
        /// </summary>
        private readonly Action pageCloseHandler;
        private readonly OnboardingAnalytics onboardingAnalytics;

        #endregion

        #region Constructors

        public OnboardingPageFactory(OnboardingViewModel onboardingViewModel, Action pageCloseHandler,
            OnboardingAnalytics onboardingAnalytic)
        {
            this.onboardingViewModel = onboardingViewModel;
            this.pageCloseHandler = pageCloseHandler;
            onboardingAnalytics = onboardingAnalytic;
        }

        #endregion

        #region Methods

        /// <summary>
        /// onboardingProblem and pagePosition are used only for the four tutorial types; the
        /// welcome and subscription pages ignore them.
        /// </summary>
        public OnboardingPageView GeneratePage(OnboardingPageType pageType, OnboardingProblem onboardingProblem,
            PagePosition pagePosition)
        {
            switch (pageType)
            {
                case OnboardingPageType.WelcomePage:
                    return GenerateForWelcomePage();
                case OnboardingPageType.SubscriptionPage:
                    return GenerateForSubscriptionPage();
                case OnboardingPageType.MyComputerTutorialPage:
                    return GenerateForMyComputer(onboardingProblem, pagePosition);
                case OnboardingPageType.MultipleUninstallTutorialPage:
                    return GenerateForMultipleUninstall(onboardingProblem, pagePosition);
                case OnboardingPageType.ExtensionsTutorialPage:
                    return GenerateForExtensions(onboardingProblem, pagePosition);
                case OnboardingPageType.AutorunTutorialPage:
                    return GenerateForAutorun(onboardingProblem, pagePosition);
                case OnboardingPageType.None:
                    // None is the "no more pages" marker; returning null mirrors what
                    // OnboardingService returns in that case.
                    return null;
                default:
                    // Thrown for any page type not listed above.
                    throw new ArgumentOutOfRangeException("Wrong argument type", pageType, null);
            }
        }

        #endregion

        #region Private Methods

        private OnboardingPageView GenerateForAutorun(OnboardingProblem onboardingProblem, PagePosition pagePosition)
        {
            // The description is read from the current locale each time a page is built; the
            // anchor places the overlay at the autorun area.
            return GenerateGenericView(onboardingProblem, pagePosition, App.CurrentApp.Locale.OnboardingAutorunDescription,
                new AutorunOnboardingIcon(), AnchorOverlayDialogContentType.Autorun, OnboardingPageType.AutorunTutorialPage);
        }

        private OnboardingPageView GenerateForExtensions(OnboardingProblem onboardingProblem, PagePosition pagePosition)
        {
            return GenerateGenericView(onboardingProblem, pagePosition,
                App.CurrentApp.Locale.OnboardingExtensionsDescription, new ExtensionsOnboardingIcon(),
                AnchorOverlayDialogContentType.Extensions, OnboardingPageType.ExtensionsTutorialPage);
        }

        private OnboardingPageView GenerateForMultipleUninstall(OnboardingProblem onboardingProblem,
            PagePosition pagePosition)
        {
            return GenerateGenericView(onboardingProblem, pagePosition,
                App.CurrentApp.Locale.OnboardingMultiUninstallerDescription, new UninstallerOnboardingIcon(),
                AnchorOverlayDialogContentType.MultipleUninstall, OnboardingPageType.MultipleUninstallTutorialPage);
        }

        private OnboardingPageView GenerateForMyComputer(OnboardingProblem onboardingProblem, PagePosition pagePosition)
        {
            return GenerateGenericView(onboardingProblem, pagePosition,
                App.CurrentApp.Locale.OnboardingMyComputerDescription, new MyComputerOnboardingIcon(),
                AnchorOverlayDialogContentType.MyComputer, OnboardingPageType.MyComputerTutorialPage);
        }

        private OnboardingPageView GenerateForSubscriptionPage()
        {
            // The view is created first because its own view model needs it to look up the
            // thank-you animation resource.
            var subscriptionPageView = new SubscriptionPageView();
            // The view model is created per page, so its sent-email and validation flags start
            // fresh each time this page is built.
            subscriptionPageView.DataContext =
                new SubscriptionPageViewModel(pageCloseHandler, subscriptionPageView, onboardingAnalytics);

            return subscriptionPageView;
        }

        private OnboardingPageView GenerateForWelcomePage()
        {
            var welcomePageView = new WelcomePageView();

            // The welcome view model is the only one given the owning OnboardingViewModel.
            welcomePageView.DataContext = new WelcomePageViewModel(pageCloseHandler, onboardingViewModel, onboardingAnalytics);

            return welcomePageView;
        }

        private OnboardingPageView GenerateGenericView(OnboardingProblem onboardingProblem, PagePosition pagePosition,
            string contentText,
            ContentControl moduleIcon, AnchorOverlayDialogContentType anchorType, OnboardingPageType onboardingPageType)
        {
            var moduleDescriptionPageView = new ModuleDescriptionPageView();

            // The object initializer runs after the constructor, so AnchorType here replaces the
            // constructor's Center default; each call gets a new icon control, since a WPF element
            // can have only one parent.
            var viewModel = new ModuleDescriptionPageViewModule(pageCloseHandler, pagePosition, onboardingProblem, onboardingPageType, onboardingAnalytics)
            {
                ModuleIcon = moduleIcon,
                TextContent = contentText,
                AnchorType = anchorType
            };

            // The view binds its icon, text and commands to this view model.
            moduleDescriptionPageView.DataContext = viewModel;

            return moduleDescriptionPageView;
        }

        #endregion
    }
}
