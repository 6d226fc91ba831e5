/*
 * Code-behind for the results content part; its constructor only calls InitializeComponent, so all
 * layout and behaviour come from the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.View.Uninstall.MultipleUninstallerContentParts
{
    /// <summary>
    /// Interaction logic for ResultsViewContentPart.xaml
    /// </summary>
    public partial class ResultsViewContentPart : UserControl
    {
        public ResultsViewContentPart()
        {
            InitializeComponent();
        }
    }
}
