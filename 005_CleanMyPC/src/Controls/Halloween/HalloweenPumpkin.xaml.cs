/*
 * Code-behind for a XAML control that only loads its markup when constructed.
 */
using System.Windows.Controls;


namespace CleanMyPC.Controls.Halloween
{
    public partial class HalloweenPumpkin
    {
        public HalloweenPumpkin()
        {
            InitializeComponent();
        }
    }
}
