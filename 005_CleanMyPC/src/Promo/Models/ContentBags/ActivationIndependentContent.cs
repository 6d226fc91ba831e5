/*
 * Holds a single string, which GetContent returns whatever the activation flag is.
 */
namespace CleanMyPC.Promo.Models.ContentBags
{
  public class ActivationIndependentContent : ContentBag
  {
    private readonly string content;

    public ActivationIndependentContent(string content)
    {
      this.content = content;
    }
    public override string GetContent(bool isActivated)
    {
      return content;
    }
  }
}
