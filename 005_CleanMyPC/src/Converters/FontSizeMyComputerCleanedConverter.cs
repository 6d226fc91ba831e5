/*
 * Shrinks a font size, given as the binding parameter, for Russian and German interfaces; the
 * bound value is ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    public class FontSizeMyComputerCleanedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double resultValue = 14;
            // TryParse replaces the 14 with 0 when the parameter is null or not a number, and a
            // parameter that isn't a string throws on the cast. Example: "24" gives 20 for "ru",
            // 19 for "de" and 24 otherwise.
            var success = double.TryParse((string) parameter, out resultValue);

            if (UserSettings.Current != null)
            {
                if (UserSettings.Current.InterfaceLanguage == "ru")
                {
                    return resultValue - 4;
                }
                if (UserSettings.Current.InterfaceLanguage == "de")
                {
                    return resultValue - 5;
                }
            }

            return resultValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
