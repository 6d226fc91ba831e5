/*
 * Exposes the Halloween promo to the view with show and hide commands and a bindable
 * IsClosedInternalContent that reads and writes the model directly. Every action ends by raising
 * change notifications for the visibility properties. Refresh first recomputes the collapsed flag
 * from the stored status and activation.
 */
using System.ComponentModel;
using Alvario.Infrastructure;
using CleanMyPC.Promo.Models;
using CleanMyPC.Promo.Models.CustomPromo;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Promo.ViewModels.CustomViewModels
{
  public class HalloweeneCloseablePromoViewModel : CloseablePromoViemModel
  {
    private readonly HalloweeeneCloseablePromoModel halloweenePromoModel;

    public HalloweeneCloseablePromoViewModel(HalloweeeneCloseablePromoModel promoModel)
        : base(promoModel)
    {
      halloweenePromoModel = promoModel;
      ShowCommand = new CommandModel(Show, this.CanShow);
      HideCommand = new CommandModel(this.Hide, this.CanHide);
      // This writes the model's own value back to itself; its only effect is the change
      // notification raised by the setter.
      IsClosedInternalContent = promoModel.IsClosedInternalContent;
    }

    public bool IsClosedInternalContent
    {
      get => halloweenePromoModel.IsClosedInternalContent;
      set
      {
        halloweenePromoModel.IsClosedInternalContent = value;
        RaisePropertyChanged(() => IsClosedInternalContent);
      }
    }

    public override void CtaClick(object obj)
    {
      base.CtaClick(obj);
      RaisePropertyChanged(() => IsClosedInternalContent);
    }

    public override void Refresh()
    {
      halloweenePromoModel.ReinitializeIsClosedInternalContent();
      RefreshProperties();
    }

    private void Show(object obj)
    {
      halloweenePromoModel.Show(obj);
      RefreshProperties();
    }

    /// <summary>
    /// True only while the inner part is collapsed and the app is not activated.
    /// </summary>
    private bool CanShow(object obj)
    {
      return halloweenePromoModel.CanShowPromoContent;
    }

    private void Hide(object obj)
    {
      halloweenePromoModel.Close(obj);
      RefreshProperties();
    }

    private bool CanHide(object obj)
    {
      // The model's IsShowPromoContent always reads true, so hiding is always allowed.
      return halloweenePromoModel.IsShowPromoContent;
    }

    private void RefreshProperties()
    {
      this.RaisePropertyChanged(() => CanShowPromoContent);
      this.RaisePropertyChanged(() => IsClosedInternalContent);
      this.RaisePropertyChanged(() => IsShowPromoContent);
    }
  }
}
