/*
 * Picks the icon template for the computer view by comparing the promotion id in a PromoViewModel
 * with the Christmas and Halloween ids. Other ids and other kinds of item fall back to the default
 * template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CleanMyPC.Promo.Models;
using CleanMyPC.Promo.ViewModels;

namespace CleanMyPC.Converters.SpecialOffer
{
    public class MyComputerIconSelector : DataTemplateSelector
    {
        public DataTemplate DefaultMyComputerIcon { get; set; }
        public DataTemplate HalloweenMyComputerIcon { get; set; }
        public DataTemplate DiscountBalloonIcon { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if (item is PromoViewModel promoViewModel)
                {
                    PromoModel promoModel = promoViewModel.PromoModel;

                    // Ids are compared ignoring case. A null Id fails both comparisons and gets
                    // the default.
                    if (String.Equals(promoModel.Id, PromotionId.Christmas, StringComparison.OrdinalIgnoreCase))
                    {
                        return DiscountBalloonIcon;
                    }

                    if (String.Equals(promoModel.Id, PromotionId.Halloween, StringComparison.OrdinalIgnoreCase))
                    {
                        return HalloweenMyComputerIcon;
                    }

                    return DefaultMyComputerIcon;
                }
                else
                {
                    return DefaultMyComputerIcon;
                }
            }
            catch
            {
                // Reached when, for example, PromoModel is null and reading its Id throws.
                return null;
            }
        }
    }
}
