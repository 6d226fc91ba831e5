/*
 * Shrinks the parsed converter parameter by language: 5 for FR, 4 for ZH-HANS, and 3 for ZH-HANT
 * or JA, which share a case. Other languages, or no current settings, get the parameter as it is;
 * for example, "31" under ZH-HANT gives 28.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeActivationThankYouConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "FR":
                        return size - 5.0;
                    case "ZH-HANS":
                        return size - 4.0;
                    // Falls through to the JA case, so both languages get the same size.
                    case "ZH-HANT":
                    case "JA":
                        return size - 3.0;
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
