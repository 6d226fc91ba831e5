/*
 * Members are lowercase, so ToString yields lowercase text. @event escapes the C# keyword, and the
 * member's name is plain event.
 */
namespace Alvario.Infrastructure
{
    //https://developers.google.com/analytics/devguides/collection/protocol/v1/reference
    public enum HitType
    {
        none,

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
