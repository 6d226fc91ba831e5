/*
 * Turns the converter parameter into a font size shrunk by 4 under FR and by 8 under ES, so "31"
 * gives 27 or 23. The bound value is never used.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeReSubscriptionLabelConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double size = 31;
            // Unparsable text overwrites the default 31 with 0, and a non-string parameter throws
            // because nothing here catches it.
            bool Parried = double.TryParse((string)parameter, out size);
            if (UserSettings.Current != null)
            {
                switch (UserSettings.Current.InterfaceLanguage)
                {
                    case "FR":
                        return size - 4.0;
                    case "ES":
                        return size - 8.0;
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
