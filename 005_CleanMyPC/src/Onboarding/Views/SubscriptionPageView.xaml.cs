/*
 * Code-behind for the subscription onboarding page; its constructor only loads the XAML.
 */
namespace CleanMyPC.Onboarding.Views
{
    public partial class SubscriptionPageView : OnboardingPageView
    {
        public SubscriptionPageView()
        {
            InitializeComponent();
        }
    }
}
