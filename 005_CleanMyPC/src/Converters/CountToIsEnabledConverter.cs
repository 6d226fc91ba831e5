/*
 * Enables a control only when the bound count is above zero.
 */
using CleanMyPC.Common;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class CountToIsEnabledConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing needs exactly an int, so null, a long or any other type throws and the
                // catch returns false. Zero and negative counts also give false.
                return (int)value > 0;
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
