/*
 * A closeable promo whose call-to-action first opens the link and logs the purchase click through
 * the base class. It then passes its analytics category as a string to an injected callback and
 * dismisses itself for good.
 */
using System;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Promo.Models
{
  public class CloseablePromoModelWithActivation : DefaultCloseablePromoModel
  {
    private readonly Action<string> activationCallback;

    public CloseablePromoModelWithActivation(string id,
                                             IAvailabilityRule availabilityRule,
                                             ContentBag iconResourceUri, 
                                             ContentBag titleResourceKey,
                                             ContentBag contentResourceKey,
                                             CategoryAnalytics categoryAnalytics,
                                             FormattableString ctaContent,
                                             IUserSettings userSettings,
                                             ContentBag ctaUrl, 
                                             Action<string> activationCallback 
                                             )
      : base(id, availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, categoryAnalytics, ctaContent, userSettings, ctaUrl)
    {
      this.activationCallback = activationCallback;
    }

    public override void CtaClick(object parameter)
    {
      base.CtaClick(parameter);
      // The call is null-conditional, so a promo built without a callback still opens its link and
      // closes.
      activationCallback?.Invoke(CategoryAnalytics.StringValueOf());
      // Storing the closed flag keeps the promo hidden on later runs; this path does not go
      // through Close, so no close-button event is sent.
      this.SetClosedStatus(true);
      IsShowPromoContent = false;
    }

  }
}
