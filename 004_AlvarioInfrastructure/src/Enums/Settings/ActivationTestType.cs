/*
 * Three choices numbered 0 to 2; None is the default.
 */
namespace Alvario.Infrastructure.Enums.Settings
{
    public enum ActivationTestType
    {
        None,
        Tier,
        Subscription
    }
}
