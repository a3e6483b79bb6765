/*
 * Starts WCF service hosts for a service type or a single shared instance, and keeps every opened
 * host in one static list. The public generic overloads check that T implements the contract, then
 * hand a host-building delegate to the private CreateAndRunService. If the executable's
 * configuration declares any services, the host is built without base addresses and is set up from
 * that configuration. Otherwise the code builds the address from the binding, host, port and
 * service name, and adds an endpoint with tuned bindings, throttling, metadata and UDP discovery.
 * CloseAllServices later closes every host in the list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;

namespace PelteRex.CommonResources
{
    public class WcfLocalServicesManager
    {
        public enum BindingType
        {
            Tcp,
            Http,
        }

        private const string HTTP_EXT = "http";
        private const string TCP_EXT = "net.tcp";
        private const int MAX_CONCURRENT_CALLS = 200;
        private const int MAX_CONCURRENT_SESSIONS = 200;
        private const int MAX_CONCURRENT_INSTANCES = 200;
        /// <summary>
        /// Holds each host whose Open call succeeded. CloseAllServices closes them but never
        /// removes them from the list.
        /// </summary>
        private static readonly List<ServiceHost> Services;

        static WcfLocalServicesManager()
        {
            Services = new List<ServiceHost>();
        }

        /// <summary>
        /// The delegate is called with null when configuration drives the host, or with a
        /// one-element base address array otherwise. The port and name arguments are only read on
        /// the non-configuration path.
        /// </summary>
        private static ServiceHost CreateAndRunService(Type implementedContract, Func<Uri[], ServiceHost> serviceHostCreator, BindingType bindingType = BindingType.Tcp, string serviceName = null, string serviceHostAddress = null, int port = default(int))
        {
            ServiceHost serviceHost = null;
            try
            {
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var serviceModel = ServiceModelSectionGroup.GetSectionGroup(config);

                // At least one configured service entry makes the configuration take precedence,
                // so every argument after serviceHostCreator is ignored.
                if (serviceModel != null && serviceModel.Services.Services.Count > 0)
                {
                    serviceHost = serviceHostCreator(null);
                }
                else
                {
                    // A port is required for both bindings, because this check comes before the
                    // binding switch.
                    if (port == default(int))
                    {
                        throw new ArgumentException("Port not specified", "port");
                    }

                    //In the case of TCP the service name is the publish name at the destination
                    string address;
                    // This runs before the switch, so a non-empty serviceName is required for HTTP
                    // as well as TCP.
                    if (string.IsNullOrEmpty(serviceName))
                    {
                        throw new ArgumentException("Service name cannot be empty for TCP binding.", "serviceName");
                    }

                    switch (bindingType)
                    {
                        case BindingType.Tcp:
                            address = string.Format("{0}://{1}:{2}/{3}", GetProtocolExtension(bindingType),
                                string.IsNullOrEmpty(serviceHostAddress)
                                    ? serviceName
                                    : serviceHostAddress.ToString(CultureInfo.InvariantCulture), port,
                                serviceName);
                            break;

                        case BindingType.Http:

                            if (string.IsNullOrEmpty(serviceName) && string.IsNullOrEmpty(serviceHostAddress))
                            {
                                throw new ArgumentException("Service name and service host can not be null or empty for HTTP binding");
                            }

                            address = string.Format("{0}://{1}:{2}", GetProtocolExtension(bindingType), string.IsNullOrEmpty(serviceHostAddress) ? serviceName : serviceHostAddress, port);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException("bindingType");
                    }

                    Uri[] baseUri = new Uri[] {new Uri(address)};

                    serviceHost = serviceHostCreator(baseUri);

                    // The endpoint listens on the same address as the base URI.
                    serviceHost.AddServiceEndpoint(implementedContract, CreateHighPerformanceBinding(bindingType), address);
                    // Caps concurrent calls, sessions and instances at 200 each.
                    var throttle = new ServiceThrottlingBehavior
                    {
                        MaxConcurrentCalls =
                            MAX_CONCURRENT_CALLS,
                        MaxConcurrentSessions = MAX_CONCURRENT_SESSIONS,
                        MaxConcurrentInstances = MAX_CONCURRENT_INSTANCES
                    };


                    serviceHost.Description.Behaviors.Add(throttle);

                    var mBehavior = new ServiceMetadataBehavior();

                    switch (bindingType)
                    {
                        case BindingType.Http:
                            mBehavior.HttpGetEnabled = true;

                            mBehavior.HttpGetUrl = new Uri(string.Format(address + "/MEX"));
                            break;

                        case BindingType.Tcp:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException("bindingType");
                    }

                    serviceHost.Description.Behaviors.Add(mBehavior);

                    //create metadata endpoint
                    if(bindingType == BindingType.Tcp) 
                    serviceHost.AddServiceEndpoint(
                        typeof(IMetadataExchange),
                        MetadataExchangeBindings.CreateMexTcpBinding(),
                        address.Replace(port.ToString(CultureInfo.InvariantCulture), (port + 1).ToString(CultureInfo.InvariantCulture)));

                    // Lets clients find the service over UDP multicast with WS-Discovery.
                    serviceHost.Description.Behaviors.Add(new ServiceDiscoveryBehavior());
                    serviceHost.AddServiceEndpoint(new UdpDiscoveryEndpoint());
                }

                // A host enters the list only after Open succeeds.
                serviceHost.Open();
                Services.Add(serviceHost);
                return serviceHost;

            }
            catch (Exception ex)
            {
                // Any failure closes a partly built host. If Close itself throws, the host is
                // aborted and closed again, and the first exception is rethrown with throw ex,
                // which restarts its stack trace here. Otherwise the plain throw keeps it.
                if (serviceHost != null)
                {
                    try
                    {
                        serviceHost.Close();
                    }
                    catch (Exception)
                    {
                        serviceHost.Abort();
                        serviceHost.Close();
                        throw ex;
                    }
                    finally
                    {
                        serviceHost = null;
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Both bindings have security turned off. HTTP uses MTOM encoding and bypasses the default
        /// proxy. TCP buffers messages of up to 10 × 1048576 = 10485760 bytes, uses a 1 MiB buffer
        /// pool, allows 200 connections and a backlog of 200, and disables reliable sessions.
        /// </summary>
        private static Binding CreateHighPerformanceBinding(BindingType bindingType)
        {
            switch (bindingType)
            {
                case BindingType.Http:
                    var httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None);
                    httpBinding.UseDefaultWebProxy = false;
                    httpBinding.MessageEncoding = WSMessageEncoding.Mtom;
                    return httpBinding;

                case BindingType.Tcp:
                    var tcpBinding = new NetTcpBinding(SecurityMode.None)
                    {
                        TransactionFlow = false,
                        TransferMode = TransferMode.Buffered,
                        ListenBacklog = MAX_CONCURRENT_CALLS,
                        MaxBufferPoolSize = 1048576,
                        MaxBufferSize = 10 * 1048576,
                        MaxConnections = MAX_CONCURRENT_CALLS,
                        MaxReceivedMessageSize = 10 * 1048576,
                        ReliableSession = new OptionalReliableSession { Ordered = true, Enabled = false }
                    };
                    return tcpBinding;

                default:
                    throw new ArgumentOutOfRangeException("bindingType");
            }
        }

        public static ServiceHost CreateAndRunService<T>(Type implementedContract, BindingType bindingType = BindingType.Tcp, string serviceName = null, string serviceHostAddress = null, int port = default(int))
        {
            // T must implement the contract. For example, contract IOrders passes with T =
            // OrderService : IOrders.
            if (!implementedContract.IsAssignableFrom(typeof(T)))
            {
                throw new ArgumentException(typeof(T).Name + " is not assignable from " + implementedContract.Name);
            }

            // Picks the ServiceHost constructor that matches whether base addresses were supplied,
            // building a new T per the service's own instancing.
            Func<Uri[], ServiceHost> serviceHostCreator = (uris) => uris == null ? new ServiceHost(typeof(T)) : new ServiceHost(typeof(T), uris);

            return CreateAndRunService(implementedContract, serviceHostCreator, bindingType, serviceName, serviceHostAddress, port);
        }

        public static ServiceHost CreateAndRunService<T>(object singletonInstance, Type implementedContract, BindingType bindingType = BindingType.Tcp, string serviceName = null, string serviceHostAddress = null, int port = default(int))
        {
            if (!implementedContract.IsAssignableFrom(typeof(T)))
            {
                throw new ArgumentException(typeof(T).Name + " is not assignable from " + implementedContract.Name);
            }

            Func<Uri[], ServiceHost> serviceHostCreator = (uris) =>
            {
                // The host wraps the supplied object instead of creating instances of T.
                var serviceHost = uris == null ? new ServiceHost(singletonInstance) : new ServiceHost(singletonInstance, uris);
                var singleBehavior = serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>();
                // Forces single-instance mode so that one object serves every call.
                singleBehavior.InstanceContextMode = InstanceContextMode.Single;
                return serviceHost;
            };

            return CreateAndRunService(implementedContract, serviceHostCreator, bindingType, serviceName, serviceHostAddress, port);
        }

        /// <summary>
        /// Each Close error is swallowed, so one failing host does not stop the others from
        /// closing.
        /// </summary>
        public static void CloseAllServices()
        {
            foreach (ServiceHost service in Services)
            {
                try
                {
                    service.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Maps the binding to the URI scheme used when building addresses.
        /// </summary>
        public static string GetProtocolExtension(BindingType bindingType)
        {
            switch (bindingType)
            {
                case BindingType.Tcp:
                    return TCP_EXT;

                case BindingType.Http:
                    return HTTP_EXT;

                default:
                    throw new ArgumentOutOfRangeException("bindingType");
            }
        }
    }
}
