/*
 * Shows or collapses an element by comparing an int safety level with 4. The binding's converter
 * parameter decides whether the element appears only at level 4 or everywhere except level 4.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Controls
{
    public partial class SafetyLevelToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The parameter that hides the element at level 4, the opposite of "0".
        /// </summary>
        private const string HiddenWhenSafeParameter = "1";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int. Any other type, including null, throws
            // InvalidCastException here.
            int type = (int)value;
            if (parameter is string str)
            {
                // Parameter "0" shows the element only at level 4, so level 3 gives Collapsed.
                if (str == "0")
                {
                    if (type == 4)
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                }
                    
            }
            if (parameter is string str1)
            {
                if (str1 == HiddenWhenSafeParameter)
                {
                    if (type == 4)
                        return Visibility.Collapsed;
                    return Visibility.Visible;
                }
            }
        
            // Any other parameter, including none, leaves the element visible whatever the level.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
