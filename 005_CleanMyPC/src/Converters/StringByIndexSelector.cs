/*
 * Picks one string from a multi-binding, where values[0] is a zero-based index into the values
 * that follow it.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class StringByIndexSelector : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The +1 skips the index itself, so index 2 returns values[3]; an out-of-range or
                // non-numeric index gives an empty string.
                int index = System.Convert.ToInt32(values[0]) + 1;
                return System.Convert.ToString(values[index]);
            }
            catch
            {
                return "";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
