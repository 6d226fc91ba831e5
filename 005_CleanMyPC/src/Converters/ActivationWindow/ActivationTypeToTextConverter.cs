/*
 * Chooses the activation description converter on each conversion and forwards the binding inputs
 * to it. It uses the discount subclass while the DateConstants campaign check is true and the
 * default one otherwise. A fresh converter per call matters because the chosen one stores the
 * call's arguments in fields. Any exception it throws, including one for an unknown context,
 * becomes an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Converters.ActivationWindows;
using static Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal sealed class ActivationTypeToTextConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var activationTypeToTextConverter = GetActivationTypeToTextConverterForConditions();

            try
            {
                return activationTypeToTextConverter.Convert(values, targetType, parameter, culture);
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

        private IMultiValueConverter GetActivationTypeToTextConverterForConditions()
        {
            if (DateConstants.IsInChristmas2017Campaign())
            {
                return new DiscountActivationTypeToTextConverter();
            }

            return new DefaultActivationTypeToTextConverter();
        }
    }
}
