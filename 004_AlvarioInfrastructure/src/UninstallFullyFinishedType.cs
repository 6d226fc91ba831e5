/*
 * Outcomes stored as long values 0 to 3; NoLeftovers is the default.
 */
namespace Alvario.Infrastructure
{
    public enum UninstallFullyFinishedType : long
    {
        NoLeftovers = 0,
        ThereAreLeftoversButNoneWereSelectedForCleanup = 1,
        LeftoversCleaned = 2,
        LeftoversCleanedUsingTraces = 3,
    }
}
