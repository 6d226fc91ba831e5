/*
 * Marks an event as app start or end; none, being 0, is the default.
 */
namespace Alvario.Infrastructure.GoogleAnalytics
{
    public enum StartAppType
    {
        none,
        start,
        end,
    }
}
