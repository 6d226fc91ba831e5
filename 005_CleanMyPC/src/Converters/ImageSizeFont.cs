/*
 * Derives an integer size from a bound double by dividing it by 3.4 and rounding to the nearest
 * integer, so 17.0 gives 5. Any other boxed type fails the unboxing cast.
 */
using System;
using System.Globalization;

namespace CleanMyPC.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class ImageSizeFont : IValueConverter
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
