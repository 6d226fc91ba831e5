/*
 * Turns a DateTime into a relative "how long ago" phrase from App.CurrentApp.Locale for WPF
 * bindings. Both converters use the same calendar arithmetic: a month count and a day count that
 * wraps across month ends pick one phrase, from more than a year down to yesterday, and a same-day
 * date is printed as "dd.MM.yyyy HH:mm". The multi-value converter reads only its first binding
 * value and title-cases the result with the current thread's culture, while the single-value one
 * returns the phrase unchanged. Values that are not DateTime, or fall in year 2000 or earlier,
 * show Locale.Never. Neither converter supports converting back.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class DateTimeToFrendlyStringMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first bound value is read; anything that is not a DateTime, including null,
            // becomes an empty nullable and ends in Locale.Never.
            DateTime? date = values[0] as DateTime?;

            string text;
            // A date in year 2000 or earlier counts as no date, which also covers
            // DateTime.MinValue.
            if (date.HasValue && date.Value.Year > 2000)
            {
                DateTime now = DateTime.Now;
                TimeSpan timeSpan = now - date.Value;
                int years = now.Year - date.Value.Year;
                if (now.Month < date.Value.Month || (now.Month == date.Value.Month && now.Day < date.Value.Day))
                    years--;

                // Counts whole calendar months, minus one when the current day of month has not
                // yet reached the original day; for example 20 March to 10 May gives 2, then 1.
                int totalMonths = (now.Month - date.Value.Month) + 12 * (now.Year - date.Value.Year);
                if (now.Day < date.Value.Day)
                    totalMonths--;

                // Counts the days past the last whole month; when the current day is smaller, it
                // wraps through the length of the original month, so 20 March to 10 May gives 31 -
                // 20 + 10 = 21 days, which is 3 weeks.
                int dayForWeek = (now.Day >= date.Value.Day ? now.Day - date.Value.Day : DateTime.DaysInMonth(date.Value.Year, date.Value.Month) - date.Value.Day + now.Day);
                int weeks = dayForWeek / 7;
                // Branches run from coarsest to finest and the first match wins; 13 or more months
                // gives the year phrase, while exactly 12 still uses the month list.
                if (totalMonths > 12)
                {
                    text = App.CurrentApp.Locale.MoreThenYearAgo;
                }
                else if (totalMonths > 1)
                {
                    // Index 0 stands for two months and index 10 for twelve, so this list must
                    // hold at least 11 entries.
                    text = App.CurrentApp.Locale.MoreThenNumberMonthsAgo[totalMonths - 2];
                }
                else if (totalMonths == 1 && now.Day > date.Value.Day)
                {
                    // After the decrement, totalMonths is 1 with a later current day only when
                    // more than a month has passed, and an equal day means exactly one month; a
                    // smaller current day falls through to the week checks, as in the 20 March to
                    // 10 May example.
                    text = App.CurrentApp.Locale.MoreThenOneMonthAgo;
                }
                else if (totalMonths == 1 && now.Day == date.Value.Day)
                {
                    text = App.CurrentApp.Locale.OneMonthAgo;
                }
                else if (weeks > 1)
                {
                    // dayForWeek is at most 30, so weeks is 2 to 4 here and only indexes 0 to 2
                    // are used.
                    text = App.CurrentApp.Locale.NumberWeeksAgo[weeks - 2];
                }
                else if (weeks == 1)
                {
                    text = App.CurrentApp.Locale.WeekAgo;
                }
                else if (dayForWeek > 2)
                {
                    // dayForWeek is 3 to 6 here, which maps to indexes 0 to 3.
                    text = App.CurrentApp.Locale.NumberDaysAgo[dayForWeek - 3];
                }
                else if (dayForWeek == 2)
                {
                    text = App.CurrentApp.Locale.TwoDaysAgo;
                }
                else if (dayForWeek == 1)
                {
                    text = App.CurrentApp.Locale.Yesterday;
                }
                else
                {
                    // For past dates this is reached only on the same calendar day, so the exact
                    // timestamp is shown instead of a phrase.
                    text = date.Value.ToString("dd.MM.yyyy HH:mm");
                }
            }
            else
            {
                text = App.CurrentApp.Locale.Never;
            }
            // Lower-casing first lets ToTitleCase capitalise every word the same way, because
            // ToTitleCase leaves words that are entirely upper case unchanged.
            return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
        }

        /// <summary>
        /// Converting back is not supported and throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Single-value form of the converter above, with identical branching; it returns the locale
    /// phrase or timestamp without changing its case.
    /// </summary>
    public class DateTimeToFrendlyStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? date = value as DateTime?;

            string text;
            if (date.HasValue && date.Value.Year > 2000)
            {
                DateTime now = DateTime.Now;
                TimeSpan timeSpan = now - date.Value;
                int years = now.Year - date.Value.Year;
                if (now.Month < date.Value.Month || (now.Month == date.Value.Month && now.Day < date.Value.Day))
                    years--;

                int totalMonths = (now.Month - date.Value.Month) + 12 * (now.Year - date.Value.Year);
                if (now.Day < date.Value.Day)
                    totalMonths--;

                int dayForWeek = (now.Day >= date.Value.Day ? now.Day - date.Value.Day : DateTime.DaysInMonth(date.Value.Year, date.Value.Month) - date.Value.Day + now.Day);
                int weeks = dayForWeek / 7;
                if (totalMonths > 12)
                {
                    text = App.CurrentApp.Locale.MoreThenYearAgo;
                }
                else if (totalMonths > 1)
                {
                    text = App.CurrentApp.Locale.MoreThenNumberMonthsAgo[totalMonths - 2];
                }
                else if (totalMonths == 1 && now.Day > date.Value.Day)
                {
                    text = App.CurrentApp.Locale.MoreThenOneMonthAgo;
                }
                else if (totalMonths == 1 && now.Day == date.Value.Day)
                {
                    text = App.CurrentApp.Locale.OneMonthAgo;
                }
                else if (weeks > 1)
                {
                    text = App.CurrentApp.Locale.NumberWeeksAgo[weeks - 2];
                }
                else if (weeks == 1)
                {
                    text = App.CurrentApp.Locale.WeekAgo;
                }
                else if (dayForWeek > 2)
                {
                    text = App.CurrentApp.Locale.NumberDaysAgo[dayForWeek - 3];
                }
                else if (dayForWeek == 2)
                {
                    text = App.CurrentApp.Locale.TwoDaysAgo;
                }
                else if (dayForWeek == 1)
                {
                    text = App.CurrentApp.Locale.Yesterday;
                }
                else
                {
                    text = date.Value.ToString("dd.MM.yyyy HH:mm");
                }
            }
            else
            {
                text = App.CurrentApp.Locale.Never;
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
