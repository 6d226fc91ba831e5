/*
 * Binds a PromoModel to the view. Texts are resolved through ContentBags, visibility is read from
 * and written to the model, and the call-to-action command forwards to the model and then raises
 * notifications.
 */
using System;
using System.Windows.Input;
using CleanMyPC.Promo.Models;
using Alvario.Infrastructure;
using CleanMyPC.Common;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Promo.ViewModels
{
  public class PromoViewModel : ViewModelBase
  {
    private readonly bool isActivated;

    public PromoViewModel(PromoModel promoModel)
    {
      PromoModel = promoModel;
      CtaClickCommand = new CommandModel(CtaClick, CanCtaClick);
      // Activation is captured once, so the texts keep the state from construction even if
      // activation changes later.
      isActivated = ActivationApp.IsActivated;
    }

    public PromoModel PromoModel { get; }

    public ICommand CtaClickCommand { get; set; }

    public string IconResourceUri => PromoModel.IconResourceUri.GetContent(isActivated);

    public string TitleResourceKey => PromoModel.TitleResourceKey.GetContent(isActivated);

    public string ContentResourceKey => PromoModel.ContentResourceKey.GetContent(isActivated);

    public FormattableString CtaContent => PromoModel.CtaContent;

    public virtual bool CanShowPromoContent => PromoModel.CanShowPromoContent;


    public virtual bool IsShowPromoContent
    {
      get => PromoModel.IsShowPromoContent;
      set
      {
        // The model may ignore the write, as the static promo does, but the notification is still
        // raised.
        PromoModel.IsShowPromoContent = value;
        RaisePropertyChanged(() => IsShowPromoContent);
      }
    }

    public virtual void CtaClick(object obj)
    {
      PromoModel.CtaClick(obj);
      RaisePropertyChanged(() => CanShowPromoContent);
      RaisePropertyChanged(() => IsShowPromoContent);
    }

    public virtual bool CanCtaClick(object obj)
    {
      return true;
    }

    /// <summary>
    /// An empty hook that subclasses override to recompute model state and raise notifications
    /// again.
    /// </summary>
    public virtual void Refresh()
    {
    }
  }
}
