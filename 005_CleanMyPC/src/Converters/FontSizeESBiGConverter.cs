/*
 * Returns the parsed converter parameter as a font size, 6 smaller when the interface language is
 * exactly ES, so "20" gives 14. Other languages and a null UserSettings.Current get the parameter
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows;

using CleanMyPC.Common;

using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class FontSizeESBiGConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double size = 14;
            // The cast accepts only a string or null parameter, and null parses to 0.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "ES":
                        return size - 6.0;
                }
            }
            return size;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
