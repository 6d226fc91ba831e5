using System.Windows.Input;
using CleanMyPC.Promo.Models;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Promo.ViewModels
{
  /// <summary>
  /// A promo the user can close and open again. The commands go straight to the model; derived
  /// view models replace them where they need more.
  /// </summary>
  public class CloseablePromoViemModel : PromoViewModel
  {
    private readonly CloseablePromoModel closeablePromoModel;

    public CloseablePromoViemModel(CloseablePromoModel promoModel)
        : base(promoModel)
    {
      this.closeablePromoModel = promoModel;
      ShowCommand = new CommandModel(Show, obj => closeablePromoModel.CanShowPromoContent);
      HideCommand = new CommandModel(Hide, obj => closeablePromoModel.IsShowPromoContent);
    }

    public ICommand ShowCommand { get; set; }

    public ICommand HideCommand { get; set; }

    private void Show(object obj)
    {
      closeablePromoModel.Show(obj);
      RaisePropertyChanged(() => CanShowPromoContent);
      RaisePropertyChanged(() => IsShowPromoContent);
    }

    private void Hide(object obj)
    {
      closeablePromoModel.Close(obj);
      RaisePropertyChanged(() => CanShowPromoContent);
      RaisePropertyChanged(() => IsShowPromoContent);
    }
  }
}
