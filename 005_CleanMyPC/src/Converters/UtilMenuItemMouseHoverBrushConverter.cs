/*
 * Returns the hover brush for a utility menu item when the bound value is true, and the main
 * background brush otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace CleanMyPC.Converters
{
    public class UtilMenuItemMouseHoverBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A boxed bool converts. Null or any other type leaves this null and falls through
                // to the background brush.
                var isHoverd = value as bool?;
                if (isHoverd != null)
                {
                    if ((bool)isHoverd)
                        return (Brush)(Application.Current.FindResource("PrimaryHollowBrushOpacity25"));
                }

                return (Brush)(Application.Current.FindResource("MainBackgroundBrush"));
            }
            catch
            {
                // FindResource throws when a key is missing, so this returns no brush instead.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
