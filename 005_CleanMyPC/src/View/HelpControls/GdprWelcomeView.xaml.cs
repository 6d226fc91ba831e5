/*
 * A plain WPF window whose code-behind only loads its XAML markup through InitializeComponent.
 */
namespace CleanMyPC.View.HelpControls
{
    using System.Windows;
    using CleanMyPC.Common;

    /// <summary>
    /// Interaction logic for GdprWelcomeView.xaml
    /// </summary>
    public partial class GdprWelcomeView : Window
    {
        public GdprWelcomeView()
        {
            InitializeComponent();
        }
    }
}
