/*
 * A standard closeable promo that starts visible unless the stored closed status says it was
 * closed. Show and Close update that status and log opened or closed events, and the
 * call-to-action opens a link chosen by activation state. Every event is labelled with the current
 * activation state. Opened-window events also carry 0 for an automatic show or 1 for a manual one.
 */
using System;
using CleanMyPC.Common;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Promo.Models
{
  public class DefaultCloseablePromoModel : CloseablePromoModel
  {
    /// <summary>
    /// This is protected so that subclasses can read the link; the string is resolved on each
    /// click, not at construction.
    /// </summary>
    protected readonly ContentBag CtaUrl;

    public DefaultCloseablePromoModel(string id,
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
      CtaUrl = ctaUrl;
      // The base constructor has already set UserSettings and Id, which GetClosedStatus needs.
      InitializeIsShowPromoContent();
    }
    public override bool IsShowPromoContent { get; set; }

    public override void Close(object parameter)
    {
      base.Close(parameter);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserCloseButtonClick,
                                         GetActivationEventLabel(ActivationApp.IsActivated));
    }

    public override void Show(object parameter)
    {
      base.Show(parameter);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserOpenedWindow,
                                         GetActivationEventLabel(ActivationApp.IsActivated), GetIsAutomaticallyShown(isAutomatically: false));
    }

    public override void OnAutomaticallyShown(object parameter)
    {
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserOpenedWindow,
                                         GetActivationEventLabel(ActivationApp.IsActivated), GetIsAutomaticallyShown(isAutomatically: true));
    }

    public override void CtaClick(object parameter)
    {
      // Opening the link neither hides the promo nor changes its stored closed status.
      var result = HelpfulLinkClass.SafeStartBrowserLink(CtaUrl.GetContent(ActivationApp.IsActivated));

      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserClickPurchaseButton,
                                         GetActivationEventLabel(ActivationApp.IsActivated));
    }

    /// <summary>
    /// This method is private, so a subclass with its own initializer runs both; this one runs
    /// first, from this constructor.
    /// </summary>
    private void InitializeIsShowPromoContent()
    {
      IsShowPromoContent = !GetClosedStatus();
    }
  }
}
