/*
 * Shows an element only when the bound UpdateStates value matches the state name passed as the
 * converter parameter, so several panels can share one state property and each shows for a single
 * state.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.Updates.States;

namespace CleanMyPC.Updates.Converters;

public class CurrentStateToVisibilityConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		UpdateStates updateStates = (UpdateStates)value;
		// A null parameter matches no state name, so the result is Collapsed. For example,
		// ReleaseNotesState with parameter "CheckUpdatesState" also falls through to Collapsed.
		string state = parameter?.ToString() ?? "";
		switch (updateStates)
		{
		case UpdateStates.CheckUpdatesState:
			if (state == "CheckUpdatesState")
			{
				return Visibility.Visible;
			}
			break;
		case UpdateStates.LatestVersionState:
			if (state == "LatestVersionState")
			{
				return Visibility.Visible;
			}
			break;
		case UpdateStates.ReleaseNotesState:
			if (state == "ReleaseNotesState")
			{
				return Visibility.Visible;
			}
			break;
		}
		return Visibility.Collapsed;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
