/*
 * Formats a fixed-errors count with localized words from App.CurrentApp.Locale, choosing singular
 * or plural by whether the count is exactly 1. A true parameter gives "<count> error(s)", and a
 * false one gives a "registry has/have been fixed" sentence.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class FixedErrorsCountToStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isProtect = true;
            try
            {
                // Convert.ToBoolean returns false for a null parameter, so no parameter selects
                // the sentence form; if the conversion throws, isProtect stays true.
                isProtect = System.Convert.ToBoolean(parameter);
                long errors = System.Convert.ToInt64(value);

                if (App.CurrentApp != null)
                {
                    if (isProtect)
                    {
                        // For example, 3 gives "3 " followed by Locale.Errors, while 1 gives "1 "
                        // followed by Locale.Error.
                        return errors + @" " + (errors != 1 ? App.CurrentApp.Locale.Errors : App.CurrentApp.Locale.Error);
                    }
                    return errors != 1 ? App.CurrentApp.Locale.RegistryHaveBeenFixed : App.CurrentApp.Locale.RegistryHasBeenFixed;
                }
            }
            catch
            {
            }

            // Reached when App.CurrentApp is null or a conversion fails; the fixed English text is
            // also chosen by isProtect.
            return isProtect ? "The data resource has not been Fixed" : "The data resource has not been Beused";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
