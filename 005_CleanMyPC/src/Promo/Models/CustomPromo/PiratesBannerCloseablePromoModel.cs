/*
 * A closeable special-offer banner whose call-to-action opens a purchase link built from the
 * campaign name in user settings. Every analytics event it sends uses the fixed BubbleBanners
 * category with the campaign name as label, not the category passed to the constructor. Its
 * visibility comes from the shared closed-status dictionary. A separate settings flag that marks
 * the banner as already closed is copied into that dictionary during construction, so such a
 * banner stays hidden.
 */
using System;
using CleanMyPC.Common;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Promo.Models.CustomPromo
{
  internal sealed partial class PiratesBannerCloseablePromoModel : CloseablePromoModel
  {
    public PiratesBannerCloseablePromoModel(string id,
                                            IAvailabilityRule availabilityRule,
                                            ContentBag iconResourceUri,
                                            ContentBag titleResourceKey,
                                            ContentBag contentResourceKey,
                                            FormattableString ctaContent,
                                            CategoryAnalytics categoryAnalytics,
                                            IUserSettings userSettings)
        : base(id, availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, ctaContent, categoryAnalytics, userSettings)
    {
      // This runs before InitializeIsShowPromoContent, so the copied flag is read back and the
      // banner starts hidden; when the flag is false, whatever is already stored for this Id stays
      // as it is.
      if (userSettings.IsSpecialOfferBanerForJackWasClosed)
      {
        SetClosedStatus(true);
      }

      InitializeIsShowPromoContent();
    }

    public override bool IsShowPromoContent { get; set; }
    public override void Close(object parameter)
    {
      base.Close(parameter);
      // Inside this class, CategoryAnalytics.BubbleBanners resolves to the enum member, not to the
      // instance property.
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics.BubbleBanners, ActionAnalytics.UserCloseButtonClick,
                                         GetCampaignName());
    }

    public override void Show(object parameter)
    {
      base.Show(parameter);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics.BubbleBanners, ActionAnalytics.UserOpenedWindow,
                                         GetCampaignName(), GetIsAutomaticallyShown(isAutomatically: false));
    }

    public override void OnAutomaticallyShown(object parameter)
    {
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics.BubbleBanners, ActionAnalytics.UserOpenedWindow,
                                         GetCampaignName(), GetIsAutomaticallyShown(isAutomatically: true));
    }

    /// <summary>
    /// The call-to-action neither hides the banner nor stores it as closed; the discount from
    /// settings is sent with the click event.
    /// </summary>
    public override void CtaClick(object parameter)
    {
      var url = TdsLinks.GetBuySpecialOfferForJackLink(UserSettings.SpecialOfferForJackCampaignName);
      var result = HelpfulLinkClass.SafeStartBrowserLink(url);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics.BubbleBanners, ActionAnalytics.UserClickBuyButton,
                                         GetCampaignName(), UserSettings.SpecialOfferForJackDiscount);
    }

    private void InitializeIsShowPromoContent()
    {
      IsShowPromoContent = !GetClosedStatus();
    }

    /// <summary>
    /// The campaign the settings name for the offer; its events are labelled with it.
    /// </summary>
    private string GetCampaignName()
    {
      return UserSettings.SpecialOfferForJackCampaignName;
    }
  }
}
