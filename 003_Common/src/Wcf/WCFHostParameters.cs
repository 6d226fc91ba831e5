/*
 * Builds a WCF service host over named pipes from settings held in an instance, retries failed
 * opens, and forwards host faults to subscribers. A caller usually gets binding and address from
 * GetDefaultHostParameters, then sets the service type or singleton instance and the contract
 * type, and calls Start. Start creates a ServiceHost under a lock, adds one endpoint and opens it.
 * A failed open closes the host and calls Start again, counting tries in AttemptsCount, and a
 * fault of the opened host is raised as ServiceFaulted.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Xml;

namespace Common.Wcf
{
   public class WCFHostParameters
   {
      #region Members
      /// <summary>
      /// Holds the combined ServiceFaulted subscribers; the class changes it only through the
      /// compare-exchange loops of the event accessors.
      /// </summary>
      private Action<object> serviceFaulted;
      /// <summary>
      /// Counts tries within one chain of Start calls; Start resets it to 0 after a successful open
      /// or when it reaches 10.
      /// </summary>
      private byte attemptsCount;
      private ServiceHost cmpServiceHost;
      /// <summary>
      /// Start holds this lock while checking, creating and opening the host, so two callers cannot
      /// build hosts at the same time.
      /// </summary>
      private object wcfServiceCreationLockObj = new object();
      #endregion

      #region Constructor
      public WCFHostParameters()
      {
      }
      #endregion

      #region Events
      public event Action<object> ServiceFaulted
      {
         add
         {
            Action<object> original;
            Action<object> current = serviceFaulted;
            do
            {
               original = current;
               Action<object> combined = (Action<object>)Delegate.Combine(original, value);
               current = System.Threading.Interlocked.CompareExchange<Action<object>>(ref serviceFaulted, combined, original);
            } while (current != original);
         }
         remove
         {
            Action<object> original;
            Action<object> current = serviceFaulted;
            do
            {
               original = current;
               Action<object> reduced = (Action<object>)Delegate.Remove(original, value);
               current = System.Threading.Interlocked.CompareExchange<Action<object>>(ref serviceFaulted, reduced, original);
            } while (current != original);
         }
      }
      #endregion

      #region Properties
      public WCFUri AssociatedWCFUri { get; set; }
      public System.ServiceModel.Channels.Binding HostBinding { get; set; }
      public Type ServiceType { get; set; }
      public Object ServiceSingletonInstance { get; set; }
      public Type ContractType { get; set; }
      public byte AttemptsCount
      {
         get
         {
            return this.attemptsCount;
         }
         set
         {
            this.attemptsCount = value;
         }
      }
      /// <summary>
      /// Replacing this object changes which lock Start uses, so instances given the same object
      /// serialize host creation against each other.
      /// </summary>
      public object WcfServiceCreationLockObj
      {
         get
         {
            return this.wcfServiceCreationLockObj;
         }
         set
         {
            this.wcfServiceCreationLockObj = value;
         }
      }
      public ServiceHost CmpServiceHost
      {
         get
         {
            return cmpServiceHost;
         }
         set
         {
            cmpServiceHost = value;
         }
      }
      #endregion

      #region Methods
      public void Start()
      {
         // The counter is incremented before the limit check, so one chain opens with counts 1
         // through 9. For example, nine failed opens lead to a tenth call that resets the counter
         // to 0 and gives up.
         ++attemptsCount;

         // 10 is the maximum number of tries to start cleanmypc service host, if it fails after 10 times, we will stop trying
         if (this.attemptsCount >= 10)
         {
            this.attemptsCount = 0;
            return;
         }
         
         try
         {
            lock (this.wcfServiceCreationLockObj)
            {
               // An opened host is kept; a host in any other state, such as closed or faulted, is
               // replaced.
               if (this.cmpServiceHost != null)
               {
                  ServiceHost serviceHost = this.cmpServiceHost as ServiceHost;
                  if (serviceHost.State == System.ServiceModel.CommunicationState.Opened)
                     return;
               }

               // A singleton instance takes precedence over ServiceType; WCF requires the service
               // class of such an instance to use single instance context mode.
               if (this.ServiceSingletonInstance != null)
                  this.cmpServiceHost  = new ServiceHost(this.ServiceSingletonInstance, new Uri[] { new Uri(this.AssociatedWCFUri.FullParrentAddress) });
               else
                  this.cmpServiceHost = new ServiceHost(this.ServiceType, new Uri[] { new Uri(this.AssociatedWCFUri.FullParrentAddress) });

               // The endpoint address is relative to the base address from AssociatedWCFUri; if
               // ContractType or HostBinding is unset the call throws and the retry path runs.
               ServiceEndpoint addressablePoint = this.cmpServiceHost.AddServiceEndpoint(this.ContractType, this.HostBinding, WCFUri.EndpointAddr);
               // Subscribed on each new host, so faults of the current host reach ServiceFaulted.
               this.cmpServiceHost.Faulted += new EventHandler(CleanMyPcServiceHost_Faulted);
               this.cmpServiceHost.Open();

               // Resetting after success gives the next Start a full set of tries.
               attemptsCount = 0;
            }
         }
         catch (Exception )
         {
            // Closing releases what the failed host acquired; a throwing close is ignored so the
            // retry still happens.
            if (cmpServiceHost != null)
            {
               try
               {
                  this.cmpServiceHost.Close();
               }
               catch
               { }
            }

            // The retry is recursive and runs after the lock is released, because the catch lies
            // outside the lock; the counter check bounds its depth.
            this.Start();
         }

      }
      /// <summary>
      /// Close errors are swallowed and the reference is kept, so a later Start finds a host that
      /// is not Opened and builds a new one.
      /// </summary>
      public void Close()
      {
         if (this.cmpServiceHost != null)
         {
            try
            {
               this.cmpServiceHost.Close();
            }
            catch
            { }
         }
      }
      /// <summary>
      /// Passes the faulted host as sender to subscribers and does nothing when there are none.
      /// </summary>
      private void CleanMyPcServiceHost_Faulted(object sender, EventArgs e)
      {
         if (this.serviceFaulted != null)
         {
            this.serviceFaulted(sender);
         }
      }

      /// <summary>
      /// Returns parameters with a named pipe binding that has no transport security, limits raised
      /// to Int32.MaxValue, and the default address for serviceName and suffix, then adjusts the
      /// binding per service. Service and contract types are left for the caller.
      /// </summary>
      public static WCFHostParameters GetDefaultHostParameters(WCFServiceName serviceName, string suffix = null)
      {
         NetNamedPipeBinding cmpBind = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
         cmpBind.Security.Transport.ProtectionLevel = ProtectionLevel.None;
         cmpBind.MaxBufferPoolSize = Int32.MaxValue;
         cmpBind.MaxBufferSize = Int32.MaxValue;
         cmpBind.MaxReceivedMessageSize = Int32.MaxValue;
         WCFHostParameters cmpHostParams = new WCFHostParameters();
         cmpHostParams.HostBinding = cmpBind;
         cmpHostParams.AssociatedWCFUri = WCFUri.GetDefaultWcfUri(serviceName, suffix);

         WCFHostParameters retParams = cmpHostParams;
         switch (serviceName)
         {
            case WCFServiceName.CmpDataFiles:
               // Max reader quotas lift the XML size and depth limits for large payloads; the two
               // size lines repeat values already set above.
               cmpBind.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
               cmpBind.MaxBufferPoolSize = Int32.MaxValue;
               cmpBind.MaxReceivedMessageSize = Int32.MaxValue;
               cmpBind.OpenTimeout = TimeSpan.FromSeconds(10);
               cmpBind.ReceiveTimeout = TimeSpan.FromSeconds(10);
               break;

            case WCFServiceName.Logging:
               // Raises how many pipe connections the listener accepts at once.
               cmpBind.MaxConnections = 100;
               break;
            // The clean-up windows' sessions last as long as the windows, however long they wait.
            case WCFServiceName.TrashMonitorNT:
               cmpBind.MaxConnections = 100;
               cmpBind.ReceiveTimeout = TimeSpan.MaxValue;
               cmpBind.MaxBufferSize = Int32.MaxValue;
               break;
            case WCFServiceName.TrashMonitorApp:
               cmpBind.MaxConnections = 100;
               cmpBind.ReceiveTimeout = TimeSpan.FromMinutes(2);
               break;
            case WCFServiceName.UsbMonitorNT:
               cmpBind.ReceiveTimeout = TimeSpan.MaxValue;
               break;
            case WCFServiceName.UsbMonitorApp:
               cmpBind.MaxConnections = 100;
               break;
            case WCFServiceName.SecureEraseNT:
               cmpBind.ReceiveTimeout = TimeSpan.FromMinutes(1);
               break;
            case WCFServiceName.SecureEraseApp:
               cmpBind.MaxConnections = 100;
               break;
            case WCFServiceName.ActivationNT:
               cmpBind.ReceiveTimeout = TimeSpan.FromMinutes(1);
               break;
            case WCFServiceName.MouseHotZone:
               cmpBind.ReceiveTimeout = TimeSpan.FromMinutes(1);
               break;
            case WCFServiceName.HotKey:
               cmpBind.ReceiveTimeout = TimeSpan.FromMinutes(1);
               break;
            // These names keep the shared defaults but still return parameters, unlike the default
            // branch.
            case WCFServiceName.SingleInstance:
               break;
            case WCFServiceName.SingleInstanceDA:
               break;
            case WCFServiceName.SecureEraseStarter:
               break;
            default:
               // Names not listed produce null, so callers must check the result before calling
               // Start.
               retParams = null;
               break;
         }


         return retParams;
      }
      #endregion
   }
}
