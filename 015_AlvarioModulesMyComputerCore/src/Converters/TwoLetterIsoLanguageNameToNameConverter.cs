using System;
using System.Globalization;
using System.Windows.Data;

namespace Alvario.Modules.MyComputer.Converters
{
    /// <summary>
    /// Shows a language by its two-letter ISO code ("de") under its name in the language of the
    /// interface; a code that names no language gives null.
    /// </summary>
    public class TwoLetterIsoLanguageNameToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string name) || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            try
            {
                return CultureInfo.GetCultureInfo(name).DisplayName;
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
