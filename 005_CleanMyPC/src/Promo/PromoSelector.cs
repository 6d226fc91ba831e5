using System;
using System.Collections.Generic;
using System.Linq;
using CleanMyPC.Promo.Models;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPC.Promo.Models.ContentBags;
using CleanMyPC.Promo.Models.CustomPromo;
using CleanMyPC.Promo.ViewModels;
using CleanMyPC.Promo.ViewModels.CustomViewModels;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Unity;
using static Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Promo
{
  /// <summary>
  /// Holds the promos of the My Computer screen in order of precedence; the current promo is the
  /// first one whose availability rule passes, or null.
  /// </summary>
  public class PromoSelector
  {
    private readonly IUnityContainer container;
    private readonly IUserSettings userSettings;
    private List<PromoViewModel> promos;

    public PromoSelector(IUnityContainer container, IUserSettings userSettings)
    {
      this.container = container;
      this.userSettings = userSettings;
    }

    /// <summary>
    /// Handed to the promos whose call to action opens the activation window; gets the event
    /// label.
    /// </summary>
    public Action<string> ActivationCallback { get; set; }

    public PromoViewModel CurrentPromo { get; private set; }

    public void InitializePromoData()
    {
      promos = CreatePromos().Select(CreateViewModel).ToList();
      SelectCurrentPromo();
    }

    /// <summary>
    /// Activation, language or date may have changed since: every rule is re-read before the
    /// current promo is chosen again.
    /// </summary>
    public void ReinitializePromoData()
    {
      if (promos == null)
      {
        InitializePromoData();
        return;
      }

      foreach (var promo in promos)
      {
        promo.PromoModel.AvailabilityRule.InvalidateAvailability();
        promo.Refresh();
      }

      SelectCurrentPromo();
    }

    /// <summary>
    /// A promo that becomes current with its content open counts as shown automatically.
    /// </summary>
    private void SelectCurrentPromo()
    {
      var previous = CurrentPromo;
      CurrentPromo = promos.FirstOrDefault(promo => promo.PromoModel.IsAvailabe);
      if (CurrentPromo != null && CurrentPromo.IsShowPromoContent
          && (previous == null || !previous.PromoModel.IsTheSamePromo(CurrentPromo.PromoModel)))
      {
        CurrentPromo.PromoModel.OnAutomaticallyShown(null);
      }
    }

    private IEnumerable<PromoModel> CreatePromos()
    {
      var icon = new ActivationIndependentContent(App.MyComputerIconFile);
      var noContent = new EmptyContentBag();

      yield return new CloseablePromoModelWithActivation(PromoConstants.Christmas2018,
          new AvailabilityRuleSet
          {
            new DateRangeAvailabilityRule(DateConstants.Christmas2018CampaignBegin, DateConstants.Christmas2018CampaignEnd),
            new TrialUsersOnlyRule()
          },
          icon, noContent, noContent, CategoryAnalytics.Christmas2018, null, userSettings,
          new ActivationIndependentContent(TdsLinks.GetBuySaleLink()), ActivationCallback);

      yield return new DefaultCloseablePromoModel(PromoConstants.ZenmeLioAnniversary,
          new ZenmeLioAnniversaryAvailabilityRule(),
          icon, noContent, noContent, CategoryAnalytics.ZenmeLioAnniversary, null, userSettings,
          new ActivationIndependentContent(TdsLinks.GetBuySaleLink()));

      yield return new PiratesBannerCloseablePromoModel(nameof(PiratesBannerCloseablePromoModel),
          new OnlyForPiratesAvailabilityRule(container),
          icon, noContent, new ActivationIndependentContent(nameof(Common.Locale.SpecialOfferForJackDescription)), null,
          CategoryAnalytics.SpecialOffersForJack, userSettings);

      yield return new LorritraCloseablePromoModel(PromoConstants.LorritraCourses,
          new LorritraAvailabilityRule(container),
          icon, noContent, noContent, CategoryAnalytics.BubbleBanners, null, userSettings,
          new ActivationIndependentContent(TdsLinks.GetLink(PromoConstants.LorritraCourses)));

      yield return new TrialUsersAfterFullScanPromoModel(PromoConstants.WelcomePromo,
          new RegularDiscountAvailabilityRuleSet(),
          icon, noContent, noContent, CategoryAnalytics.BubbleBanners, null, userSettings,
          new ActivationIndependentContent(TdsLinks.GetBuySpecialOfferLink()));
    }

    private static PromoViewModel CreateViewModel(PromoModel promoModel)
    {
      switch (promoModel)
      {
        case LorritraCloseablePromoModel lorritra:
          return new LorritraCloseablePromoViewModel(lorritra);
        case CloseablePromoModel closeable:
          return new DefaultCloseablePromoViewModel(closeable);
        default:
          return new PromoViewModel(promoModel);
      }
    }
  }
}
