namespace CleanMyPC.Onboarding.Enums
{
    /// <summary>
    /// Which opening animation the tour plays for a page.
    /// </summary>
    public enum OverlayDialogAnimation
    {
        Welcome,
        ModuleDescription,
        Subscription
    }
}
