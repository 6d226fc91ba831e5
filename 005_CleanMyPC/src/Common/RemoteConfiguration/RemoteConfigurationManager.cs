namespace CleanMyPC.Common.RemoteConfiguration
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net;
    using Alvario.Infrastructure.RemoteConfiguration;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Fetches the remote settings document and accepts it only when its revision ("__RCR__") is
    /// newer than the one the settings hold. The server's address is the "RemoteConfigurationAddress"
    /// app setting ("RemoteConfigurationDebugAddress" for the debug server), else this machine.
    /// </summary>
    public class RemoteConfigurationManager : IRemoteConfigurationManager
    {
        private readonly int revision;
        private readonly string address;

        public RemoteConfigurationManager(int revision, bool useDebugServer)
        {
            this.revision = revision;
            this.address = useDebugServer
                ? ConfigurationManager.AppSettings["RemoteConfigurationDebugAddress"] ?? "http://localhost/remoteconfig/debug/"
                : ConfigurationManager.AppSettings["RemoteConfigurationAddress"] ?? "http://localhost/remoteconfig/";
        }

        public string ResponseString { get; set; }

        public RemoteConfigurationState CanExecuteUpdate(IRemoteConfigurationHttpWebRequestFactory requestFactory = null)
        {
            string body;
            try
            {
                if (requestFactory == null)
                {
                    using (var client = new WebClient())
                    {
                        body = client.DownloadString(this.address);
                    }
                }
                else
                {
                    IRemoteConfigurationHttpWebRequest request = requestFactory.Create(this.address);
                    request.Method = "GET";
                    using (IRemoteConfigurationHttpWebResponse response = request.GetResponse())
                    {
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            return RemoteConfigurationState.CheckError;
                        }

                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            body = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (WebException exception) when (exception.Response is HttpWebResponse)
            {
                return RemoteConfigurationState.CheckError;
            }
            catch (Exception)
            {
                return RemoteConfigurationState.ConnectionProblem;
            }

            int remoteRevision;
            try
            {
                remoteRevision = JObject.Parse(body).Value<int?>("__RCR__") ?? 0;
            }
            catch (Exception)
            {
                return RemoteConfigurationState.ParseError;
            }

            if (remoteRevision <= this.revision)
            {
                return RemoteConfigurationState.UpdateDoesNotExist;
            }

            this.ResponseString = body;
            return RemoteConfigurationState.Success;
        }
    }
}
