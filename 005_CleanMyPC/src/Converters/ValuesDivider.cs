/*
 * Divides one number by another for bindings, either as a single-value converter whose parameter
 * is the divisor or as a multi-value converter over values[0] and values[1]. In both forms an
 * unconvertible numerator becomes 0 and an unconvertible divisor becomes 1; for example, 10 and 4
 * give 2.5.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class ValuesDivider : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double valueD;
            try
            {
                valueD = System.Convert.ToDouble(value);
            }
            catch
            {
                valueD = 0;
            }
            double parameterD;
            try
            {
                parameterD = System.Convert.ToDouble(parameter);
            }
            catch
            {
                parameterD = 1;
            }
            // Hands both numbers to the multi-value Convert so the division happens in one place.
            return Convert(new object[] { valueD, parameterD }, targetType, null, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double numerator;
            try
            {
                numerator = System.Convert.ToDouble(values[0]);
            }
            catch
            {
                numerator = 0;
            }

            double divisor;
            try
            {
                divisor = System.Convert.ToDouble(values[1]);
            }
            catch
            {
                // A values array with fewer than two items throws here and also gets divisor 1.
                divisor = 1;
            }

            // Double division does not throw: a zero divisor gives positive or negative infinity,
            // or NaN when the numerator is also 0.
            return numerator / divisor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
