/*
 * Ignores its input and always returns an empty string. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class XTKeyToType : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
