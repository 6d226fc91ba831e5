/*
 * Returns the first bound value that is a string with visible characters, skipping nulls.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class TextForResultInfoMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var newValue = string.Empty;
            foreach (var value in values)
            {
                if (value == null)
                    continue;

                // A non-string value sets this to null, so if no later value matches, the result
                // is null. With only blank strings, the last blank string is returned, and with no
                // values an empty string.
                newValue = value as string;

                if (!string.IsNullOrWhiteSpace(newValue))
                    return newValue;
            }
            return newValue;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
