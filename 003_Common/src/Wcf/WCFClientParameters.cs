/*
 * Builds client settings for named-pipe WCF connections to the program's services.
 * GetDefaultClientParameters pairs a NetNamedPipeBinding that has no security with the address
 * that WCFUri.GetDefaultWcfUri gives for the service name and suffix. It then tunes that binding's
 * limits and timeouts for each service. Service names without a case yield null, so callers must
 * check the result.
 */
#pragma warning disable S1128

namespace Common.Wcf
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Security;
    using System.Xml;


    public class WCFClientParameters
    {
        public WCFClientParameters()
        {
        }

        public WCFUri AssociatedWCFUri { get; set; }

        /// <summary>
        /// A new EndpointAddress is built on every read; AssociatedWCFUri must be set first, or
        /// reading it throws NullReferenceException.
        /// </summary>
        public EndpointAddress ServiceAddress { get => new EndpointAddress(this.AssociatedWCFUri.FullAddress); }

        public System.ServiceModel.Channels.Binding ClientBinding { get; set; }

        /// <summary>
        /// Listed names keep the binding's defaults except where their case overrides them; suffix
        /// is only passed on to build the address.
        /// </summary>
        public static WCFClientParameters? GetDefaultClientParameters(WCFServiceName serviceName, string? suffix = null)
        {
            var binding = new NetNamedPipeBinding(System.ServiceModel.NetNamedPipeSecurityMode.None);
            binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.None;

            var result = new WCFClientParameters();

            // The binding is stored before the switch, but it is the same object, so the
            // per-service changes below still reach the returned parameters.
            result.ClientBinding = binding;
            result.AssociatedWCFUri = WCFUri.GetDefaultWcfUri(serviceName, suffix);

            WCFClientParameters? parameters = result;
            switch (serviceName)
            {
                case WCFServiceName.CmpDataFiles:
                    // Raises the incoming message limit to 524288 bytes (512 KB) and the buffer
                    // pool to 4194304 bytes (4 MB), with 10-second send and receive timeouts.
                    binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                    binding.MaxReceivedMessageSize = 524288;
                    binding.MaxBufferPoolSize = 4194304;
                    binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
                    binding.SendTimeout = TimeSpan.FromSeconds(10);
                    break;
                case WCFServiceName.Logging:
                    binding.MaxConnections = 100;
                    break;
                // The clean-up windows' channels wait for the service's calls while they are open.
                case WCFServiceName.TrashMonitorNT:
                    binding.SendTimeout = TimeSpan.FromSeconds(30);
                    binding.ReceiveTimeout = TimeSpan.MaxValue;
                    break;
                case WCFServiceName.TrashMonitorApp:
                    binding.MaxConnections = 100;
                    break;
                case WCFServiceName.UsbMonitorNT:
                    binding.SendTimeout = TimeSpan.FromSeconds(30);
                    binding.ReceiveTimeout = TimeSpan.MaxValue;
                    break;
                case WCFServiceName.UsbMonitorApp:
                    binding.MaxConnections = 100;
                    break;
                case WCFServiceName.SecureEraseNT:
                    // With a one-day send timeout, an outgoing call can run for up to a day before
                    // the channel reports a timeout.
                    binding.SendTimeout = TimeSpan.FromDays(1);
                    break;
                case WCFServiceName.SecureEraseApp:
                    binding.MaxConnections = 100;
                    break;
                case WCFServiceName.ActivationNT:
                    binding.SendTimeout = TimeSpan.FromDays(1);
                    break;
                case WCFServiceName.MouseHotZone:
                    binding.SendTimeout = TimeSpan.FromDays(1);
                    break;
                case WCFServiceName.HotKey:
                    binding.SendTimeout = TimeSpan.FromDays(1);
                    break;
                case WCFServiceName.SingleInstance:
                    break;
                case WCFServiceName.SingleInstanceDA:
                    break;
                case WCFServiceName.SecureEraseStarter:
                    break;
                default:
                    // Unknown names drop the built result: the binding and address are created but
                    // never returned.
                    parameters = null;
                    break;
            }

            return parameters;
        }
    }
}

#pragma warning restore S1128
