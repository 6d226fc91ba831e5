/*
 * Maps a bound bool to Visibility the inverse way: true gives Collapsed and false gives Visible.
 * Null or non-bool input makes the cast throw, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Updates.Converters;

public class BoolToVisibilityInvertConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if ((bool)value)
		{
			return Visibility.Collapsed;
		}
		return Visibility.Visible;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
