using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The number part of a size as SizeToStringConverter shows it ("1.43" of "1.43 MB"), for
    /// screens that set the unit apart. A value that is no number gives an empty text.
    /// </summary>
    public class OnlySizeSizeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string number, unit;
                SizeToStringConverter.Split(System.Convert.ToInt64(value), false, out number, out unit);
                return number;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
