/*
 * A default closeable promo whose automatic-show handling is replaced by a one-time analytics
 * event guarded by a registry value. The first automatic show finds the value unset, writes it as
 * true and sends the event. Later shows send nothing while the value stays set, even in later
 * sessions. No opened-window event is sent, because the base handler is not called.
 */
using System;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Promo.Models.CustomPromo
{
  public class TrialUsersAfterFullScanPromoModel : DefaultCloseablePromoModel
  {
    public TrialUsersAfterFullScanPromoModel(string id, 
                                             IAvailabilityRule availabilityRule,
                                             ContentBag iconResourceUri, 
                                             ContentBag titleResourceKey,
                                             ContentBag contentResourceKey,
                                             CategoryAnalytics categoryAnalytics, 
                                             FormattableString ctaContent, 
                                             IUserSettings userSettings,
                                             ContentBag ctaUrl)
      : base(id, availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, categoryAnalytics, ctaContent, userSettings, ctaUrl)
    {
    }

    public override void OnAutomaticallyShown(object parameter)
    {
      bool isSend = RegistryHelper.CheckBoolValue("SuccessScan");
      if (!isSend)
      {
        // The value is written before the event is sent, so a send that fails is not tried again.
        RegistryHelper.SetDataValue("SuccessScan", true);
        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.DegradationTrial,
          CategoryAnalytics.BubbleBanners, ActionAnalytics.BubbleBanners, string.Empty);
      }
    }
  }
}
