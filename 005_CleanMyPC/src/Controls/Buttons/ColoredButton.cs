/*
 * A WPF Button subclass that adds three dependency properties: a colour choice (default Green),
 * text wrapping (default NoWrap), and FadeVisibility. Setting FadeVisibility shows or hides the
 * button by animating Opacity rather than switching Visibility at once. The look comes from the
 * default style keyed to this type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CleanMyPC.Controls.Buttons
{
    public class ColoredButton : Button
    {
        static ColoredButton()
        {
            // Points default style lookup at this type so the theme's ColoredButton template is
            // used instead of the plain Button one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColoredButton), new FrameworkPropertyMetadata(typeof(ColoredButton)));

            ButtonColorProperty = DependencyProperty.Register(nameof(ButtonColor), typeof(ColoredButtonColors),
#pragma warning disable CS0436 // Type conflicts with imported type
                typeof(ColoredButton), new FrameworkPropertyMetadata(ColoredButtonColors.Green));
#pragma warning restore CS0436 // Type conflicts with imported type
            FadeVisibilityProperty = DependencyProperty.Register(nameof(FadeVisibility), typeof(Visibility),
                typeof(ColoredButton), new PropertyMetadata(OnFadeVisibilityChanged));

            // AffectsMeasure re-runs layout on change, since wrapping alters the content's desired
            // size.
            TextWrappingProperty = DependencyProperty.Register(nameof(TextWrapping), typeof(TextWrapping),
                typeof(ColoredButton), new FrameworkPropertyMetadata(TextWrapping.NoWrap, FrameworkPropertyMetadataOptions.AffectsMeasure));
        }

        public static DependencyProperty ButtonColorProperty;
        public static DependencyProperty FadeVisibilityProperty;
        public static readonly DependencyProperty TextWrappingProperty;

        public ColoredButton()
        {
        }

        public ColoredButtonColors ButtonColor
        {
            get => (ColoredButtonColors)GetValue(ButtonColorProperty);
            set => SetValue(ButtonColorProperty, value);
        }

        public Visibility FadeVisibility
        {
            get => (Visibility)GetValue(FadeVisibilityProperty);
            set => SetValue(FadeVisibilityProperty, value);
        }

        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        /// <summary>
        /// Runs on each FadeVisibility change and reads the new value back through the property.
        /// Only Visible and Collapsed act; any other value leaves the button as it is.
        /// </summary>
        private static void OnFadeVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColoredButton button = d as ColoredButton;
            Visibility visibilityValue = button.FadeVisibility;

            if (visibilityValue == Visibility.Visible)
            {
                // Opacity is zeroed before Visibility turns on, so the button appears transparent
                // and then fades to 1 over 250 ms instead of flashing fully opaque first.
                button.Opacity = 0;
                button.Visibility = Visibility.Visible;
                var storyboard = new Storyboard();
                var animation = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(250)));
                Storyboard.SetTargetProperty(animation, new PropertyPath(nameof(Opacity)));
                storyboard.Children.Add(animation);
                button.BeginStoryboard(storyboard);
            }

            // The button stays visible during the 150 ms fade to 0; it keeps its layout space
            // until the Completed handler collapses it.
            if (visibilityValue == Visibility.Collapsed)
            {
                var storyboard = new Storyboard();
                var animation = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(150)));
                Storyboard.SetTargetProperty(animation, new PropertyPath(nameof(Opacity)));
                storyboard.Children.Add(animation);
                storyboard.Completed += (o, k) => { button.Visibility = Visibility.Collapsed; };
                button.BeginStoryboard(storyboard);
            }
        }
    }
}
