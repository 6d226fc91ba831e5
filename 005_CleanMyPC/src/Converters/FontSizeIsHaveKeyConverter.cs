/*
 * Returns the parsed converter parameter as a font size, lowered by 1 for JA, ZH-HANS and ES and
 * by 2 for ZH-HANT, so "31" under ZH-HANT gives 29. Unlisted languages and a null
 * UserSettings.Current keep the parsed value.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeIsHaveKeyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    // JA falls through to the ZH-HANS case and shares its offset.
                    case "JA":
                    case "ZH-HANS":
                        return size - 1.0;
                    case "ZH-HANT":
                        return size - 2.0;
                    case "ES":
                        return size - 1.0;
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
