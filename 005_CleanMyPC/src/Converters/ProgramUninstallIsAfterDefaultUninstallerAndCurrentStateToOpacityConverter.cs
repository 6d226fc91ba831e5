/*
 * Turns an is-after-default-uninstaller flag and the uninstaller state into an opacity. It returns
 * 0.4 when the state lies in the band tested below and the flag is false, and returns 1 otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Converters
{
	internal sealed class ProgramUninstallIsAfterDefaultUninstallerAndCurrentStateToOpacityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				bool isAfterDefaultUninstaller = (bool)values[0];
				ProgramUninstallerState programUninstallerState = (ProgramUninstallerState)values[1];
				if (programUninstallerState > ProgramUninstallerState.WaitingFor)
				{
					// The band is any state numerically above WaitingFor whose int offset from
					// SearchLeftovers is at most 4; a state equal to SearchLeftovers gives 0 and
					// passes.
					if (programUninstallerState - ProgramUninstallerState.SearchLeftovers <= 4)
					{
						if (!isAfterDefaultUninstaller)
						{
							return 0.4;
						}
						return 1;
					}
				}
			}
			catch
			{
			}
			// Reached when the state falls outside the band, or when values[0] or values[1] fails
			// to unbox, so a bad binding leaves the item fully opaque.
			return 1;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
