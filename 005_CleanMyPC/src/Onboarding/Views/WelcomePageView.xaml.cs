/*
 * Code-behind for the welcome onboarding page, derived from OnboardingPageView; its constructor
 * only loads the XAML.
 */
using System.Windows.Controls;
using CleanMyPC.Controls.Icons;
using CleanMyPC.Onboarding.PageViewModels;

namespace CleanMyPC.Onboarding.Views
{
    public partial class WelcomePageView : OnboardingPageView
    {
        public WelcomePageView()
        {
            InitializeComponent();
        }
    }
}
