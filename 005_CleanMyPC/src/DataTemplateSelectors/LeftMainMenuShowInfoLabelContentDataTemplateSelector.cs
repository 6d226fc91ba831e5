/*
 * Returns EmptyTemplate for every item and container, whatever the content; if that property was
 * never set, the result is null.
 */
using System.Windows;
using System.Windows.Controls;
using CleanMyPC.ViewModel.MainControls;

namespace CleanMyPC.DataTemplateSelectors
{
    public class LeftMainMenuShowInfoLabelContentDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate( object item, DependencyObject container )
        {
            return EmptyTemplate;
        }

        public DataTemplate EmptyTemplate { get; set; }

        public DataTemplate UninstallViewModelTemplate { get; set; }
    }
}
