using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The unit part of a size as SizeToStringConverter shows it ("MB" of "1.43 MB"); the
    /// parameter "full" picks the long unit name. A value that is no number gives an empty text.
    /// </summary>
    public class OnlyTypeSizeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string number, unit;
                SizeToStringConverter.Split(System.Convert.ToInt64(value), parameter != null && parameter.ToString() == "full", out number, out unit);
                return unit;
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
