/*
 * A generic view model for any CloseablePromoModel, with show and hide commands that exclude each
 * other: show is enabled only while the promo is hidden, and hide only while it is visible. Each
 * command calls the model and then raises notifications so that bindings read the new state.
 */
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using CleanMyPC.Promo.Models;

namespace CleanMyPC.Promo.ViewModels
{
  public class DefaultCloseablePromoViewModel : CloseablePromoViemModel
  {
    private readonly CloseablePromoModel closeablePromoModel;

    public DefaultCloseablePromoViewModel(CloseablePromoModel promoModel)
        : base(promoModel)
    {
      this.closeablePromoModel = promoModel;
      ShowCommand = new CommandModel(Show, CanShow);
      HideCommand = new CommandModel(this.Hide, this.CanHide);
    }

    private void Show(object obj)
    {
      this.closeablePromoModel.Show(obj);
      this.RaisePropertyChanged(() => CanShowPromoContent);
      this.RaisePropertyChanged(() => IsShowPromoContent);
    }

    private bool CanShow(object obj)
    {
      // This reads the model's IsShowPromoContent directly rather than CanShowPromoContent, so
      // subclass overrides of the latter, such as the Halloween one, do not affect this command.
      return !closeablePromoModel.IsShowPromoContent;
    }

    private void Hide(object obj)
    {
      this.closeablePromoModel.Close(obj);
      this.RaisePropertyChanged(() => CanShowPromoContent);
      this.RaisePropertyChanged(() => IsShowPromoContent);
    }

    private bool CanHide(object obj)
    {
      return closeablePromoModel.IsShowPromoContent;
    }
  }
}
