using System.Windows;
using System.Windows.Controls.Primitives;


namespace CleanMyPC.Controls
{
    /// <summary>
    /// This class provides a simple button to expand a TreeListViewItem. It is used
    /// to expand the list tree items.
    /// </summary>
    public class CleanMyPCTreeListViewExpander : ToggleButton
    {        
        static CleanMyPCTreeListViewExpander()
        {
            // Points the default style key at this type, so the theme style for the expander
            // applies instead of the plain ToggleButton style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCTreeListViewExpander), new FrameworkPropertyMetadata(typeof(CleanMyPCTreeListViewExpander)));
        }
    }
}
