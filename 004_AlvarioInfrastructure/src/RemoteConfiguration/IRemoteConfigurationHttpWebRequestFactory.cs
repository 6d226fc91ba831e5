/*
 * Builds a request wrapper from a URI string.
 */
namespace Alvario.Infrastructure.RemoteConfiguration
{
    public interface IRemoteConfigurationHttpWebRequestFactory
    {
        IRemoteConfigurationHttpWebRequest Create(string uri);
    }
}
