/*
 * Returns the parsed converter parameter as a font size, reduced by 2 for FR, 4 for JA and 6 for
 * ZH-HANS, so "31" yields 29, 27 or 25. Any other language returns the parsed value.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeTermsOfServiceViewTitleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            // A parameter that fails to parse sets size to 0 before the offsets are taken off.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "FR":
                        return size - 2.0;
                    case "JA":
                        return size - 4.0;
                    case "ZH-HANS":
                        return size - 6.0;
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
