/*
 * Names in-app A/B tests; the only member, TrialCleaningPurchaseScreen, is 0 and therefore the
 * default.
 */
namespace Alvario.Infrastructure.InAppAbTests
{
    public enum InAppAbTestType
    {
        TrialCleaningPurchaseScreen
    }
}
