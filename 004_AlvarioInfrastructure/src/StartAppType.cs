/*
 * none, start and end are lowercase and Manually is capitalised; the values run from 0 to 3.
 */
namespace Alvario.Infrastructure
{
    public enum StartAppType
    {
        none,

        start,

        end,
        Manually,
    }
}
