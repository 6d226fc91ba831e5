/*
 * Checks for a configuration update through an optional request factory and keeps the raw
 * ResponseString; ConnectionProblem is 0, so default(RemoteConfigurationState) is not Success.
 */
namespace Alvario.Infrastructure.RemoteConfiguration
{
    public interface IRemoteConfigurationManager
    {
        string ResponseString { get; set; }
        RemoteConfigurationState CanExecuteUpdate(IRemoteConfigurationHttpWebRequestFactory requestFactory = null);
    }

    public enum RemoteConfigurationState
    {
        ConnectionProblem,
        CheckError,
        ParseError,
        UpdateDoesNotExist,
        UpdateExist,
        Success,
    }
}
