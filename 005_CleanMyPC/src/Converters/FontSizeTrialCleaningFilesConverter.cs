/*
 * Returns the converter parameter parsed as a font size, one point smaller only when the interface
 * language is ZH-HANT, so "31" gives 30.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeTrialCleaningFilesConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            // TryParse replaces the default 31 with its result, which is 0 for text that is not a
            // number.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "ZH-HANT":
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
