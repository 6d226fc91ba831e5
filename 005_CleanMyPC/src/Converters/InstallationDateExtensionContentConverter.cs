/*
 * Formats a bound DateTime with Program.SysDateFormat for display. A value that is not a DateTime,
 * including null, makes the cast throw and is returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class InstallationDateExtensionContentConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var date = (DateTime)value;
                return date.ToString(Program.SysDateFormat);
            }
            catch
            {
            }
            // Reached only when the cast or the formatting failed.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
