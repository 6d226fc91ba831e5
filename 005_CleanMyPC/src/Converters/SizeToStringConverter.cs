using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Shows a size in bytes (a number or its text) as "1.43 MB" in the current language's units,
    /// by the same steps as SizeToStringLeftoversConverter: the thresholds are powers of 1000, the
    /// divisors powers of 1024, and zero or less shows as "0 MB". The parameter "full" picks the
    /// long unit names. A value that is no number gives an empty text.
    /// </summary>
    public class SizeToStringConverter : IValueConverter
    {
        /// <summary>
        /// The language whose units are shown; the program's own when not set.
        /// </summary>
        public Locale CurrentLocale { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string number, unit;
                Split(System.Convert.ToInt64(value), parameter != null && parameter.ToString() == "full", out number, out unit, CurrentLocale);
                return number + " " + unit;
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

        /// <summary>
        /// The number and the unit of a size, apart, for the converters that show only one of them.
        /// </summary>
        internal static void Split(long size, bool fullUnit, out string number, out string unit, Locale locale = null)
        {
            locale = locale ?? App.CurrentApp.Locale;
            if (size >= 1000000000L)
            {
                number = string.Format("{0:0.##}", size / 1073741824.0);
                unit = fullUnit ? locale.GbFull : locale.Gb;
            }
            else if (size >= 1000000L)
            {
                number = string.Format("{0:0.##}", size / 1048576.0);
                unit = fullUnit ? locale.MbFull : locale.Mb;
            }
            else if (size >= 1000L)
            {
                number = string.Format("{0:0.##}", size / 1024.0);
                unit = fullUnit ? locale.KbFull : locale.Kb;
            }
            else if (size > 0L)
            {
                number = size.ToString();
                unit = fullUnit ? locale.BFull : locale.B;
            }
            else
            {
                number = "0";
                unit = fullUnit ? locale.MbFull : locale.Mb;
            }
        }
    }
}
