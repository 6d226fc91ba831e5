/*
 * Base user control for onboarding pages, exposing a settable onboarding view model.
 */
using System.Windows.Controls;

namespace CleanMyPC.Onboarding.Views
{
    public class OnboardingPageView : UserControl
    {
        public OnboardingViewModel OnboardingPageViewModel { get; set; } = default!;
    }
}
