/*
 * Shows an element when the bound count is above zero and hides it otherwise.
 */
using CleanMyPC.Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class CountToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses Hidden rather than Collapsed, so the element keeps its layout space at zero. A
            // value that isn't a boxed int throws, and nothing catches it.
            return (int)value > 0 ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
