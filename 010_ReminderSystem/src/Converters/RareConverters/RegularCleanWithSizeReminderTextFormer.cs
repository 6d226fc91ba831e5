/*
 * Builds reminder text for a multi-binding from three bound values: a source object, a byte count
 * and an optional TimeSpan. A property read from the source using the converter parameter, the
 * byte count as text and whole days since cleaning go in that order to a string-format converter.
 * The parameter is passed to that converter too, and any exception gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Converters;
using Common.Converters;

namespace ReminderSystem.Converters.RareConverters
{
	public class RegularCleanWithSizeReminderTextFormer : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			string result;
			try
			{
				object source = values[0];
				object bytesCount = values[1];
				TimeSpan? timeWithoutClean = values[2] as TimeSpan?;
				object property = Common.Converters.PropertyValueExtractor.Instance.Convert(new object[]
				{
					source,
					parameter
				}, targetType, null, culture);
				object JunkSize = Common.Converters.BytesCountToStringConverter.Instance.Convert(new object[]
				{
					bytesCount,
					source
				}, targetType, null, culture);
				// Fractional days are truncated toward zero, so 9.8 days gives 9. A third value
				// that is not a TimeSpan falls back to 7.
				int daysWithoutCleaning = timeWithoutClean.HasValue ? (int)timeWithoutClean.Value.TotalDays : 7;
				result = System.Convert.ToString(CleanMyPC.Converters.StringFormatEmulator.Instance.Convert(new object[]
				{
					property,
					JunkSize,
					daysWithoutCleaning
				}, targetType, parameter, culture));
			}
			catch (Exception)
			{
				result = string.Empty;
			}
			return result;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
