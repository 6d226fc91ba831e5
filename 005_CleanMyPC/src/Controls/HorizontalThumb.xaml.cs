/*
 * Thumb control whose appearance comes from its XAML, which the constructor loads through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Interaction logic for HorizontalThumb.xaml
    /// </summary>
    public partial class HorizontalThumb : Thumb
    {
        public HorizontalThumb()
        {
            this.InitializeComponent();
        }
    }
}
