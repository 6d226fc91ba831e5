using Alvario.Common;

namespace CleanMyPC.Promo.Models
{
  /// <summary>
  /// Ids of the promos that change the My Computer icon; the ids are the promos' own.
  /// </summary>
  public static class PromotionId
  {
    public const string Christmas = ApplicationConstants.PromoConstants.Christmas2018;

    public const string Halloween = ApplicationConstants.PromoConstants.HalloweenPromoV1;
  }
}
