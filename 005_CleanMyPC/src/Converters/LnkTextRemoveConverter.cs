/*
 * Strips a shortcut extension from a displayed name. When ".lnk" occurs anywhere in the
 * lower-cased text, the last four characters are dropped, so "Word.LNK" becomes "Word"; other text
 * passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class LnkTextRemoveConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var textFromValue = value.ToString();
                if (textFromValue.ToLower().IndexOf(".lnk") >= 0)
                {
                    return textFromValue.Substring(0, textFromValue.Length - 4);
                }
                else
                {
                    return textFromValue;
                }
            }
            catch
            {
                // A null value makes ToString throw above, so this returns null.
                return value == null ? null : value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
