/*
 * Chooses the visibility of one of two grids from an item count and a CleanMyPCItemsControlState,
 * with the converter parameter naming which grid is asking. When items are present, only the
 * "Visible" grid shows. When there are none, the "Visible" grid shows during scanning and the
 * "Collapsed" grid shows at all other times.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.ViewModel;

namespace CleanMyPC.Converters
{
    public class ExstensionManagerStateToGridVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {

                // values[0] is the item count and values[1] the state; a missing or mistyped value
                // throws and the catch below turns it into Collapsed.
                long itemsCount = System.Convert.ToInt64(values[0]);
                var state = (CleanMyPCItemsControlState)values[1];
                // A null parameter becomes an empty string, which matches neither mode and gives
                // Collapsed.
                var mode = parameter?.ToString() ?? string.Empty;
                if (itemsCount > 0)
                {
                    if (mode == nameof(Visibility.Visible))
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                else if (mode == nameof(Visibility.Visible))
                {
                    if (state == CleanMyPCItemsControlState.Scanning)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                else if (mode == nameof(Visibility.Collapsed))
                {
                    if (state != CleanMyPCItemsControlState.Scanning)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                return Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
