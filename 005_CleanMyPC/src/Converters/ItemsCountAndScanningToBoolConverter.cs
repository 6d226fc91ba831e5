/*
 * Decides whether action buttons are enabled from an item count and related flags. The
 * functional-button converter only gates the Clean button, enabling it when there are items,
 * ignores are not explicitly false and no scan or clean is running. The delete converter enables
 * when there are items and its flag is not explicitly false. A bad or missing binding value makes
 * either converter return false.
 */
using CleanMyPC.ViewModel;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class ItemsCountAndScanningToBoolFunctionalButtonConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // values[0] must be a boxed int and values[3] a FunctionalButtonEnum; other types
                // throw and the catch returns false.
                int count = (int)values[0];
                bool? hasIngores = values[1] as bool?;
                bool? isClean = parameter as bool?;

                if ((FunctionalButtonEnum)values[3] == FunctionalButtonEnum.Clean)
                {
                    var state = CleanMyPCItemsControlState.Normal;
                    // With a true parameter the state stays Normal and values[2] is never read, so
                    // the Clean button then ignores scanning and cleaning.
                    if (isClean != true)
                    {
                        state = (CleanMyPCItemsControlState)values[2];
                        // Cleaning is treated like Scanning, so the button is disabled during
                        // either.
                        if (state == CleanMyPCItemsControlState.Cleaning)
                        {
                            state = CleanMyPCItemsControlState.Scanning;
                        }
                    }
                    // A null hasIngores counts as allowed; only an explicit false disables the
                    // button.
                    return count > 0 && hasIngores != false && state != CleanMyPCItemsControlState.Scanning;
                }

                // Every button other than Clean is always enabled.
                return true;
            }
            catch
            {
                return false;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    public class ItemsCountAndDeleteToBoolConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int count = (int)values[0];
                bool? cleanWork = values[1] as bool?;
                // A null or non-bool flag counts as true and only false disables; a zero or
                // negative count also disables.
                if (cleanWork != false)
                {
                    if (count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
