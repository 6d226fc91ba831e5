using System.Windows.Controls;

namespace CleanMyPC.Onboarding.Views.Icons
{
    /// <summary>
    ///     Interaction logic for UninstallerOnboardingIcon.xaml
    /// </summary>
    public partial class UninstallerOnboardingIcon : UserControl
    {
        /// <summary>
        /// Builds the named parts of the uninstaller tutorial icon declared in the XAML, so they
        /// exist as soon as the control is constructed.
        /// </summary>
        public UninstallerOnboardingIcon() => InitializeComponent();
    }
}
