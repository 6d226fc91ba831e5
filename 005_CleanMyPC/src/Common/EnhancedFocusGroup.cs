using System.Windows;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Puts an element in a named focus group; the group is inherited by the element's children,
    /// so a dialog's whole content belongs to the group set on the dialog.
    /// </summary>
    public static class EnhancedFocusGroup
    {
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.RegisterAttached(
            "GroupName", typeof(string), typeof(EnhancedFocusGroup),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetGroupName(DependencyObject element)
        {
            return (string)element.GetValue(GroupNameProperty);
        }

        public static void SetGroupName(DependencyObject element, string value)
        {
            element.SetValue(GroupNameProperty, value);
        }
    }
}
