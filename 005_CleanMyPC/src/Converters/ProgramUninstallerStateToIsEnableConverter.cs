/*
 * Decides whether parts of the uninstall view are enabled from the uninstaller state. The
 * single-value form takes the part from the converter parameter. The multi-value form reads state,
 * part and uninstall type from its values and forwards to the single-value form unless the type is
 * CustomAction. Any failed cast yields false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Converters
{
	internal sealed class ProgramUninstallerStateToIsEnableConverter : IValueConverter, IMultiValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			try
			{
				ProgramUninstallerState programUninstallerState = (ProgramUninstallerState)value;
				// StepTwoHeader is enabled in every state except Waiting, the leftover checkbox
				// only during CleanLeftovers, and the leftovers list in every state except
				// CleanLeftoversCompleted. Any other part is disabled.
				switch ((UninstallComponent)parameter)
				{
				case UninstallComponent.StepTwoHeader:
					return programUninstallerState != ProgramUninstallerState.Waiting;
				case UninstallComponent.SelectLeftoverCheckBox:
					return programUninstallerState == ProgramUninstallerState.CleanLeftovers;
				case UninstallComponent.LeftoversList:
					return programUninstallerState != ProgramUninstallerState.CleanLeftoversCompleted;
				default:
					result = false;
					break;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			try
			{
				ProgramUninstallerState state = (ProgramUninstallerState)values[0];
				// Unboxing values[1] here sends a non-component value into the catch before
				// forwarding; the boxed values[1] is then passed on as the parameter.
				UninstallComponent component = (UninstallComponent)values[1];
				if ((UninstallTypes)values[2] != UninstallTypes.CustomAction)
				{
					return this.Convert(state, targetType, values[1], culture);
				}
				result = false;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
