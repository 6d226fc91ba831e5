/*
 * Derives an integer font size from a bound double by dividing it by 3.4 and rounding to the
 * nearest integer, so 34.0 gives 10 and 40.0 gives 12 (11.76 rounded).
 */
using System;
using System.Globalization;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeForCleanMyPC : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            return System.Convert.ToInt32((double)value / 3.4);
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
