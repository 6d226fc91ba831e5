/*
 * Formats an onboarding page position as "current/total" text, shifting both numbers down by one
 * before display.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.Onboarding
{
    public class PagePositionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Any other type throws here and yields an empty string. Null passes the cast and
                // is handled by the check below.
                var pagePosition = (CleanMyPC.Onboarding.Service.Models.PagePosition)value;
            if (pagePosition == null)
                return string.Empty;

                // E.g. CurrentPage 3 and TotalPages 5 give "2/4".
                return $@"{pagePosition.CurrentPage-1}/{pagePosition.TotalPages-1}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
