/*
 * Content control whose RealContent property feeds its Content. A string is wrapped in a
 * CleanMyPCLabel with red text at font size 12; any other value, including null, is used as the
 * content directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CleanMyPC.Controls
{
	public class HeaderPresenter : ContentControl
	{
		public static readonly DependencyProperty RealContentProperty;
		public object RealContent
		{
			get
			{
				return GetValue(HeaderPresenter.RealContentProperty);
			}
			set
			{
				SetValue(HeaderPresenter.RealContentProperty, value);
			}
		}
		static HeaderPresenter()
		{
			HeaderPresenter.RealContentProperty = DependencyProperty.Register("RealContent", typeof(object), typeof(HeaderPresenter), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(HeaderPresenter.OnRealContentChanged)));
		    // Overriding the default style key lets a style keyed by HeaderPresenter apply to this
		    // control.
		    FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderPresenter), new FrameworkPropertyMetadata(typeof(HeaderPresenter)));
		}
		public static void OnRealContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			HeaderPresenter contentProg = sender as HeaderPresenter;
			if (contentProg != null)
			{
				object newValue = e.NewValue;
				object oldValue = e.OldValue;
				contentProg.OnRealContentChanged(newValue, oldValue);
			}
		}
		private void OnRealContentChanged(object newValue, object oldValue)
		{
			// The exact type check matches only strings, so every other object passes through
			// unchanged.
			if (newValue != null && newValue.GetType() == typeof(string))
			{
                // HorizontalContentAlignment is read once, when the label is created, so later
                // alignment changes do not reach an existing label.
                this.Content = new CleanMyPCLabel() { Content = newValue, HorizontalAlignment = this.HorizontalContentAlignment, FontSize = 12, Foreground = new SolidColorBrush(Colors.Red) };
			}
			else
			{
				this.Content = newValue;
			}
			return;
		}
	}
}
