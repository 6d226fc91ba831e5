/*
 * Returns the converter parameter parsed as a font size, 9 smaller under FR, so "30" gives 21.
 * Every other language gets the parsed value.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeZenmeLioAnniversaryTitleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // Needs no initial value because TryParse always assigns its out argument, giving 0
            // when parsing fails.
            double size;
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "FR":
                        return size - 9;
                }
            }
            return  size;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
