/*
 * Picks the text to show from two bound values: the first one unless it is empty, otherwise the
 * second.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class DescriptionPathToFolderConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToString turns null into an empty string, so a null first value also
                // falls back to the second. If the fallback has no second value to read, the index
                // throws and the catch returns "".
                var resultValue = System.Convert.ToString(values[0]);
                if (resultValue != string.Empty)
                {
                    return resultValue;
                }
                return System.Convert.ToString(values[1]);
            }
            catch
            {
                   
            }

            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
