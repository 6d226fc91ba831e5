/*
 * Base type for promo texts and URIs that may depend on whether the app is activated.
 */
namespace CleanMyPC.Promo.Models.ContentBags
{
  public abstract class ContentBag
  {
    public abstract string GetContent(bool isActivated);
  }
}
