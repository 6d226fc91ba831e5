/*
 * The base for every promo, holding the activation-dependent icon, title and body texts, the
 * call-to-action text, the availability rule and the analytics category. Visibility and click
 * handling are left to subclasses. It also provides the helpers that subclasses use to label
 * analytics events.
 */
using Alvario.Common;
using CleanMyPC.Promo.Models.AvailabilityRules;
using Alvario.Infrastructure;
using CleanMyPC.Promo.Models.ContentBags;
using System;

namespace CleanMyPC.Promo.Models
{
  public abstract class PromoModel
  {
    public abstract bool CanShowPromoContent { get; }

    public abstract bool IsShowPromoContent { get; set; }

    public abstract void CtaClick(object parameter);

    public abstract void OnAutomaticallyShown(object parameter);

    protected PromoModel(IAvailabilityRule availabilityRule,
                         ContentBag iconResourceUri,
                         ContentBag titleResourceKey,
                         ContentBag contentResourceKey,
                         FormattableString ctaContent,
                         CategoryAnalytics categoryAnalytics)
    {
      AvailabilityRule = availabilityRule;
      IconResourceUri = iconResourceUri;
      TitleResourceKey = titleResourceKey;
      ContentResourceKey = contentResourceKey;
      CtaContent = ctaContent;
      CategoryAnalytics = categoryAnalytics;
    }

    public ContentBag IconResourceUri { get; }

    public ContentBag TitleResourceKey { get; }

    public ContentBag ContentResourceKey { get; }

    public FormattableString CtaContent { get; }

    public IAvailabilityRule AvailabilityRule { get; }

    public string Id { get; set; }

    /// <summary>
    /// The value is not cached; the rule is asked on every read.
    /// </summary>
    public bool IsAvailabe => AvailabilityRule.IsAvailable;

    protected CategoryAnalytics CategoryAnalytics { get; set; }

    public virtual bool IsTheSamePromo(PromoModel promoModel)
    {
      // Only runtime types are compared, so two instances of the same class count as the same
      // promo even if their Ids differ; a null argument throws.
      return this.GetType() == promoModel.GetType();
    }

    protected string GetActivationEventLabel(object isActivated)
    {
      // Any value that is not a boxed bool, including null, yields an empty label.
      if (isActivated is bool)
      {
        var result = (bool) isActivated;
        return GetActivationEventLabel(result);
      }

      return string.Empty;
    }

    protected string GetActivationEventLabel(bool isActivated)
    {
      if (isActivated == false)
      {
        return ActivationStatus.InActivated.stringValueOf();
      }

      return ActivationStatus.Activated.stringValueOf();
    }

    protected int GetIsAutomaticallyShown(bool isAutomatically)
    {
      // Automatic shows map to 0 and manual shows map to 1.
      return isAutomatically ? 0 : 1;
    }
  }
}
