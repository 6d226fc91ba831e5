/*
 * Sends a GET with a query or a POST with a body, each returning a string.
 */
namespace Alvario.Modules.Analytics
{
    public interface IAnalyticsHttp
    {
        string Get(string uri, string query);
        string Post(string uri, string body);
    }
}
