/*
 * A closeable promo whose main content always counts as shown, with a separate
 * IsClosedInternalContent flag that tracks a collapsed inner part. That flag is derived from the
 * stored closed status or the current activation. CanShowPromoContent is true only when the inner
 * part is collapsed and the app is not activated. Show and Close update the flag and the stored
 * status and log analytics events. The call-to-action also runs the activation callback and
 * recomputes the flag.
 */
using System;
using CleanMyPC.Common;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Promo.Models.CustomPromo
{
  public class HalloweeeneCloseablePromoModel : DefaultCloseablePromoModel
  {
    private readonly Action<string> activationCallback;
    public HalloweeeneCloseablePromoModel(string id,
                                          IAvailabilityRule availabilityRule,
                                          ContentBag iconResourceUri,
                                          ContentBag titleResourceKey,
                                          ContentBag contentResourceKey,
                                          CategoryAnalytics categoryAnalytics,
                                          FormattableString ctaContent,
                                          IUserSettings userSettings,
                                          ContentBag ctaUrl, 
                                          Action<string> activationCallback)
        :base(id, availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, categoryAnalytics, ctaContent, userSettings, ctaUrl)
    {
      this.activationCallback = activationCallback;
      // This runs after the base constructor has already set IsShowPromoContent from the stored
      // status; it then sets that value to true and computes IsClosedInternalContent.
      InitializeIsShowPromoContent();
    }

    /// <summary>
    /// Only the getter is overridden, so reads always return true; writes still reach the inherited
    /// auto-property but have no visible effect.
    /// </summary>
    public override bool IsShowPromoContent => true;

    public override bool CanShowPromoContent
    {
      get
      {
        // For example, collapsed and not activated gives true, while collapsed and activated, or
        // not collapsed, gives false.
        if (IsClosedInternalContent)
        {
          return !ActivationApp.IsActivated;
        }

        return false;
      }
    }

    public bool IsClosedInternalContent { get; set; }

    public override void Show(object parameter)
    {
      SetClosedStatus(false);
      IsClosedInternalContent = false;
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserOpenedWindow, 
                                         GetActivationEventLabel(ActivationApp.IsActivated), GetIsAutomaticallyShown(isAutomatically: false));
      
    }

    public override void Close(object parameter)
    {
      SetClosedStatus(true);
      IsClosedInternalContent = true;
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserCloseButtonClick,
                                         GetActivationEventLabel(ActivationApp.IsActivated));
    }

    public override void OnAutomaticallyShown(object parameter)
    {
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Popups, CategoryAnalytics, ActionAnalytics.UserOpenedWindow,
                                         GetActivationEventLabel(ActivationApp.IsActivated), GetIsAutomaticallyShown(isAutomatically: true));
    }

    public override void CtaClick(object parameter)
    {
      base.CtaClick(parameter);
      // The call is null-conditional, so a missing callback is skipped.
      activationCallback?.Invoke(CategoryAnalytics.StringValueOf());
      SetClosedStatus(true);
      // Because the closed status was just stored as true, this always sets
      // IsClosedInternalContent to true.
      ReinitializeIsClosedInternalContent();
    }

    public void ReinitializeIsClosedInternalContent()
    {
      // Activation alone collapses the inner part, even if the user never closed it.
      IsClosedInternalContent = GetClosedStatus() || ActivationApp.IsActivated;
    }
    
    private void InitializeIsShowPromoContent()
    {
      IsShowPromoContent = true;
      ReinitializeIsClosedInternalContent();
    }

  }
}
