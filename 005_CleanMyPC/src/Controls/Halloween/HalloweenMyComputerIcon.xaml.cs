/*
 * Code-behind for a XAML icon control whose constructor only loads its markup.
 */
using System.Windows.Controls;


namespace CleanMyPC.Controls.Halloween
{
    public partial class HalloweenMyComputerIcon
    {
        public HalloweenMyComputerIcon()
        {
            InitializeComponent();
        }
    }
}
