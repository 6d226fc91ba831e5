/*
 * Resolves a localized text in three steps. The first bound value names a property of the current
 * Locale through its SourceStringKey, reflection reads that property's string, and string.Format
 * fills in any Arguments. A wrong value type, an unknown key or a format mismatch all yield an
 * empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Common.Shared;

namespace CleanMyPC.Converters
{
    public class FormattableStringToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var fs = (CmpcFormattableString)values[0];

                if (fs == null)
                    return string.Empty;

                var cltr = App.CurrentApp.Locale;
                var pt = cltr.GetType().GetProperty(fs.SourceStringKey);
                var src = (string)pt?.GetValue(App.CurrentApp.Locale, null);

                if (src == null)
                    return string.Empty;

                // Nothing to do further, just a simple string
                if (fs.Arguments == null || fs.Arguments.Length == 0) return src;

                // Throws FormatException when src has more placeholders than arguments, and the
                // catch turns that into an empty string.
                return string.Format(src, fs.Arguments);
            }
            catch (Exception exc)
            {
                return string.Empty;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
