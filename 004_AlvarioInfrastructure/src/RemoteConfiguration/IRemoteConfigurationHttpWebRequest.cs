/*
 * Wraps an HTTP request as a settable Method and a GetResponse call.
 */
namespace Alvario.Infrastructure.RemoteConfiguration
{
    public interface IRemoteConfigurationHttpWebRequest
    {
        string Method { get; set; }
        IRemoteConfigurationHttpWebResponse GetResponse();
    }
}
