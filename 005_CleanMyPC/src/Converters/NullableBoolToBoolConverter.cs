/*
 * Flattens a bound nullable bool into a plain bool. Null becomes true, true and false pass
 * through, and a value of another type fails the cast and yields false.
 */
using System;
using System.Globalization;

namespace CleanMyPC.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class NullableBoolToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool? result = (bool?)value;
                return result.HasValue ? result.Value : true;
            }
            catch
            {
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
