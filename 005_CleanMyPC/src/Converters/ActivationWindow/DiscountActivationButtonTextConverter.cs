/*
 * Discount variant of the button caption converter: it overrides Convert to return the sale
 * caption for every input, so the base per-type hooks are never called.
 */
using System;
using System.Globalization;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal sealed class DiscountActivationButtonTextConverter : DefaultActivationButtonTextConverter
    {
        #region Overrides of DefaultActivationButtonTextConverter

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return App.CurrentApp.Locale.PurchaseSaleButtonText;
        }

        #endregion
    }
}
