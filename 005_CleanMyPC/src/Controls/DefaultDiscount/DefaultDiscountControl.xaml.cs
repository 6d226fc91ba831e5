/*
 * Code-behind for a XAML control whose constructor only loads its markup.
 */
using System.Windows.Controls;


namespace CleanMyPC.Controls.DefaultDiscount
{
    public partial class DefaultDiscountControl
    {
        public DefaultDiscountControl()
        {
            InitializeComponent();
        }
    }
}
