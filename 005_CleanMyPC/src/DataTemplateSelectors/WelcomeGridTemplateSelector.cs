/*
 * Chooses the welcome grid's template from a promo view model. The Halloween promo, matched by Id
 * ignoring case, gets its own template, and every other promo gets the default. Items that aren't
 * promo view models give null, and so does any exception, such as one from a null PromoModel.
 */
using CleanMyPC.Promo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.DataTemplateSelectors
{
    public class WelcomeGridTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultWelcomeTemplate { get; set; }
        public DataTemplate HalloweenWelcomeTemplate { get; set; }


        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if (item is PromoViewModel promoViewModel)
                {
                    if (string.Equals(
                        promoViewModel.PromoModel.Id,
                        Alvario.Common.ApplicationConstants.PromoConstants.HalloweenPromoV1,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return HalloweenWelcomeTemplate;
                    }

                    return DefaultWelcomeTemplate;
                }
            }
            catch
            {
                return default;
            }

            return default;
        }
    }
}
