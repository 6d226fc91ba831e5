using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The size line under a module's name in the left menu. values[0] is the selected size,
    /// values[1] the total, both in bytes: "1.2 GB / 3.4 GB" while only part is selected, just the
    /// total when all is. Values that are no numbers give an empty text.
    /// </summary>
    public class LeftMenuSizeToStringConverter : IMultiValueConverter
    {
        private readonly SizeToStringConverter sizeToString = new SizeToStringConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                long selected = System.Convert.ToInt64(values[0]);
                long total = System.Convert.ToInt64(values[1]);
                string totalText = (string)sizeToString.Convert(total, typeof(string), parameter, culture);
                return selected == total ? totalText : sizeToString.Convert(selected, typeof(string), parameter, culture) + " / " + totalText;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
