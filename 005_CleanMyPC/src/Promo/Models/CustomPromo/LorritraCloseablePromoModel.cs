/*
 * A closeable promo that opens an activation-dependent link on its call-to-action and logs close,
 * click and automatic-show events with an empty label. It starts hidden or visible according to
 * the stored closed status. Both Close and the call-to-action hide it and store it as closed.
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
  public class LorritraCloseablePromoModel : CloseablePromoModel
  {
    private readonly ContentBag ctaUrl;

    public LorritraCloseablePromoModel(string id,
                                   IAvailabilityRule availabilityRule,
                                   ContentBag iconResourceUri,
                                   ContentBag titleResourceKey,
                                   ContentBag contentResourceKey,
                                   CategoryAnalytics categoryAnalytics,
                                   FormattableString ctaContent,
                                   IUserSettings userSettings,
                                   ContentBag ctaUrl)
        : base(id, availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, ctaContent, categoryAnalytics, userSettings)
    {
      this.ctaUrl = ctaUrl;
      // This runs after the base constructor, so UserSettings and Id are already set; a promo that
      // was closed earlier starts hidden.
      InitializeIsShowPromoContent();
    }

    public override bool IsShowPromoContent { get; set; }

    public override void Close(object parameter)
    {
      base.Close(parameter);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserCloseButtonClick,
                                         string.Empty);
    }

    public override void CtaClick(object parameter)
    {
      // Calling base.Close rather than Close hides the promo and stores it as closed without
      // sending the close-button event; only the purchase-click event follows.
      base.Close(parameter);
      // The URL is taken from ctaUrl at click time, using the activation state at that moment.
      var result = HelpfulLinkClass.SafeStartBrowserLink(ctaUrl.GetContent(ActivationApp.IsActivated));
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserClickPurchaseButton,
                                         string.Empty);
    }

    public override void OnAutomaticallyShown(object parameter)
    {
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserOpenedWindow,
                                         string.Empty);
    }

    private void InitializeIsShowPromoContent()
    {
      IsShowPromoContent = !GetClosedStatus();
    }


  }
}
