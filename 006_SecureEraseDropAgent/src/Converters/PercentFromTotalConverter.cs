/*
 * Multi-binding converter that returns a percentage of a total. values[0] is the total width and
 * values[1] is the percent.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SecureEraseDropAgent.Converters
{
    public class PercentFromTotalConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var width = System.Convert.ToDouble(values[0]);
                var value = System.Convert.ToDouble(values[1]);
                // For example, width 200 and value 25 give 50. A missing element, a null array or
                // an unconvertible value such as DependencyProperty.UnsetValue reaches the catch
                // and returns 0.
                return value * width / 100;
            }
            catch
            {
                return 0d;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
