using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// String.Format for bindings: the first value is the format, the others are its arguments.
    /// </summary>
    public class StringFormatEmulator : IMultiValueConverter
    {
        private static StringFormatEmulator instance;

        public static StringFormatEmulator Instance => instance ?? (instance = new StringFormatEmulator());

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0 || !(values[0] is string format))
            {
                return string.Empty;
            }

            return string.Format(culture ?? CultureInfo.CurrentCulture, format, values.Skip(1).ToArray());
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
