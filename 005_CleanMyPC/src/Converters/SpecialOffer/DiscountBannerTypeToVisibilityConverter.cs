/*
 * Decides whether a discount banner is shown, from the current computer module view, the promo
 * flags, and the banner's offer type given as the parameter. The Options view and an empty
 * parameter always hide it. The Christmas banner shows when no promo flag is true, and the Jack
 * banner shows when the first promo flag is true. Errors and unknown offer types hide the banner.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.Effects.Service.Models;
using CleanMyPC.Interfaces;
using JetBrains.Annotations;
using Alvario.Infrastructure.MainModules.Enums;

namespace CleanMyPC.Converters.SpecialOffer
{
    [UsedImplicitly]
    public class DiscountBannerTypeToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Index of the view state among the bound values. The promo flags follow from
        /// PromoParameterOffset on.
        /// </summary>
        private const int MyComputerModuleViewStateParameterOffset = 0;
        private const int PromoParameterOffset = 1;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string stringParameter = parameter as string;
                // A value that is not the enum, such as UnsetValue, makes the cast throw, and the
                // banner collapses through the catch.
                if ((MyComputerModuleView)values[MyComputerModuleViewStateParameterOffset] == MyComputerModuleView.Options)
                {
                    return Visibility.Collapsed;
                }

                if (String.IsNullOrEmpty(stringParameter))
                {
                    return Visibility.Collapsed;
                }

                if (String.Equals(stringParameter,
                                  SpecialOfferType.Christmas.ToString(),
                                  StringComparison.OrdinalIgnoreCase))
                {
                    // E.g. flags [false, null] give visible and [false, true] give collapsed.
                    // GetBoolean treats null and non-booleans as false.
                    bool displayMainBanner = values.Skip(1).All(item => !GetBoolean(item));

                    return GetVisibilityFromBoolean(displayMainBanner);
                }
                else if (String.Equals(stringParameter,
                                       SpecialOfferType.Jack.ToString(),
                                       StringComparison.OrdinalIgnoreCase))
                {
                    bool displaySubBanner = GetBoolean(values[PromoParameterOffset]);

                    return GetVisibilityFromBoolean(displaySubBanner);
                }               
            }
            catch
            {
                return Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }



        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private bool GetBoolean(object value)
        {
            return value is bool @bool && @bool;
        }

        private Visibility GetVisibilityFromBoolean(bool value)
        {
            return value
                       ? Visibility.Visible
                       : Visibility.Collapsed;
        }
    }
}
