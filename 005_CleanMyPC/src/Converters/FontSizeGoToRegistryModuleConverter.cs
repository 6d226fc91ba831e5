/*
 * Converts the numeric converter parameter into a font size that drops by 2 for FR and ZH-HANS and
 * by 1 for JA, so "31" gives 29, 29 or 30. Other languages keep the parsed value.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeGoToRegistryModuleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            // The initial 31 is always overwritten, and a non-numeric parameter becomes 0.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "FR":
                        return size - 2.0;
                    case "JA":
                        return size - 1.0;
                    case "ZH-HANS":
                        return size - 2.0;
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
