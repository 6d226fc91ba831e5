using System.Collections.Generic;
using System.ServiceModel;
using Common.FileRemover;
using Common.SecureEraseNTServiceReference;
using Common.SecureEraseStarterServiceReference;
using Common.Wcf;

namespace CleanMyPCService.WCFServices.SecureErase
{
    /// <summary>
    /// Starts and closes the drop agents' erase services: each agent, known by its user's name and
    /// its id, gets its own SecureEraseNTService at the address its client connects to. The Windows
    /// service opens this host at its start, and again on custom command 143.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SecureEraseStarterService : ISecureEraseStarterService
    {
        private readonly Dictionary<string, WCFHostParameters> eraseHosts = new Dictionary<string, WCFHostParameters>();

        public bool StartEraseService(string clientUserName, string clientId)
        {
            lock (eraseHosts)
            {
                string key = Key(clientUserName, clientId);
                if (!eraseHosts.TryGetValue(key, out WCFHostParameters host))
                {
                    host = WCFHostParameters.GetDefaultHostParameters(WCFServiceName.SecureEraseNT, clientId);
                    host.AssociatedWCFUri.UserName = clientUserName;
                    host.ContractType = typeof(ISecureEraseNTService);
                    host.ServiceSingletonInstance = new SecureEraseNTService(new DeleteList());
                    eraseHosts.Add(key, host);
                }

                host.Start();
                return host.CmpServiceHost != null && host.CmpServiceHost.State == CommunicationState.Opened;
            }
        }

        public void CloseEraseService(string clientUserName, string clientId)
        {
            lock (eraseHosts)
            {
                string key = Key(clientUserName, clientId);
                if (eraseHosts.TryGetValue(key, out WCFHostParameters host))
                {
                    eraseHosts.Remove(key);
                    host.Close();
                }
            }
        }

        public void ExecuteCustomAction(string clientUserName, string clientId, int actionId)
        {
            lock (eraseHosts)
            {
                if (eraseHosts.TryGetValue(Key(clientUserName, clientId), out WCFHostParameters host))
                    ((SecureEraseNTService)host.ServiceSingletonInstance).SendCommand(actionId);
            }
        }

        private static string Key(string clientUserName, string clientId)
        {
            return clientUserName + WCFUri.delimiter + clientId;
        }
    }
}
