/*
 * Returns true when every bound value has the same text form as the first one.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Chcecks if given binding strings are equal.
    /// </summary>
    public class StringsAreEqualConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = true;
            string currentValue = null;

            // With no values, the loop does nothing and the result stays true.
            if (values.Length != 0)
            {
                currentValue = values[0].ToString();
            }

            foreach (var value in values)
            {
                // Values are compared by ToString, so the number 1 and the string "1" count as
                // equal. The first mismatch ends the loop with false.
                if (value.ToString() == currentValue)
                    continue;

                result = false;

                break;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
