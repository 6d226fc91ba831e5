/*
 * Combines the values of a multi-binding with OR: if any value is true the element is collapsed,
 * and it is visible only when all are false or the array is empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Updates.Converters;

public class MultiBooleanToVisibilityInvertedConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		bool flag = false;
		foreach (object obj in values)
		{
			// Each value must be a boxed bool, or the cast throws.
			flag |= (bool)obj;
		}
		if (flag)
		{
			return Visibility.Collapsed;
		}
		return Visibility.Visible;
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
