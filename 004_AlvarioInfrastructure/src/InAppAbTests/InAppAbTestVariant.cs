/*
 * Lists A/B test variants; None is 0, so an unassigned variant reads as None.
 */
namespace Alvario.Infrastructure.InAppAbTests
{
    public enum InAppAbTestVariant
    {
        None,
        A,
        B
    }
}
