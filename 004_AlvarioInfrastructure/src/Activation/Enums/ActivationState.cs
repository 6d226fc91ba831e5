/*
 * Result of showing an activation window; None is 0 and is the default.
 */
namespace Alvario.Infrastructure.Activation.Enums
{
    public enum ActivationState
    {
        None,
        Active,
        InActive,
    }
}
