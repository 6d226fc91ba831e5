/*
 * Chooses a button caption from a bound bool: true gives the localized Disable text and false
 * gives Enable. Null or non-bool values fail the cast and yield an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class IsEnabledToButtonTextConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ((bool)value) ? App.CurrentApp.Locale.Disable : App.CurrentApp.Locale.Enable;
            }
            catch
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
