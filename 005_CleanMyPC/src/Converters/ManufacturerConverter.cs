/*
 * Shows a manufacturer name, substituting the localized ManufacturerUnknown text when the bound
 * value is null or its string form is empty.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class ManufacturerConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return (value == null || value.ToString() == string.Empty) ? App.CurrentApp.Locale.ManufacturerUnknown : value.ToString();
            }
            catch
            {
                // Used if anything above throws, and a null value stays null.
                return value?.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
