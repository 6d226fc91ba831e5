/*
 * Shows the bound element only while the application is activated, ignoring the bound value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    public class XTKeyToControl : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            // The state is read on each conversion, so the result changes only when the binding
            // re-evaluates.
            if (ActivationApp.IsActivated)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
