/*
 * Cuts a font size, given as the binding parameter, by 2.5 when the interface language is "ru";
 * the bound value is ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    public class FontSizeTotalCleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double resultValue = 14;
            // TryParse overwrites the 14, so a null or non-numeric parameter gives 0. Example:
            // "20" gives 17.5 in Russian and 20 in any other language.
            var success = double.TryParse((string)parameter, out resultValue);

            if (UserSettings.Current != null)
            {
                if (UserSettings.Current.InterfaceLanguage == "ru")
                {
                    return resultValue - 2.5;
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
