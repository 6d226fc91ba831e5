using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The registry line of the left menu: values[0] is the count of selected registry errors,
    /// values[1] the count found; "12 / 40" while only part is selected, just the count when all
    /// is. Values that are no numbers give an empty text.
    /// </summary>
    public class LeftMenuRegistrySizeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                long selected = System.Convert.ToInt64(values[0]);
                long total = System.Convert.ToInt64(values[1]);
                return selected == total ? total.ToString() : selected + " / " + total;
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
