/*
 * Holds two strings and returns one based on activation: GetContent(true) gives the activated text
 * and GetContent(false) gives the deactivated one.
 */
namespace CleanMyPC.Promo.Models.ContentBags
{
  public class ActivationDependentContentBag : ContentBag
  {
    private readonly string deactivatedContent;
    private readonly string activatedContent;

    public ActivationDependentContentBag(string deactivatedContent, string activatedContent)
    {
      this.deactivatedContent = deactivatedContent;
      this.activatedContent = activatedContent;
    }

    public override string GetContent(bool isActivated)
    {
      if (isActivated)
      {
        return activatedContent;
      }

      return deactivatedContent;
    }
  }
}
