/*
 * Uppercases the text form of a bound value for display.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.StringConverters
{
    public class UpperCaseStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // ToUpper uses the current culture. A null value, or a ToString that throws,
                // returns the original value unchanged.
                if (value != null)
                    return value.ToString().ToUpper();
            }
            catch
            {
                // ignored
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
