/*
 * Drives a templated loading indicator by mapping its state property to named visual states on a
 * Border template part. The state can change before the template exists; in that case SetState
 * does nothing because the part is still null. OnApplyTemplate then replays the current state once
 * the part has been looked up. The remaining properties only store values with their registered
 * defaults.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Alvario.Infrastructure.Uninstall;

namespace CleanMyPC.Controls.Uninstall
{
	[TemplatePart(Name = "Border", Type = typeof(Border))]
	public class UninstallLoadingIndicator : Control
	{
		/// <summary>
		/// This field is null until OnApplyTemplate runs, or when the template has no such part;
		/// SetState checks for that on every call.
		/// </summary>
		protected Border partBorder;

		/// <summary>
		/// Brushes.Red is a frozen shared brush, so one default instance serves every indicator.
		/// </summary>
		public static readonly DependencyProperty EllipseMainFillProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52089), typeof(Brush), typeof(UninstallLoadingIndicator), new PropertyMetadata(Brushes.Red));

		public static readonly DependencyProperty IndicatorStateProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52120), typeof(UninstallLoadingIndicatorState), typeof(UninstallLoadingIndicator), new PropertyMetadata(UninstallLoadingIndicatorState.None, (PropertyChangedCallback)delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			UninstallLoadingIndicator obj = (UninstallLoadingIndicator)o;
			// Reads the new value back through the wrapper, where it equals e.NewValue, and pushes
			// it to the border, if there is one yet.
			SetState(obj.IndicatorState, obj.partBorder);
		}));

		public static readonly DependencyProperty SpeedRatioProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52149), typeof(double), typeof(UninstallLoadingIndicator), new PropertyMetadata(1.0));

		public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52170), typeof(string), typeof(UninstallLoadingIndicator), new PropertyMetadata(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52189)));

		public Brush EllipseMainFill
		{
			get
			{
				return (Brush)GetValue(EllipseMainFillProperty);
			}
			set
			{
				SetValue(EllipseMainFillProperty, value);
			}
		}

		public UninstallLoadingIndicatorState IndicatorState
		{
			get
			{
				return (UninstallLoadingIndicatorState)GetValue(IndicatorStateProperty);
			}
			set
			{
				SetValue(IndicatorStateProperty, value);
			}
		}

		public double SpeedRatio
		{
			get
			{
				return (double)GetValue(SpeedRatioProperty);
			}
			set
			{
				SetValue(SpeedRatioProperty, value);
			}
		}

		public string TitleText
		{
			get
			{
				return (string)GetValue(TitleTextProperty);
			}
			set
			{
				SetValue(TitleTextProperty, value);
			}
		}

		static UninstallLoadingIndicator()
		{
			// Points the default style lookup at this type, so the theme's UninstallLoadingIndicator style (Themes/Generic.xaml) applies.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(UninstallLoadingIndicator), new FrameworkPropertyMetadata(typeof(UninstallLoadingIndicator)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// GetTemplateChild returns null when the template lacks the part, which leaves
			// partBorder null and makes SetState a no-op.
			partBorder = (Border)GetTemplateChild(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52008));
			SetState(IndicatorState, partBorder);
		}

		private static void SetState(UninstallLoadingIndicatorState programUninstallerState, Border border)
		{
			if (border == null)
			{
				return;
			}
			// Every exception is caught, including the ArgumentOutOfRangeException for a value
			// outside the enum, so the border keeps its previous visual state.
			try
			{
				switch (programUninstallerState)
				{
				case UninstallLoadingIndicatorState.None:
					// GoToElementState looks the state up in the border's own VisualStateGroups,
					// so the states must be declared on that element in the template;
					// useTransitions plays any transition defined for the change.
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(43147), useTransitions: true);
					break;
				case UninstallLoadingIndicatorState.Loading:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52031), useTransitions: true);
					break;
				case UninstallLoadingIndicatorState.Finished:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52048), useTransitions: true);
					break;
				case UninstallLoadingIndicatorState.Error:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52059), useTransitions: true);
					break;
				case UninstallLoadingIndicatorState.NotFound:
					VisualStateManager.GoToElementState(border, A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(52078), useTransitions: true);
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
