namespace CleanMyPC.Common
{
    /// <summary>
    /// Names of the focus groups elements are put in with EnhancedFocusGroup.GroupName.
    /// </summary>
    public static class FocusGroupConstants
    {
        public const string Onboarding = "Onboarding";
    }
}
