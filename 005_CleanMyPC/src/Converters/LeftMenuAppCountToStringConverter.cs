using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The left menu's line of the screens that list programs (autorun, uninstaller): the number
    /// of programs. A value that is no number gives an empty text.
    /// </summary>
    public class LeftMenuAppCountToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return System.Convert.ToInt64(value).ToString(culture ?? CultureInfo.CurrentCulture);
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
