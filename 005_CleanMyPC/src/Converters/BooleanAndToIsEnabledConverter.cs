/*
 * Enables a control only when every bound value converts to true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Defines if objects are all true
    /// </summary>
    public class BooleanAndToIsEnabledConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean turns null into false and parses strings like "True". An empty
                // array passes TrueForAll, so no values at all give true. A value that can't be
                // converted throws, and the catch returns false.
                return Array.TrueForAll(values, System.Convert.ToBoolean);
            }
            catch 
            {
                
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
