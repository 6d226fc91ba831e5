/*
 * Extends Button with image and appearance settings held as dependency properties, so that styles,
 * triggers and bindings can drive them. Each CLR property only forwards to GetValue or SetValue on
 * its key. The static constructor registers every key with a default and redirects the default
 * style to this type. Because it runs before any instance exists, no wrapper can read an
 * unregistered key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CleanMyPC.Controls.Buttons
{
	public class PictureButton : Button
	{
		/// <summary>
		/// These keys are assigned once, in the static constructor, so the wrappers below never
		/// meet a null key.
		/// </summary>
		public static DependencyProperty ButtonColorProperty;

		public static DependencyProperty ImageSourceProperty;

		public static DependencyProperty ImageWidthProperty;

		public static DependencyProperty ImageHeightProperty;

		public static DependencyProperty ImageMarginProperty;

		public static DependencyProperty ImageAtRightProperty;

		public static DependencyProperty IsShowBadgeProperty;

		public ColoredButtonColors ButtonColor
		{
			get
			{
				// While nothing sets ButtonColor, GetValue returns the registered default Green,
				// so this unboxing cast never meets null.
				return (ColoredButtonColors)GetValue(ButtonColorProperty);
			}
			set
			{
				SetValue(ButtonColorProperty, value);
			}
		}

		public ImageSource ImageSource
		{
			get
			{
				return (ImageSource)GetValue(ImageSourceProperty);
			}
			set
			{
				SetValue(ImageSourceProperty, value);
			}
		}

		public double ImageWidth
		{
			get
			{
				return (double)GetValue(ImageWidthProperty);
			}
			set
			{
				SetValue(ImageWidthProperty, value);
			}
		}

		public double ImageHeight
		{
			get
			{
				return (double)GetValue(ImageHeightProperty);
			}
			set
			{
				SetValue(ImageHeightProperty, value);
			}
		}

		public Thickness ImageMargin
		{
			get
			{
				return (Thickness)GetValue(ImageMarginProperty);
			}
			set
			{
				SetValue(ImageMarginProperty, value);
			}
		}

		public bool ImageAtRight
		{
			get
			{
				return (bool)GetValue(ImageAtRightProperty);
			}
			set
			{
				SetValue(ImageAtRightProperty, value);
			}
		}

		public bool IsShowBadge
		{
			get
			{
				return (bool)GetValue(IsShowBadgeProperty);
			}
			set
			{
				SetValue(IsShowBadgeProperty, value);
			}
		}

		static PictureButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PictureButton), new FrameworkPropertyMetadata(typeof(PictureButton)));
			ButtonColorProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51675), typeof(ColoredButtonColors), typeof(PictureButton), new FrameworkPropertyMetadata(ColoredButtonColors.Green));
			// The cast selects the callback overload of the metadata constructor, because a bare
			// null would be ambiguous; the default value stays null, so an unset button has no
			// image.
			ImageSourceProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(49058), typeof(ImageSource), typeof(PictureButton), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
			// A default must have exactly the registered type: 10.0 rather than 10, because an int
			// default for a double property makes Register throw.
			ImageWidthProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51816), typeof(double), typeof(PictureButton), new FrameworkPropertyMetadata(10.0));
			ImageHeightProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51837), typeof(double), typeof(PictureButton), new FrameworkPropertyMetadata(20.0));
			// Thickness takes left, top, right and bottom, so the default leaves a 5-unit gap only
			// on the right side of the image.
			ImageMarginProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51860), typeof(Thickness), typeof(PictureButton), new FrameworkPropertyMetadata(new Thickness(0.0, 0.0, 5.0, 0.0)));
			ImageAtRightProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51883), typeof(bool), typeof(PictureButton), new FrameworkPropertyMetadata(false));
			IsShowBadgeProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51908), typeof(bool), typeof(PictureButton), new FrameworkPropertyMetadata(false));
		}
	}
}
