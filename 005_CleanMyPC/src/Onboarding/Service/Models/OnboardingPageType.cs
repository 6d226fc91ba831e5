namespace CleanMyPC.Onboarding.Service.Models
{
    /// <summary>
    /// The pages of the onboarding tour; None is what a set with no page left hands out.
    /// </summary>
    public enum OnboardingPageType
    {
        None,
        WelcomePage,
        MyComputerTutorialPage,
        MultipleUninstallTutorialPage,
        ExtensionsTutorialPage,
        AutorunTutorialPage,
        SubscriptionPage
    }
}
