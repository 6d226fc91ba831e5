/*
 * Builds a CornerRadius that is the same on all four corners, from the bound value, optionally
 * scaled by the parameter.
 */
using CleanMyPC.Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class CornerRadiusValueConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both numbers are parsed with the binding's culture, so the decimal separator must
            // match it; text that won't parse throws. Example: value 10 with parameter "0.5" gives
            // a radius of 5.
            var val = double.Parse(value.ToString(), culture);
            if (parameter != null)
            {
                val *= double.Parse(parameter.ToString(), culture);
            }

            return new CornerRadius(val);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
