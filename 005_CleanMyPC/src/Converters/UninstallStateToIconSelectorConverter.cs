/*
 * Decides whether a status icon is shown from the uninstaller state in values[0], an
 * is-uninstalled flag in values[1] and the icon's StatusData in the parameter. Progress shows only
 * in WaitingFor. Done and MissUninstall show only in SearchLeftovers, Done when the program is
 * uninstalled and MissUninstall when it is not, so for one state and flag at most one of them is
 * visible. Anything else, or a failed conversion, gives Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Converters
{
	public class UninstallStateToIconSelectorConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				ProgramUninstallerState programUninstallerState = (ProgramUninstallerState)values[0];
				// Convert.ToBoolean runs before the parameter is checked, so a value it cannot
				// convert hides even the Progress icon.
				bool isUninstalled = System.Convert.ToBoolean(values[1]);
				StatusData statusData = (StatusData)parameter;
				if (statusData != StatusData.Progress)
				{
					if (statusData != StatusData.Done)
					{
						if (statusData == StatusData.MissUninstall)
						{
							if (programUninstallerState == ProgramUninstallerState.SearchLeftovers)
							{
								if (!isUninstalled)
								{
									return Visibility.Visible;
								}
								return Visibility.Hidden;
							}
							return Visibility.Hidden;
						}
					}
					else
					{
						if (programUninstallerState == ProgramUninstallerState.SearchLeftovers)
						{
							if (!isUninstalled)
							{
								return Visibility.Hidden;
							}
							return Visibility.Visible;
						}
						return Visibility.Hidden;
					}
				}
				else
				{
					if (programUninstallerState != ProgramUninstallerState.WaitingFor)
					{
						return Visibility.Hidden;
					}
					return Visibility.Visible;
				}
			}
			catch
			{
			}
			return Visibility.Hidden;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
