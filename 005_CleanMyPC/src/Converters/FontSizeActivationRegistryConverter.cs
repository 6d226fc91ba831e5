/*
 * Returns the converter parameter parsed as a font size. The FR, ZH-HANT and JA cases each
 * subtract zero, so every language, and a missing UserSettings.Current, gets the parsed value
 * unchanged.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeActivationRegistryConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            // TryParse overwrites the default 31, giving 0 when the parameter is null or not a
            // number.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "FR":
                        return size - 0.0;
                    case "ZH-HANT":
                        return size - 0.0;
                    case "JA":
                        return size - 0.0;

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
