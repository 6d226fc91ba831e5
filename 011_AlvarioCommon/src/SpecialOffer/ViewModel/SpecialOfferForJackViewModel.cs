/*
 * Drives a special-offer banner on the SpeedUpp screen. Initialize refreshes user settings from
 * remote config, asks the special-offer service whether the offer applies, opens the banner unless
 * the user closed it earlier, and records the discount. The Show and Hide commands toggle the
 * banner and store the closed flag in the shared user settings, so the next Initialize respects
 * it. RunLink opens the purchase page, and each of these steps sends an analytics event. Show does
 * nothing until IsShowSpecialOffer is true, which Initialize sets.
 */
namespace Alvario.Common.SpecialOffer.ViewModel
{
    #region using directives

    using System.Windows.Input;

    using Unity;

    using Alvario.Common.GoogleAnalytics;
    using Alvario.Common.Link;
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.Base;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.SpecialOffer;

    #endregion

    public class SpecialOfferForJackViewModel : ViewModelBase, ISpecialOfferForJackViewModel
    {
        #region Fields

        private readonly IUnityContainer container;

        private readonly ISettingsService settingsService;

        private readonly IUserSettings userSettings;

        private readonly ISpecialOfferForJackService specialOfferForJackService;

        private bool isShowSpecialOffer;

        private bool isShowSpecialOfferBaner;

        private int jackDiscount;

        #endregion

        public SpecialOfferForJackViewModel(IUnityContainer container,
        ISpecialOfferForJackService jackService, ISettingsService settingsService)
        {
            this.container = container;
            this.specialOfferForJackService = jackService;
            this.settingsService = settingsService;
            // Taken once here; Initialize later calls UpdateFromRemoteConfig on this same
            // instance, and Hide and Show write the closed flag into it.
            userSettings = settingsService.GetUserSettings();

            ShowCommand = new CommandModel(Show, CanShow);
            HideCommand = new CommandModel(Hide, CanHide);
            RunLinkCommand = new CommandModel(RunLink, CanRunLink);
        }

        public ICommand HideCommand { get; set; }

        public bool IsShowSpecialOffer
        {
            get
            {
                return isShowSpecialOffer;
            }

            set
            {
                isShowSpecialOffer = value;
                RaisePropertyChanged("IsShowSpecialOffer");
            }
        }

        public bool IsShowSpecialOfferBaner
        {
            get
            {
                return isShowSpecialOfferBaner;
            }

            set
            {
                isShowSpecialOfferBaner = value;
                RaisePropertyChanged("IsShowSpecialOfferBaner");
            }
        }

        public int JackDiscount
        {
            get
            {
                return jackDiscount;
            }

            set
            {
                jackDiscount = value;
                RaisePropertyChanged("JackDiscount");
            }
        }

        public ICommand RunLinkCommand { get; set; }

        public ICommand ShowCommand { get; set; }

        #region Public methods

        public void Initialize(bool activation)
        {
            // Blocks the calling thread for at most 10000 ms. The bool from Wait is not checked,
            // so on a timeout the code goes on with the settings as they stand.
            userSettings.UpdateFromRemoteConfig().Wait(10000);
            IsShowSpecialOffer = specialOfferForJackService.IsShowSpecialOfferForJack(activation);
            if (IsShowSpecialOffer)
            {
                // The banner opens by itself only if the user has not closed it before. Hide sets
                // this flag and Show clears it.
                if (!userSettings.IsSpecialOfferBanerForJackWasClosed)
                {
                    IsShowSpecialOfferBaner = true;
                }
            }

            if (IsShowSpecialOffer)
            {
                JackDiscount = userSettings.SpecialOfferForJackDiscount;
                // A value of 0 marks a banner shown at initialization. Show sends 1 for a banner
                // the user opened.
                AnalyticsTracker.Current.SendEvent(
                ScreensAnalytics.SpeedUpp, CategoryAnalytics.SpecialOffersForJack,
                ActionAnalytics.DoneTimesItSpecialOffersForJack, additionalData: "BannerIsShow", value: 0);
            }
        }

        #endregion

        private void Show(object obj)
        {
            if (!IsShowSpecialOffer)
            {
                return;
            }

            // The event is sent only when the banner was hidden, so reopening a banner that is
            // already visible is not counted.
            if (!IsShowSpecialOfferBaner)
            {
                AnalyticsTracker.Current.SendEvent(
                ScreensAnalytics.SpeedUpp, CategoryAnalytics.SpecialOffersForJack,
                ActionAnalytics.DoneTimesItSpecialOffersForJack, additionalData: "BannerIsShow", value: 1);
            }

            IsShowSpecialOfferBaner = true;
            // Clearing the flag makes the next Initialize open the banner automatically again.
            userSettings.IsSpecialOfferBanerForJackWasClosed = false;
        }

        private void Hide(object obj)
        {
            IsShowSpecialOfferBaner = false;
            // Stored so the next Initialize leaves the banner closed while the offer still
            // applies.
            userSettings.IsSpecialOfferBanerForJackWasClosed = true;
            AnalyticsTracker.Current.SendEvent(
            ScreensAnalytics.SpeedUpp, CategoryAnalytics.SpecialOffersForJack,
            ActionAnalytics.CloseSpecialOffersForJack, additionalData: "BannerIsShow");

        }

        private void RunLink(object obj)
        {
            // The link is built from the campaign name in user settings. The analytics event below
            // is sent whatever the browser call returns.
            bool answer = HelpfulLinkClass.SafeStartBrowserLink(TdsLinks.GetBuySpecialOfferForJackLink(userSettings.SpecialOfferForJackCampaignName));
            AnalyticsTracker.Current.SendEvent(
            ScreensAnalytics.SpeedUpp, CategoryAnalytics.SpecialOffersForJack,
            ActionAnalytics.BuySpecialOffersForJack, additionalData: "BannerIsShow", value: userSettings.SpecialOfferForJackDiscount);
        }

        private bool CanHide(object obj)
        {
            return true;
        }

        private bool CanRunLink(object obj)
        {
            return true;
        }

        private bool CanShow(object obj)
        {
            // Example: the offer applies and the banner is hidden, so this returns true. Once Show
            // sets the banner visible, it returns false.
            return (!IsShowSpecialOfferBaner) && (IsShowSpecialOffer);
        }
    }
}
