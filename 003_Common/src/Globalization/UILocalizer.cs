namespace Common.Globalization
{
    using System.Windows;

    /// <summary>
    /// Holds an attached property whose value flows down the WPF element tree to descendants.
    /// </summary>
    public class UILocalizer
    {
        /// <summary>
        /// Inherits lets a container set on one element reach every child element without setting
        /// it on each one.
        /// </summary>
        public static readonly DependencyProperty LocalizedResourcesContainerProperty = DependencyProperty.RegisterAttached("LocalizedResourcesContainer", typeof(object), typeof(UILocalizer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnLocalizedResourcesContainerChanged)));

        public UILocalizer()
        {
        }

        public static object GetLocalizedResourcesContainer(DependencyObject obj)
        {
            return obj.GetValue(LocalizedResourcesContainerProperty);
        }

        private static void OnLocalizedResourcesContainerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement uiElement = sender as UIElement;
            if (uiElement != null)
            {
                object newValue = e.NewValue;
                object oldValue = e.OldValue;
                OnLocalizedResourcesContainerChanged(uiElement, newValue, oldValue);
            }
        }

        /// <summary>
        /// Placeholder hook; it only runs for UIElement senders and currently does nothing.
        /// </summary>
        private static void OnLocalizedResourcesContainerChanged(UIElement sender, object newValue, object oldValue)
        {
        }

        public static void SetLocalizedResourcesContainer(DependencyObject obj, object value)
        {
            obj.SetValue(LocalizedResourcesContainerProperty, value);
        }
    }
}
