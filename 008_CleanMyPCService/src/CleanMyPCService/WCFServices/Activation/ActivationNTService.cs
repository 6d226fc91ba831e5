using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using CleanMyPCService.Helpers;



using CleanMyPC.Common;
using Common.WCFServices.ActivationAppServiceContract;

namespace CleanMyPCService.WCFServices.Activation
{
    /// <summary>
    /// Pairs a client-chosen Id with its duplex callback channel.
    /// </summary>
    public class ActivationAppServiceParams
    {
        public string Id
        {
            get;
            set;
        }

        public IActivationAppService RegisteredClient
        {
            get;
            set;
        }
    }

	/// <summary>
	/// Single instance: the client list and the handlers are shared across all sessions, hence the
	/// locking.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class ActivationNTService : IActivationNTService
	{
		private Common.Action activatedHandlers;

		private List<ActivationAppServiceParams> registeredClients = new List<ActivationAppServiceParams>();
		private object registeringLockObj = new object();

		public ActivationNTService()
		{
		}

		public void StartActivationProcess()
		{
            CmpProcessCreation.StartCleanMyPC("/act");
		}

		public void AddReportActivatedListener(string Id)
		{
			lock (registeringLockObj)
			{
				CleanMyPCService.Log(@"Trying to add actication registered login client ID: " + Id);

				// Ids are unique in the list; re-registering with the same Id replaces the stale
				// callback instead of adding a duplicate.
				var foundClient = registeredClients.Find((aasParams) => aasParams.Id == Id);

				if (foundClient != null)
				{
					CleanMyPCService.Log("Client with such ID is exists. replacing the callback");
					// Only valid inside a duplex WCF call, because OperationContext.Current is
					// null elsewhere.
					foundClient.RegisteredClient = OperationContext.Current.GetCallbackChannel<IActivationAppService>();
				}
				else
				{
					CleanMyPCService.Log("New client registered");
					registeredClients.Add(new ActivationAppServiceParams
					{
						Id = Id,
						RegisteredClient = OperationContext.Current.GetCallbackChannel<IActivationAppService>()
					});
				}

				CleanMyPCService.Log(@"Registered current clients count is: " + registeredClients.Count.ToString());
			}
		}

		public void RemoveReportActivatedListener(string Id)
		{
			lock (registeringLockObj)
			{
				var foundClientIdx = registeredClients.FindIndex((aasParams) => aasParams.Id == Id);
				if (foundClientIdx >= 0)
					registeredClients.RemoveAt(foundClientIdx);
			}
		}

		public void ReportActivated()
		{
			// Local handlers run outside the lock and before the clients are notified.
			this.RaiseActivated();

			lock (registeringLockObj)
			{
				CleanMyPCService.Log(@"ActivationAppService got ReportActivated event and new activated state. Start refreshing clients. Clients count is : " + registeredClients.Count.ToString());
				for (int i = 0; i < registeredClients.Count; i++)
				{
					try
					{
						CleanMyPCService.Log("Reporting activation state to client(with ID:" + registeredClients[i].Id);
						// Each client is called separately, so a faulted channel is logged and
						// does not stop the others; dead clients stay in the list until removed.
						registeredClients[i].RegisteredClient.OnActivated();
					}
					catch (Exception ex)
					{
						CleanMyPCService.Log("Exception on raising the event ActivationAppService.Activated : " + ex.ToString());
					}
				}
			}
		}

		/// <summary>
		/// the event raised when activation is reported to the service.
		/// </summary>
		public event Common.Action Activated
		{
			// Lock-free add: retries until no other thread changed the delegate between the read
			// and the swap.
			add
			{
				Common.Action prevHandler;
				Common.Action newHandler;
				do
				{
					prevHandler = activatedHandlers;
					newHandler = (Common.Action)Delegate.Combine(prevHandler, value);
				} while (System.Threading.Interlocked.CompareExchange<Common.Action>
						(ref activatedHandlers, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				Common.Action prevHandler;
				Common.Action newHandler;
				do
				{
					prevHandler = activatedHandlers;
					newHandler = (Common.Action)Delegate.Remove(prevHandler, value);
				} while (System.Threading.Interlocked.CompareExchange<Common.Action>
						(ref activatedHandlers, newHandler, prevHandler) != prevHandler);
			}
		}

		/// <summary>
		/// raises the Activated event.
		/// </summary>
		private void RaiseActivated()
		{
			// Copied to a local so a concurrent remove cannot null the field between the check and
			// the call.
			Common.Action temp = activatedHandlers;
			if (temp != null)
				temp();
		}

        /// <summary>
        /// Determines whether the program is activated or not.
        /// </summary>
        public bool GetIsActivated()
		{
			// Takes the settings lock so the flag is not read while the settings are being
			// changed.
			lock (CleanMyPCService.SettingsChangingLockObj)
			{
				return CleanMyPC.Common.ActivationApp.IsActivated;
			}
		}
	}
}
