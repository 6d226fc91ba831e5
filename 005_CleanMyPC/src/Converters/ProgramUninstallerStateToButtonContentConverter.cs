/*
 * Picks a localized button caption from the uninstaller state: Finish only for UninstallCompleted,
 * Cancel for every other state.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Converters
{
	internal sealed class ProgramUninstallerStateToButtonContentConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// There is no try/catch here, so a value that is not a boxed state makes the unboxing
			// throw.
			if ((ProgramUninstallerState)value != ProgramUninstallerState.UninstallCompleted)
			{
				return App.CurrentApp.Locale.Cancel;
			}
			return App.CurrentApp.Locale.Finish;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
