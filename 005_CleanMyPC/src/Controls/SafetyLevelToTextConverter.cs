/*
 * Maps the safety level in the first bound value to a localized label for a WPF multi-binding. The
 * strings are always read from the application's current locale, and converting back is not
 * supported.
 */
using CleanMyPC.Common;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Controls
{
    public class SafetyLevelToTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            try
            {
                // Any value that Convert.ToInt32 accepts works here, such as a boxed 2 or the
                // string "2". A missing or non-numeric value throws and goes to the catch.
                int type = System.Convert.ToInt32(values[0]); ;
                // The cast must still succeed. A second value of another type throws here and
                // sends control to the catch.
                Locale locale = (Locale)values[1];
                locale = App.CurrentApp.Locale;

                if (locale != null)
                {
                    // Levels 3 and 4 share the same text. Any other number, such as 5 or -1,
                    // yields an empty string rather than null.
                    return type switch
                    {
                        0 => locale.PrivacyPBInactive,
                        1 => locale.PrivacyPBLow,
                        2 => locale.PrivacyPBAverage,
                        3 => locale.PrivacyPBSafe,
                        4 => locale.PrivacyPBSafe,
                        _ => "",
                    };
                }
            }
            catch
            {
                // On any failure, the raw first value is shown instead of a label, or null if
                // there are no values.
                return values != null && values.Length > 0 ? values[0] : null;
            }

            // Reached only when the application's current locale is null.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
