/*
 * Collapses an element when the bound value converts to the integer 0 and shows it otherwise. Null
 * converts to 0 and collapses, and so does 0.4, which rounds to 0. A value Convert.ToInt32
 * rejects, such as non-numeric text, makes the element Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class IntegerToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return (System.Convert.ToInt32(value) == 0) ? Visibility.Collapsed : Visibility.Visible;
            }
            catch
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
