/*
 * Converts a bound double to a third of itself as an int; Convert.ToInt32 rounds to the nearest
 * whole number, with ties to even.
 */
using CleanMyPC.Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class CanvasSizeConvertor : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: 100 gives 33.33 and so 33, while 7.5 gives 2.5 and so 2. A value that isn't
            // a boxed double throws here.
            return System.Convert.ToInt32((double)value / 3);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
