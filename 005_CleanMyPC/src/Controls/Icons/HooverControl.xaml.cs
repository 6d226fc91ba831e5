/*
 * Code-behind for a XAML icon control that only loads its markup.
 */
using System.Windows.Controls;


namespace CleanMyPC.Controls.Icons
{
    public partial class HooverControl
    {
        public HooverControl()
        {
            InitializeComponent();
        }
    }
}
