/*
 * Toggles elements of the My Computer screen by the converter parameter alone, ignoring the bound
 * value. While the DateConstants campaign check is true, only the campaign context is Visible;
 * otherwise only the small-font context is. A non-string parameter, or an exception from the
 * campaign check, collapses the element.
 */
using static Alvario.Common.ApplicationConstants;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters.MyComputer
{
    internal sealed class MyComputerDiscountTypeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string context = (string)parameter;

                if (DateConstants.IsInChristmas2017Campaign())
                {
                    return context == ApplicationConstants.Context.Christmas2017 ? Visibility.Visible : Visibility.Collapsed;
                }

                return context == ApplicationConstants.Context.Christmas2017SmallFont ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
