/*
 * Defines an attached Visibility property. Setting it on an element copies the value into that
 * element's own Visibility through the change callback. The property is registered as Visibility?,
 * but the accessors and the callback cast it to the non-nullable Visibility.
 */
using System.Windows;

namespace CleanMyPC.Common
{
    public class VisibilityExtension : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.RegisterAttached("Visibility",
                typeof(Visibility?), typeof(VisibilityExtension),
                new FrameworkPropertyMetadata(IsVisibleCallback));

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        private static void IsVisibleCallback(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback runs only when the value changes. The object must be a
            // FrameworkElement, or the second cast throws InvalidCastException.
            UIElement element = (UIElement)d;
            element.Visibility = (Visibility)e.NewValue;
            FrameworkElement fe = (FrameworkElement)d;

            // While the element is not visible, the callback subscribes fe_IsVisibleChanged. This
            // happens again on each change made while the element is hidden.
            if (!fe.IsVisible)
            {
                fe.IsVisibleChanged += new DependencyPropertyChangedEventHandler(fe_IsVisibleChanged);
            }
        }

        public static void SetVisibility(UIElement element, Visibility value)
        {
            element.SetValue(VisibilityProperty, value); 
        }

        public static Visibility GetIsVisible(UIElement element)
        {
            return (Visibility)element.GetValue(VisibilityProperty);
        }

        private static void fe_IsVisibleChanged(
            object sender, DependencyPropertyChangedEventArgs e)
        {
            Visibility visibility = GetIsVisible((FrameworkElement)sender);
        }
    }
}
