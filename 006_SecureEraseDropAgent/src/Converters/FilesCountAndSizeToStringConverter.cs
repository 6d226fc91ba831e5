/*
 * Builds the label for a file count and a total size from a multi-binding: the count, the Items
 * word, then the size with a unit word taken from App.CurrentApp.Locale; conversion back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace SecureEraseDropAgent.Converters
{
    public class FilesCountAndSizeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // values[0] is the count and values[1] the size in bytes; too few values or one
                // that cannot be converted throws, and the catch then returns an empty string.
                int number = System.Convert.ToInt32(values[0]);
                long size = System.Convert.ToInt64(values[1]);
                string sizeStr = "";
                // Thresholds are powers of 1000 while divisors are powers of 1024; e.g. 1,500,000
                // bytes passes the 1,000,000 test and prints 1,500,000 / 1,048,576 = 1.43 with the
                // Mb word.
                if (size >= 1000 * 1000 * 1000)
                {
                    sizeStr = string.Format("{0:0.00} {1}", size / 1073741824d, App.CurrentApp.Locale.Gb);
                }
                else if (size >= 1000 * 1000)
                {
                    sizeStr = string.Format("{0:0.00} {1}", size / 1048576d, App.CurrentApp.Locale.Mb);
                }
                else if (size >= 1000)
                {
                    sizeStr = string.Format("{0:0.00} {1}", size / 1024d, App.CurrentApp.Locale.Kb);
                }
                else if (size > 0)
                {
                    sizeStr = string.Format("{0:0} {1}", size, App.CurrentApp.Locale.B);
                }
                else
                {
                    // Zero or negative sizes print the Locale.Zero text followed by the Mb word.
                    sizeStr = string.Format("{0:0} {1}", App.CurrentApp.Locale.Zero, App.CurrentApp.Locale.Mb);
                }
                // A count of zero or less is also replaced by the Locale.Zero text.
                return string.Format("{0} {1} {2}", (number > 0) ? number.ToString() : App.CurrentApp.Locale.Zero, App.CurrentApp.Locale.Items, sizeStr);
            }
            catch
            {
                return "";
            }
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes,
            object
                parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
