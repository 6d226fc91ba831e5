/*
 * Converter that sets a corner radius of half the given height, so the ends come out fully
 * rounded.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SecureEraseDropAgent.Converters
{
    public class HeightToCornerRadiusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is turned into text and parsed again. Null or non-numeric input falls back
            // to 11, which gives a radius of 5.5. A height of 20 gives 10.
            if (!Double.TryParse(System.Convert.ToString(value), out var innerHeight))
                innerHeight = 11;
            return new CornerRadius(innerHeight / 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
