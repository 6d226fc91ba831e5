/*
 * View model for the page that asks for the user's email. It validates through IDataErrorInfo, but
 * the indexer reports no error until SubscribeCommand sets IsCanValidateEmail and raises
 * PropertyChanged for UserEmail. That lets the binding query the indexer, which validates once and
 * records IsUserEmailValid. ConfirmEmail reads that flag straight after raising the event. When
 * the address is valid, it saves it, sends it on a background task and closes the page after the
 * thank-you storyboard. A close is reported to analytics only when no email was sent.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Onboarding.Enums;
using CleanMyPC.Onboarding.Service.Models;
using CleanMyPC.Onboarding.Views;
using DevMateKit.DMFramework.UI.Common.ValidationRules;
using Alvario.Common.WebHelper;
using Alvario.Infrastructure.Base;
using static CleanMyPC.Onboarding.Service.Models.OnboardingPageType;

namespace CleanMyPC.Onboarding.PageViewModels
{
    public class SubscriptionPageViewModel : OnboardingPageViewModel, IDataErrorInfo
    {
        #region Constants

        /// <summary>
        /// Resource key of a Storyboard looked up on the view; if it cannot be found or is not a
        /// Storyboard, the page closes without the animation.
        /// </summary>
        private const string ThankYouFinishAnimationName = "ThankYouFinishAnimation";

        #endregion

        #region Properties

        /// <summary>
        /// Set by the indexer together with each result it returns, so it mirrors the last
        /// UserEmail check.
        /// </summary>
        public string Error { get; private set; }

        public ICommand SubscribeCommand { get; set; }

        public string UserEmail
        {
            get => userEmail;
            set
            {
                userEmail = value;

                RaisePropertyChanged(nameof(UserEmail));
            }
        }


        /// <summary>
        /// Set to true only by ConfirmEmail and cleared by the indexer, so errors appear after a
        /// subscribe attempt and not while typing.
        /// </summary>
        private bool IsCanValidateEmail { get; set; }

        /// <summary>
        /// Result of the last real validation; ConfirmEmail sends only while this is true.
        /// </summary>
        private bool IsUserEmailValid { get; set; }

        #endregion

        #region Members

        private readonly SubscriptionPageView subscriptionPage;

        private string userEmail;
        /// <summary>
        /// Set once a valid address has been submitted; it suppresses the closed-subscription
        /// analytics event.
        /// </summary>
        private bool isSendEmail;

        #endregion

        #region Constructors & Destructors

        public SubscriptionPageViewModel(Action pageCloseHandler, SubscriptionPageView subscriptionPage, OnboardingAnalytics analytics)
            : base(pageCloseHandler, OnboardingPageType.SubscriptionPage, analytics)
        {
            this.subscriptionPage = subscriptionPage;
            SubscribeCommand = new CommandModel(ConfirmEmail);

            AnchorType = AnchorOverlayDialogContentType.Center;
            OverlayDialogAnimation = OverlayDialogAnimation.Subscription;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Returns an error message indicating what is wrong with <paramref name="columnName" />.
        /// </summary>
        /// <param name="columnName">
        ///     The name of the property whose error message to get.
        /// </param>
        public string this[string columnName]
        {
            // Only UserEmail is validated; every other property name gets an empty string, meaning
            // no error.
            get
            {
                if (columnName == nameof(UserEmail))
                {
                    // Taken before any subscribe attempt and on every query after the first one
                    // that follows an attempt; it clears Error.
                    if (!IsCanValidateEmail)
                    {
                        Error = string.Empty;
                        return string.Empty;
                    }

                    // Cleared before validating, so the query caused by the notification below
                    // takes the early return, and each click validates once.
                    IsCanValidateEmail = false;

                    var emailValidationRule = new EmailValidationRule();

                    // The culture argument is passed as null.
                    var isEmailValid = emailValidationRule.Validate(UserEmail, null).IsValid;

                    RaisePropertyChanged(nameof(UserEmail));

                    if (!isEmailValid)
                    {
                        IsUserEmailValid = false;
                        // The localized message becomes both Error and the value the binding shows
                        // as the validation error.
                        Error = App.CurrentApp.Locale.InvalidEmail;
                        return App.CurrentApp.Locale.InvalidEmail;
                    }

                    IsUserEmailValid = true;
                }

                return string.Empty;
            }
        }

        #endregion

        #region Base Overrides

        public override void OnPageClosing()
        {
            base.OnPageClosing();

            // Only a close without a submitted address counts as the user dismissing the
            // subscription.
            if (!isSendEmail)
            {
                Analytics.SendClosedSubscription();
            }
        }
        #endregion

        #region Private Methods

        private void ConfirmEmail(object obj)
        {
            // ConfirmEmail depends on the view's binding querying the indexer during this
            // notification; otherwise IsUserEmailValid keeps its previous value.
            IsCanValidateEmail = true;
            RaisePropertyChanged(nameof(UserEmail));
            if (IsUserEmailValid)
            {
                isSendEmail = true;
                // The send is started before closing, so closing cannot stop it.
                SendEmail();
                PerformPageClosing();
            }
        }

        private void SendEmail()
        {
            // Kept, so a send that fails is retried at a later start (OnboardingResolver).
            UserSettings.Current.OnboardingUserEmail = UserEmail;
            try
            {
                // Task.Run returns at once, so the page may close before the send finishes;
                // exceptions inside the delegate stay on the unawaited task, and the catch below
                // covers only failure to start it.
                Task.Run(() =>
                {
                    var isEmailSend = WebRequestHelper.SendOnboardingEmail(UserEmail);
                    // OnboardingService reads this flag to decide whether to add the subscription
                    // page and whether a tutorial page is the last one.
                    UserSettings.Current.OnboardingEmailWasSent = isEmailSend;
                });
            }
            catch
            {
                UserSettings.Current.OnboardingEmailWasSent = false;
            }
        }

        private void PerformPageClosing()
        {
            try
            {
                // FindResource throws when the key is missing, which the catch turns into an
                // immediate close; the as cast gives null for a resource of another type.
                var thanksAnimation = subscriptionPage.FindResource(ThankYouFinishAnimationName) as Storyboard;

                if (thanksAnimation == null)
                {
                    ClosePage();
                    return;
                }

                // The handler is attached before Begin, so the page closes only when the animation
                // has finished.
                thanksAnimation.Completed += (sender, e) => { ClosePage(); };
                thanksAnimation.Begin();
            }
            catch
            {
                ClosePage();
            }
        }

        #endregion
    }
}
