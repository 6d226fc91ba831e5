/*
 * Shows uninstall progress as a templated control in which the uninstaller-state property selects
 * a visual state on a Border template part. There is one state for each of the seven values the
 * switch handles. A state change applies at once if the part exists; otherwise the callback finds
 * no part and does nothing, and OnApplyTemplate applies the current state later. The text
 * properties and the bar type only store values with their defaults.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Controls.Uninstall
{
	[TemplatePart(Name = "Border", Type = typeof(Border))]
	public class UninstallProgressBar : Control
	{
		/// <summary>
		/// This field is private, unlike the loading indicator's protected part field, so
		/// subclasses cannot reach it. It stays null until a template supplying the part is
		/// applied.
		/// </summary>
		private Border partBorder;

		public static readonly DependencyProperty CleanupTextProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52369), typeof(string), typeof(UninstallProgressBar), new PropertyMetadata(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52392)));

		public static readonly DependencyProperty ProgressBarTypeProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52407), typeof(UninstallProgressBarType), typeof(UninstallProgressBar), new PropertyMetadata(UninstallProgressBarType.Sky));

		public static readonly DependencyProperty ResultsTextProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52438), typeof(string), typeof(UninstallProgressBar), new PropertyMetadata(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52461)));

		public static readonly DependencyProperty UninstallerStateProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52476), typeof(ProgramUninstallerState), typeof(UninstallProgressBar), new PropertyMetadata(ProgramUninstallerState.NotStarted, (PropertyChangedCallback)delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			UninstallProgressBar obj = (UninstallProgressBar)o;
			// Uses the freshly stored value; with no template yet, partBorder is null and SetState
			// returns at once.
			SetState(obj.UninstallerState, obj.partBorder);
		}));

		public static readonly DependencyProperty UninstallTextProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52509), typeof(string), typeof(UninstallProgressBar), new PropertyMetadata(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(31568)));

		public string CleanupText
		{
			get
			{
				return (string)GetValue(CleanupTextProperty);
			}
			set
			{
				SetValue(CleanupTextProperty, value);
			}
		}

		public UninstallProgressBarType ProgressBarType
		{
			get
			{
				return (UninstallProgressBarType)GetValue(ProgressBarTypeProperty);
			}
			set
			{
				SetValue(ProgressBarTypeProperty, value);
			}
		}

		public string ResultsText
		{
			get
			{
				return (string)GetValue(ResultsTextProperty);
			}
			set
			{
				SetValue(ResultsTextProperty, value);
			}
		}

		/// <summary>
		/// Reads go through GetValue, so before anything sets the property it returns the
		/// registered default NotStarted, and OnApplyTemplate applies that first.
		/// </summary>
		public ProgramUninstallerState UninstallerState
		{
			get
			{
				return (ProgramUninstallerState)GetValue(UninstallerStateProperty);
			}
			set
			{
				SetValue(UninstallerStateProperty, value);
			}
		}

		public string UninstallText
		{
			get
			{
				return (string)GetValue(UninstallTextProperty);
			}
			set
			{
				SetValue(UninstallTextProperty, value);
			}
		}

		static UninstallProgressBar()
		{
			// Points the default style lookup at this type, so the theme's UninstallProgressBar style (Themes/Generic.xaml) applies.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(UninstallProgressBar), new FrameworkPropertyMetadata(typeof(UninstallProgressBar)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// GetTemplateChild returns null when the template has no part with this name.
			partBorder = (Border)GetTemplateChild(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52008));
			// Only a part that was found gets the current state; any state set before the template
			// loaded is applied here.
			if (partBorder != null)
			{
				SetState(UninstallerState, partBorder);
			}
		}

		private static void SetState(ProgramUninstallerState programUninstallerState, Border border)
		{
			if (border == null)
			{
				return;
			}
			try
			{
				// Each ProgramUninstallerState value handled here maps to its own state name. An
				// enum value without a case reaches default, and the catch below swallows its
				// exception, so the bar stays in its previous visual state.
				switch (programUninstallerState)
				{
				case ProgramUninstallerState.NotStarted:
					// useTransitions lets any VisualTransition defined in the border's state
					// groups animate the change instead of snapping to the new state.
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52210), useTransitions: true);
					break;
				case ProgramUninstallerState.Starting:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52241), useTransitions: true);
					break;
				case ProgramUninstallerState.UninstallingProgram:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52266), useTransitions: true);
					break;
				case ProgramUninstallerState.FindingLeftovers:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52291), useTransitions: true);
					break;
				case ProgramUninstallerState.ReadyForCleanup:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52310), useTransitions: true);
					break;
				case ProgramUninstallerState.CleaningUp:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52333), useTransitions: true);
					break;
				case ProgramUninstallerState.Finished:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52350), useTransitions: true);
					break;
				default:
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
			}
		}
	}
}
