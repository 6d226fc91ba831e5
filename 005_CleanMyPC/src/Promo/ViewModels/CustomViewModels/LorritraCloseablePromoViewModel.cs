/*
 * Exposes the Lorritra promo with a hide command that closes it through the model and then
 * notifies the view. Refresh only raises the visibility notifications again.
 */
using System.ComponentModel;
using Alvario.Infrastructure;
using CleanMyPC.Promo.Models;
using CleanMyPC.Promo.Models.CustomPromo;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Promo.ViewModels.CustomViewModels
{
  public class LorritraCloseablePromoViewModel : CloseablePromoViemModel
  {
    private readonly LorritraCloseablePromoModel lorritraCloseablePromoModel;

    public LorritraCloseablePromoViewModel(LorritraCloseablePromoModel promoModel)
        : base(promoModel)
    {
      lorritraCloseablePromoModel = promoModel;
      HideCommand = new CommandModel(Hide, this.CanHide);
    }

    public override void CtaClick(object obj)
    {
      base.CtaClick(obj);
    }

    public override void Refresh()
    {
      RefreshProperties();
    }

    private bool CanHide(object obj)
    {
      // Enabled only while the promo is visible, which stops being true after a close or a
      // call-to-action.
      return lorritraCloseablePromoModel.IsShowPromoContent;
    }

    private void Hide(object obj)
    {
      lorritraCloseablePromoModel.Close(obj);
      RefreshProperties();
    }

    private void RefreshProperties()
    {
      RaisePropertyChanged(() => CanShowPromoContent);
      RaisePropertyChanged(() => IsShowPromoContent);
    }
  }
}
