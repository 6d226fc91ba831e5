/*
 * Maps the uninstaller state to a Visibility for each named part of the uninstall view, with one
 * private helper per part holding its state table. The single-value Convert takes the part from
 * the converter parameter and treats the uninstall type as Normal. The multi-value Convert reads
 * state, part and type from values[0..2], so CustomAction can collapse the wait panel, the
 * progress bar and the full success panel. Hidden keeps an element's layout space while Collapsed
 * gives it up, so the choice between them changes the layout. Unknown parts and failed casts give
 * Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Converters
{
	internal sealed class ProgramUninstallerStateToVisibilityConverter : IValueConverter, IMultiValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			try
			{
				ProgramUninstallerState currentState = (ProgramUninstallerState)value;
				// The parameter must be a boxed UninstallComponent; a null or string parameter
				// fails the unboxing and lands in the catch, giving Hidden.
				switch ((UninstallComponent)parameter)
				{
				case UninstallComponent.UninstallButton:
					result = this.ProcessUninstallButton(currentState);
					break;
				case UninstallComponent.UninstallSuccessPanel:
					result = this.ProcessUninstallSuccessPanel(currentState);
					break;
				case UninstallComponent.WaitingForText:
					result = this.ProcessWaitingForText(currentState);
					break;
				case UninstallComponent.SearchLeftoversButton:
					result = this.ProcessSearchLeftoversButton(currentState);
					break;
				case UninstallComponent.WaitForTextAndSearchLeftoversButtonPanel:
					// The single-value path has no source for the type, so it fixes Normal, and
					// the CustomAction branches in these helpers are never taken from here.
					result = this.ProcessWaitForTextAndSearchLeftoversButtonPanel(currentState, UninstallTypes.Normal);
					break;
				case UninstallComponent.ProgressBar:
					result = this.ProcessProgressBar(currentState, UninstallTypes.Normal);
					break;
				case UninstallComponent.LeftoversList:
					result = this.ProcessLeftoversList(currentState);
					break;
				case UninstallComponent.FullSuccessPanel:
					// Uses the overload without an uninstall type, which has the same state table
					// as the typed overload does for Normal.
					result = this.ProcessFullSuccessPanel(currentState);
					break;
				case UninstallComponent.CleanLeftoversButton:
					result = this.ProcessCleanLeftoversButton(currentState);
					break;
				case UninstallComponent.SuccessCompleteText:
					result = this.ProcessSuccessCompleteText(currentState);
					break;
				default:
					result = Visibility.Hidden;
					break;
				}
			}
			catch
			{
				result = Visibility.Hidden;
			}
			return result;
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			try
			{
				// values[0] is the state, values[1] the part and values[2] the uninstall type; a
				// missing or mistyped entry in any of the three sends every part to Hidden, even
				// parts whose helper ignores the type.
				ProgramUninstallerState currentState = (ProgramUninstallerState)values[0];
				UninstallComponent uninstallComponent = (UninstallComponent)values[1];
				UninstallTypes uninstallTypes = (UninstallTypes)values[2];
				switch (uninstallComponent)
				{
				case UninstallComponent.UninstallButton:
					result = this.ProcessUninstallButton(currentState);
					break;
				case UninstallComponent.UninstallSuccessPanel:
					result = this.ProcessUninstallSuccessPanel(currentState);
					break;
				case UninstallComponent.WaitingForText:
					result = this.ProcessWaitingForText(currentState);
					break;
				case UninstallComponent.SearchLeftoversButton:
					result = this.ProcessSearchLeftoversButton(currentState);
					break;
				case UninstallComponent.WaitForTextAndSearchLeftoversButtonPanel:
					result = this.ProcessWaitForTextAndSearchLeftoversButtonPanel(currentState, uninstallTypes);
					break;
				case UninstallComponent.ProgressBar:
					result = this.ProcessProgressBar(currentState, uninstallTypes);
					break;
				case UninstallComponent.LeftoversList:
					result = this.ProcessLeftoversList(currentState);
					break;
				case UninstallComponent.FullSuccessPanel:
					// Uses the typed overload, so CustomAction collapses the full success panel on
					// this path but not on the single-value path.
					result = this.ProcessFullSuccessPanel(currentState, uninstallTypes);
					break;
				case UninstallComponent.CleanLeftoversButton:
					result = this.ProcessCleanLeftoversButton(currentState);
					break;
				case UninstallComponent.SuccessCompleteText:
					result = this.ProcessSuccessCompleteText(currentState);
					break;
				default:
					result = Visibility.Hidden;
					break;
				}
			}
			catch
			{
				result = Visibility.Hidden;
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

		/// <summary>
		/// Visible only in Waiting; every other listed state and any unlisted value hide the button
		/// while keeping its space.
		/// </summary>
		private Visibility ProcessUninstallButton(ProgramUninstallerState currentState)
		{
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
				return Visibility.Visible;
			case ProgramUninstallerState.WaitingFor:
			case ProgramUninstallerState.SearchLeftovers:
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
			case ProgramUninstallerState.CleanLeftoversCompleted:
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Hidden;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Visible only during SearchLeftovers. WaitingFor hides the button but keeps its space,
		/// Waiting and the later listed states collapse it, and unlisted values give Hidden.
		/// </summary>
		private Visibility ProcessSearchLeftoversButton(ProgramUninstallerState currentState)
		{
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
				return Visibility.Collapsed;
			case ProgramUninstallerState.WaitingFor:
				return Visibility.Hidden;
			case ProgramUninstallerState.SearchLeftovers:
				return Visibility.Visible;
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
			case ProgramUninstallerState.CleanLeftoversCompleted:
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Collapsed;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// CustomAction collapses the panel in every state; otherwise it is Visible in WaitingFor
		/// and SearchLeftovers and collapsed in the other listed states.
		/// </summary>
		private Visibility ProcessWaitForTextAndSearchLeftoversButtonPanel(ProgramUninstallerState currentState, UninstallTypes uninstallTypes = UninstallTypes.Normal)
		{
			if (uninstallTypes == UninstallTypes.CustomAction)
			{
				return Visibility.Collapsed;
			}
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
				return Visibility.Collapsed;
			case ProgramUninstallerState.WaitingFor:
			case ProgramUninstallerState.SearchLeftovers:
				return Visibility.Visible;
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
			case ProgramUninstallerState.CleanLeftoversCompleted:
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Collapsed;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Visible only in WaitingFor; the other listed states collapse the text and unlisted
		/// values hide it.
		/// </summary>
		private Visibility ProcessWaitingForText(ProgramUninstallerState currentState)
		{
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
				return Visibility.Collapsed;
			case ProgramUninstallerState.WaitingFor:
				return Visibility.Visible;
			case ProgramUninstallerState.SearchLeftovers:
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
			case ProgramUninstallerState.CleanLeftoversCompleted:
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Collapsed;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Uses numeric ranges instead of a table: Visible when the state is above WaitingFor and
		/// its int offset from SearchLeftovers is at most 4, the same band the opacity converter
		/// tests, and Hidden otherwise.
		/// </summary>
		private Visibility ProcessUninstallSuccessPanel(ProgramUninstallerState currentState)
		{
			if (currentState <= ProgramUninstallerState.WaitingFor)
			{
				return Visibility.Hidden;
			}
			if (currentState - ProgramUninstallerState.SearchLeftovers > 4)
			{
				return Visibility.Hidden;
			}
			return Visibility.Visible;
		}

		/// <summary>
		/// CustomAction collapses the bar. Otherwise it is Visible in SearchLeftoversCompleted,
		/// CleanLeftovers and CleanLeftoversCompleted, Hidden in the three earlier states and
		/// collapsed in UninstallCompleted.
		/// </summary>
		private Visibility ProcessProgressBar(ProgramUninstallerState currentState, UninstallTypes uninstallTypes = UninstallTypes.Normal)
		{
			if (uninstallTypes == UninstallTypes.CustomAction)
			{
				return Visibility.Collapsed;
			}
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
			case ProgramUninstallerState.WaitingFor:
			case ProgramUninstallerState.SearchLeftovers:
				return Visibility.Hidden;
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
			case ProgramUninstallerState.CleanLeftoversCompleted:
				return Visibility.Visible;
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Collapsed;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Same table as the progress bar, except that the three early states collapse the list
		/// rather than hide it, and the uninstall type is ignored.
		/// </summary>
		private Visibility ProcessLeftoversList(ProgramUninstallerState currentState)
		{
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
			case ProgramUninstallerState.WaitingFor:
			case ProgramUninstallerState.SearchLeftovers:
				return Visibility.Collapsed;
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
			case ProgramUninstallerState.CleanLeftoversCompleted:
				return Visibility.Visible;
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Collapsed;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Compares numerically: any state at or below CleanLeftoversCompleted collapses the panel,
		/// UninstallCompleted shows it, and any other value above CleanLeftoversCompleted hides it.
		/// </summary>
		private Visibility ProcessFullSuccessPanel(ProgramUninstallerState currentState)
		{
			if (currentState <= ProgramUninstallerState.CleanLeftoversCompleted)
			{
				return Visibility.Collapsed;
			}
			if (currentState != ProgramUninstallerState.UninstallCompleted)
			{
				return Visibility.Hidden;
			}
			return Visibility.Visible;
		}

		/// <summary>
		/// Same rules as the overload above, preceded by a CustomAction check that collapses the
		/// panel in every state.
		/// </summary>
		private Visibility ProcessFullSuccessPanel(ProgramUninstallerState currentState, UninstallTypes uninstallTypes = UninstallTypes.Normal)
		{
			if (uninstallTypes == UninstallTypes.CustomAction)
			{
				return Visibility.Collapsed;
			}
			if (currentState <= ProgramUninstallerState.CleanLeftoversCompleted)
			{
				return Visibility.Collapsed;
			}
			if (currentState != ProgramUninstallerState.UninstallCompleted)
			{
				return Visibility.Hidden;
			}
			return Visibility.Visible;
		}

		/// <summary>
		/// Visible in SearchLeftoversCompleted and CleanLeftovers; every other listed state and any
		/// unlisted value hide it.
		/// </summary>
		private Visibility ProcessCleanLeftoversButton(ProgramUninstallerState currentState)
		{
			switch (currentState)
			{
			case ProgramUninstallerState.Waiting:
			case ProgramUninstallerState.WaitingFor:
			case ProgramUninstallerState.SearchLeftovers:
				return Visibility.Hidden;
			case ProgramUninstallerState.SearchLeftoversCompleted:
			case ProgramUninstallerState.CleanLeftovers:
				return Visibility.Visible;
			case ProgramUninstallerState.CleanLeftoversCompleted:
			case ProgramUninstallerState.UninstallCompleted:
				return Visibility.Hidden;
			default:
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Visible only for UninstallCompleted; both numeric branches yield Hidden, so unlike the
		/// full success panel this text never collapses.
		/// </summary>
		private Visibility ProcessSuccessCompleteText(ProgramUninstallerState currentState)
		{
			if (currentState <= ProgramUninstallerState.CleanLeftoversCompleted)
			{
				return Visibility.Hidden;
			}
			if (currentState != ProgramUninstallerState.UninstallCompleted)
			{
				return Visibility.Hidden;
			}
			return Visibility.Visible;
		}
	}
}
