/*
 * Passes the bound value, as a string, to FileIOHelper.GenerateLocalizedPath and binds the result;
 * converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Common.Helper;

namespace CleanMyPC.Converters
{
    public class PathToLocalizedPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToString turns a null value into an empty string before the helper is
            // called.
            return FileIOHelper.GenerateLocalizedPath(System.Convert.ToString(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
