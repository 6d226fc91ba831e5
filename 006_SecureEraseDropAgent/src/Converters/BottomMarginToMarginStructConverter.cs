/*
 * One-way binding converter that turns a single number into a Thickness with only a bottom margin.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SecureEraseDropAgent.Converters
{
    public class BottomMarginToMarginStructConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var doubleValue = System.Convert.ToDouble(value);
                return new Thickness(0, 0, 0, doubleValue);
            }
            catch
            {
                return new Thickness();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
