/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    public partial class ButtonCircularProgressBar : UserControl
    {
        public ButtonCircularProgressBar()
        {
            InitializeComponent();
        }
    }
}
