/*
 * Shows an element only when the bound DateTime has a year after 1. A default DateTime, whose year
 * is 1, and non-DateTime values, whose cast throws, both give Hidden, which keeps the element's
 * layout space, unlike Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class InstallationDateExtensionConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (((DateTime)value).Year > 1)
                {
                    return Visibility.Visible;
                }
            }
            catch
            {
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
