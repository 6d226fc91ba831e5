/*
 * Shows an element when the bound count converts to more than 1. With the parameter "reversed",
 * matched ignoring case, it shows the element for 1 or fewer instead, so 3 gives Visible normally
 * and Collapsed when reversed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class IsOneOrManyToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nothing catches a value Convert.ToInt32 rejects, and null converts to 0.
            int i = System.Convert.ToInt32(value);
            if (parameter != null)
            {
                if (System.Convert.ToString(parameter).Equals("reversed", StringComparison.InvariantCultureIgnoreCase))
                {
                    return (i > 1) ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            return (i > 1) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
