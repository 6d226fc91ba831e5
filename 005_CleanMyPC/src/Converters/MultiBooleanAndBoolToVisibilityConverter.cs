/*
 * Combines two bound bools into a visibility, and both must be present and bool, or the result is
 * Collapsed. When the second is false and the campaign check from DateConstants returns true, the
 * result is Visible whatever the first is. Otherwise, only a true first value with a false second
 * value gives Visible.
 */
using static Alvario.Common.ApplicationConstants;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class MultiBooleanAndBoolToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool visible = false;
            //判断values数组是否不只1位
            //判断values 的2个值是否都为bool
            if (values.Length > 1)
            {
                if ((values[0] is bool) && (values[1] is bool))
                {
                    bool devilry = (bool)values[0];
                    bool arsenal1 = (bool)values[1];

                    // Checked before the first value, so during the campaign a true first value is
                    // not needed; for example, false and false gives Visible.
                    if (!arsenal1 && DateConstants.IsInChristmas2017Campaign())
                    {
                        return Visibility.Visible;
                    }

                    if (devilry && !arsenal1)
                    {
                        visible = true;
                    }

                    if (visible)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }

                }
            }
            // Reached when there are fewer than two values or a non-bool among the first two.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }  
}
