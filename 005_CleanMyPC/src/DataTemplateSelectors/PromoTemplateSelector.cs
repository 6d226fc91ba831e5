/*
 * Picks the data template for a promo view model. Its model's Id is compared, ignoring case, with
 * five known promo Ids in a fixed order, and the first match returns that promo's template. A
 * promo with no known Id falls back by type, to the closeable or the static default. Items that
 * aren't promo view models, and any exception, give null.
 */
using CleanMyPC.Promo.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using CleanMyPC.Promo.ViewModels;

namespace CleanMyPC.DataTemplateSelectors
{
    public class PromoTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ZenmeLioAnniversaryDataTemplate { get; set; }

        public DataTemplate DefaultCloseableDataTemplate { get; set; }

        public DataTemplate DefaultStaticDataTemplate { get; set; }

        public DataTemplate WelcomeWithDiscountPromo { get; set; }

        public DataTemplate HalloweenTemplate { get; set; }

        public DataTemplate LorritraTemplate { get; set; }

        public DataTemplate NewFasterScanTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if (item is PromoViewModel promoViewModel)
                {
                    // A null PromoModel throws on the Id read below, and the catch turns that into
                    // null. A null Id simply matches none of the constants, because string.Equals
                    // is false when only one side is null.
                    var promoModel = promoViewModel.PromoModel;
                    if (string.Equals(
                        promoModel.Id,
                        Alvario.Common.ApplicationConstants.PromoConstants.ZenmeLioAnniversary,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return ZenmeLioAnniversaryDataTemplate;
                    }

                    if (string.Equals(
                        promoModel.Id,
                        Alvario.Common.ApplicationConstants.PromoConstants.WelcomePromo,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return WelcomeWithDiscountPromo;
                    }

                    if (string.Equals(
                        promoModel.Id,
                        Alvario.Common.ApplicationConstants.PromoConstants.HalloweenPromoV1,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return HalloweenTemplate;
                    }

                    if (string.Equals(
                        promoModel.Id,
                        Alvario.Common.ApplicationConstants.PromoConstants.LorritraCourses,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return LorritraTemplate;
                    }

                    if (string.Equals(
                        promoModel.Id,
                        Alvario.Common.ApplicationConstants.PromoConstants.NewFasterScan,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return NewFasterScanTemplate;
                    }

                    // The type is tested only after every Id check, so a closeable view model with
                    // a known Id still gets that Id's template. Example: a CloseablePromoViemModel
                    // whose Id matches HalloweenPromoV1 in different casing gets
                    // HalloweenTemplate.
                    if (promoViewModel is CloseablePromoViemModel)
                    {
                        return DefaultCloseableDataTemplate;
                    }

                    return DefaultStaticDataTemplate;
                }
            }
            catch
            {
                return default;
            }

            // Reached when the item isn't a PromoViewModel, null included; default for
            // DataTemplate is null.
            return default;
        }
    }
}
