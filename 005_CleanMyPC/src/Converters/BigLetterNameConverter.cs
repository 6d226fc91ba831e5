/*
 * Puts a bound string into title case, with a capital at the start of each word; values that
 * aren't strings pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Threading;

namespace CleanMyPC.Converters
{
    public class BigLetterNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is string str)
                {
                    // Lowering first matters because ToTitleCase leaves all-capital words as they
                    // are, so "JOHN SMITH" becomes "John Smith" only after ToLower. Casing follows
                    // the thread's current culture, not the culture argument.
                    str = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
                    return str;
                }
            }
            catch
            {
                
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
