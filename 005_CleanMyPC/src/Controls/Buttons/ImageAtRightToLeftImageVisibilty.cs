/*
 * Maps a bound bool to Visibility: Visible when it equals the bool read from the converter
 * parameter and Collapsed otherwise, so value false with parameter "False" shows the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Controls.Buttons
{
	public class ImageAtRightToLeftImageVisibilty : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				bool flag = (bool)value;
				// A null parameter converts to false, so without a parameter the element shows
				// only when the value is false.
				bool flag2 = System.Convert.ToBoolean(parameter);
				if (flag)
				{
					return flag2 ? Visibility.Visible : Visibility.Collapsed;
				}
				return flag2 ? Visibility.Collapsed : Visibility.Visible;
			}
			catch
			{
				// A non-bool value or an unparsable parameter string lands here, which hides the
				// element.
				return Visibility.Collapsed;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
