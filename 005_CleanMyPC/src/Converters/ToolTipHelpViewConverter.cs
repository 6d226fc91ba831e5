/*
 * Chooses between the help-view tooltip text and the refresh tooltip text from the locale,
 * depending on a bound flag.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class ToolTipHelpViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null converts to false and the string "True" to true. A value Convert.ToBoolean
            // cannot handle throws, as nothing here catches it.
            bool isNeedShowNewVersion = System.Convert.ToBoolean(value);

            if (!isNeedShowNewVersion)
            {
                return App.CurrentApp.Locale.ToolTipHelpView;
            }

            return App.CurrentApp.Locale.ToolTipRefresh;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
