/*
 * Wraps a response's status code and body stream; being IDisposable, it belongs in a using block.
 */
using System;
using System.IO;
using System.Net;

namespace Alvario.Infrastructure.RemoteConfiguration
{
    public interface IRemoteConfigurationHttpWebResponse : IDisposable
    {
        HttpStatusCode StatusCode { get; }

        Stream GetResponseStream();
    }
}
