/*
 * Picks the button text converter for the activation window on each conversion and forwards all
 * binding inputs to it. It uses the discount converter while the DateConstants campaign check is
 * true and the default one otherwise. A new converter is built on every call, and any exception
 * from the chosen converter becomes an empty string.
 */
using CleanMyPC.Converters.ActivationWindows;
using static Alvario.Common.ApplicationConstants;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class ActivationButtonTextConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Selection runs outside the try, so an exception from the campaign check itself still
            // reaches the binding.
            var activationButtonTextConverter = GetActivationButtonTextConverterForConditions();

            try
            {
                return activationButtonTextConverter.Convert(values, targetType, parameter, culture);
            }
            catch
            {
                return string.Empty;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        private IMultiValueConverter GetActivationButtonTextConverterForConditions()
        {
            if(DateConstants.IsInChristmas2017Campaign())
            {
                return new DiscountActivationButtonTextConverter();
            }

            return new DefaultActivationButtonTextConverter();
        }
    }
}
