/*
 * Code-behind for an onboarding page view whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Onboarding.Views
{
    /// <summary>
    /// Interaction logic for ModuleDescriptionPageView.xaml
    /// </summary>

    public partial class ModuleDescriptionPageView : OnboardingPageView
    {
        public ModuleDescriptionPageView()
        {
            InitializeComponent();
        }
    }
}
