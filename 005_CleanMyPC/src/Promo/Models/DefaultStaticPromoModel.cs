/*
 * A promo that is always shown and can be neither closed nor reopened: IsShowPromoContent always
 * reads true, writes are dropped, and CanShowPromoContent is always false. Its call-to-action
 * opens one fixed URL string rather than a ContentBag link. Both the click and the automatic show
 * are logged with the current activation label.
 */
using System;
using CleanMyPC.Common;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure;

namespace CleanMyPC.Promo.Models
{
  public class DefaultStaticPromoModel : PromoModel
  {
    private readonly string ctaUrl;
    private readonly bool isShowPromoContent;

    public DefaultStaticPromoModel(IAvailabilityRule availabilityRule,
                                   ContentBag iconResourceUri, 
                                   ContentBag titleResourceKey,
                                   ContentBag contentResourceKey,
                                   FormattableString ctaContent,
                                   CategoryAnalytics categoryAnalytics,
                                   string ctaUrl) : base(availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, ctaContent, categoryAnalytics)
    {
      this.ctaUrl = ctaUrl;
      isShowPromoContent = true;
    }

    public override bool CanShowPromoContent => false;
    public override bool IsShowPromoContent
    {
      get => isShowPromoContent;
      // The empty setter keeps the property writable for callers such as PromoViewModel while the
      // value stays fixed at true.
      set { }
    }

    public override void CtaClick(object parameter)
    {
      var result = HelpfulLinkClass.SafeStartBrowserLink(ctaUrl);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserClickPurchaseButton,
                                         GetActivationEventLabel(ActivationApp.IsActivated));
    }

    /// <summary>
    /// No automatic-show flag is passed here, unlike in the closeable promos.
    /// </summary>
    public override void OnAutomaticallyShown(object parameter)
    {
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserOpenedWindow,
                                         GetActivationEventLabel(ActivationApp.IsActivated));
    }
  }
}
