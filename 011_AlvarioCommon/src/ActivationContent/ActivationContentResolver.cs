namespace Alvario.Common.ActivationContent
{
    using Alvario.Infrastructure.Enums.Settings;
    using Alvario.Infrastructure.Interfaces;

    /// <summary>
    /// Picks the content of the activation window from the activation test the user takes part in.
    /// </summary>
    public static class ActivationContentResolver
    {
        /// <summary>
        /// The tier and subscription tests have their own content; without a test the user sees the
        /// ordinary trial content.
        /// </summary>
        public static UniversalActivationContent ResolveActivationContent(IUserSettings userSettings)
        {
            switch (userSettings.ActivationTestType)
            {
                case ActivationTestType.Tier:
                    return UniversalActivationContent.TierTest;
                case ActivationTestType.Subscription:
                    return UniversalActivationContent.SubscriptionTest;
                default:
                    return UniversalActivationContent.Trial;
            }
        }
    }
}
