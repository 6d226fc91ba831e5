/*
 * Trims a tree path to the part before the first '|' character.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class TreePathTrimmer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo
                                  culture)
        {
            // E.g. "a|b|c" gives "a". Text without '|' comes back whole, and a null value throws.
            return value.ToString().Split('|')[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo
                                      culture)
        {
            throw new NotImplementedException();
        }
    }
}
