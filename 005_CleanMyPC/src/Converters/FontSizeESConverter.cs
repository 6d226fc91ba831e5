/*
 * Returns the converter parameter parsed as a font size, minus 2 when the interface language is
 * ES, so "14" yields 12 for ES and 14 otherwise.
 */
using System;
using System.Globalization;
using System.Windows;

using CleanMyPC.Common;

using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class FontSizeESConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double size = 14;
            // Null or unparsable text leaves size at 0 rather than the initial 14, and a
            // non-string parameter throws InvalidCastException to the binding.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "ES":
                        return size - 2.0;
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
