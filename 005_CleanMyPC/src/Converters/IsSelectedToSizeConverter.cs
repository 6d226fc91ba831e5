/*
 * Maps a bound bool to a size returned as a boxed int: false gives 16 and true gives 54. A null or
 * non-bool value fails the cast and also gives 16.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class IsSelectedToSizeConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return (((bool)value) == false) ? 16 : 54;
            }
            catch
            {
                return 16;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
