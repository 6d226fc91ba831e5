/*
 * Maps an opacity x to 1 - x in both directions, for example 0.3 to 0.7, so the conversion is its
 * own inverse and works in two-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class OpacityToInvertedOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 1.0 - System.Convert.ToDouble(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 1.0 - System.Convert.ToDouble(value);
        }
    }
}
