/*
 * Lists hit kinds in lowercase so ToString yields lowercase text; @event escapes the keyword.
 */
namespace Alvario.Infrastructure.GoogleAnalytics
{
    public enum HitType
    {
        pageview,
        screenview,
        @event,
        transaction,
        item,
        social,
        exception,
        timing,
    }
}
