/*
 * Returns the converter parameter parsed as a font size, reduced for two languages: 4 less for ES
 * and 5 less for JA. For example, parameter "31" under JA gives 26.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeActivationLabelConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            // A parameter that is not a string throws here, since nothing catches it; text that
            // does not parse leaves size at 0.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "ES":
                        return size - 4.0;
                    case "JA":
                        return size - 5.0;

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
