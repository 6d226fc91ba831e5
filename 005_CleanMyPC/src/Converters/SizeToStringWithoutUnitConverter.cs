/*
 * Formats a byte count as a bare number without a unit. The scale is chosen by decimal thresholds,
 * but the count is divided by binary powers.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class SizeToStringWithoutUnitConverter : IValueConverter
    {
        public Common.Locale CurrentLocale;

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                // A null value converts to 0 and shows "0".
                var curValueType = System.Convert.ToInt64(value);

                if (CurrentLocale == null || (App.CurrentApp != null && CurrentLocale != App.CurrentApp.Locale))
                    CurrentLocale = App.CurrentApp.Locale;

                string sizeContent;
                if (curValueType >= Math.Pow(1000, 3))
                {
                    // The result is rounded to two decimal places, as SizeToStringConverter does, and
                    // formatted with the current culture, e.g. 1,500,000,000 gives 1.4.
                    sizeContent = string.Format("{0:0.##}", curValueType / Math.Pow(1024, 3));
                }
                else if (curValueType >= Math.Pow(1000, 2))
                {
                     sizeContent = string.Format("{0:0.##}", curValueType / Math.Pow(1024, 2));
                }
                else if (curValueType >= Math.Pow(1000, 1))
                {
                     // Because the thresholds are powers of 1000 and the divisors powers of 1024,
                     // a value just over a threshold shows below one, e.g. 1000 bytes gives 0.98.
                     sizeContent = string.Format("{0:0.##}", curValueType / Math.Pow(1024, 1));
                }
                else if (curValueType > 0)
                {
                     // Counts under 1000 are printed as whole bytes.
                     sizeContent = string.Format("{0}", curValueType);
                }
                else
                {
                     // Zero and negative counts both show "0".
                     sizeContent = string.Format("{0}", 0);
                }

                return sizeContent;
            }
            catch
            {
                // A value Convert.ToInt64 cannot handle, such as a non-numeric string, ends up
                // here as an empty string.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
