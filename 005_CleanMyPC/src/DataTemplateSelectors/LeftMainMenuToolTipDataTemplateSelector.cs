/*
 * Gives CompleteUninstallViewModel items, subclasses included, the uninstall tooltip template, and
 * every other item, null included, the empty one. A template property that was never set yields
 * null.
 */
using System.Windows;
using System.Windows.Controls;
using CleanMyPC.ViewModel.MainControls;

namespace CleanMyPC.DataTemplateSelectors
{
    public class LeftMainMenuToolTipDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate UninstallViewModelTemplate { get; set; }

        public DataTemplate EmptyTemplate { get; set; }

        public override DataTemplate SelectTemplate( object item, DependencyObject container )
        {
            if ( item is CompleteUninstallViewModel ) { return UninstallViewModelTemplate; }

            return EmptyTemplate;

        }
    }
}
