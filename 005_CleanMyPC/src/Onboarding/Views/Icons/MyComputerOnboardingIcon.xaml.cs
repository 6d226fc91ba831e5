/*
 * Code-behind for a XAML-defined user control; its constructor only loads the markup.
 */
namespace CleanMyPC.Onboarding.Views.Icons
{
    using System.Windows.Controls;

    public partial class MyComputerOnboardingIcon : UserControl
    {
        public MyComputerOnboardingIcon()
        {
            this.InitializeComponent();
        }
    }
}
