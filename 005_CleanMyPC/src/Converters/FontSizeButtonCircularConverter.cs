/*
 * Turns the converter parameter into a font size that is 5 smaller under JA and 4 smaller under
 * ES, so "14" gives 9 or 10. The string switch matches language codes case-sensitively.
 */
using System;
using System.Globalization;
using System.Windows;

using CleanMyPC.Common;

using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class FontSizeButtonCircularConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double size = 14;
            // The default of 14 is replaced by the parse result, which is 0 for text that is not a
            // number.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "JA":
                        return size - 5.0;
                    case "ES":
                        return size - 4.0;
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
