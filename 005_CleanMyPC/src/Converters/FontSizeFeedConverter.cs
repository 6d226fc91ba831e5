/*
 * Returns the parsed converter parameter as a font size, cut by 6 only for ZH-HANT, so "18" gives
 * 12. The bound value is ignored, so the size changes only through the parameter and the language
 * setting.
 */
using System;
using System.Globalization;
using System.Windows;

using CleanMyPC.Common;

using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class FontSizeFeedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double size = 14;
            // Null or non-numeric text gives 0.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "ZH-HANT":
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
