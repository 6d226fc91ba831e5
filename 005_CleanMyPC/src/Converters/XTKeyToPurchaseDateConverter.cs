/*
 * Shows the activation date key when the application is activated, and the localized
 * not-registered text otherwise. The bound value is ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    public class XTKeyToPurchaseDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The activation state is read at conversion time, not taken from the binding.
            if (ActivationApp.IsActivated)
                return ActivationApp.GetActivationDateKey();
            else
                return App.CurrentApp.Locale.NotRegistered;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
