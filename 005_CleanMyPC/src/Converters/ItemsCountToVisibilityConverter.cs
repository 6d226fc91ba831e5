/*
 * Returns Visible when the bound value is not a positive int and Collapsed when it is, so the
 * element shows only for zero, negative, null or non-int counts.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class ItemsCountToVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A boxed long or other numeric type does not match int? and counts as no items.
            int? count = value as int?;
            if (count.HasValue && count > 0)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
