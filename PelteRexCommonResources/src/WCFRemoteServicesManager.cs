/*
 * Builds WCF client channels for a service contract T and tears them down again.
 * CreateRemoteService looks for a client endpoint naming T first in the calling assembly's config,
 * then in the main executable config. Only then does it build a factory from the given binding
 * type plus an address found by UDP discovery or composed from address, port and service name. The
 * factory behind the newest channel is kept in _communicationObject, which CloseChannel closes or
 * aborts. An optional callback can check each new channel before it is returned, and
 * GetServiceEndpointMetadata separately fetches the first endpoint a service publishes over
 * metadata exchange.
 */
namespace PelteRex.CommonResources
{
    using System;
    using System.Configuration;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Description;
    using System.ServiceModel.Discovery;

    /// <summary>
    /// T must be a reference type, the service contract interface whose full name is matched
    /// against configured client endpoints and used as the discovery criterion.
    /// </summary>
    public class WcfRemoteServicesManager<T>
        where T: class
    {
        /// <summary>
        /// Last path segment of the metadata exchange URI built in GetServiceEndpointMetadata, used
        /// for every binding type.
        /// </summary>
        private const string TcpMexExtension = "mex";
        /// <summary>
        /// Holds the factory that produced the latest channel; CloseChannel closes it and resets it
        /// to null.
        /// </summary>
        private CommunicationObject _communicationObject;

        public WcfRemoteServicesManager()
        {
        }

        public WcfRemoteServicesManager(Action<T> validateCallback)
        {
            // Stored for CreateRemoteService, which invokes it on each newly created channel when
            // validation is requested.
            ValidateCallback = validateCallback;
        }


        /// <summary>
        /// The getter is private, so outside code can set or replace the callback but not read it
        /// back.
        /// </summary>
        public Action<T> ValidateCallback { private get; set; }

        /// <summary>
        /// Create channel towards the remote WCF server
        /// </summary>
        /// <param name="bindingType">The binding type, used in case no matching configuration is found</param>
        /// <param name="address">Remote server ip, used in case no matching configuration is found</param>
        /// <param name="port">Service port, used in case no matching configuration is found</param>
        /// <param name="validateChannel">Validate channel flag</param>
        /// <param name="throwCreationException">When true, the exception raised while creating the channel is rethrown</param>
        /// <param name="serviceName">The service's publish name, needed for the TCP binding, used in case no matching configuration is found</param>
        public T CreateRemoteService(WcfLocalServicesManager.BindingType bindingType = WcfLocalServicesManager.BindingType.Tcp, string address = null, int port = 0, bool validateChannel = true, bool throwCreationException = false, string serviceName = null)
        {
            // Stays null when a step throws and throwCreationException is false, which makes the
            // method return default.
            T channel = default(T);
            try {
                // First try to initialize the channel according to the config file of the current assembly
                var config = ConfigurationManager.OpenExeConfiguration(Assembly.GetCallingAssembly().Location);
                // GetCallingAssembly yields the assembly that called this method, so a library's
                // own .config can supply the endpoint; null comes back when no endpoint there
                // names T.
                var factory = CreateChanelFromConfig(config);

                if (factory == null) {
                    // Init the channel according to the Main configuration file
                    config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    factory = CreateChanelFromConfig(config);
                }

                if (factory == null) {
                    // Last resort built from the arguments; SetEndPoint tries UDP discovery first
                    // and throws when discovery finds nothing and a needed argument is missing.
                    factory = new ChannelFactory<T>(SetBinding(bindingType), SetEndPoint(bindingType, address, port, serviceName));
                }

                // Stored before CreateChannel so that a failure inside CreateChannel still lets
                // CloseChannel shut this factory down.
                _communicationObject = factory;
                channel = factory.CreateChannel();
            }
            catch (Exception) {
                // Any failure closes or aborts the factory; the exception is rethrown only when
                // throwCreationException is true, otherwise null is returned.
                CloseChannel();
                if (throwCreationException) {
                    throw;
                }
            }

            // Reached with null only after a swallowed creation exception, so the validation
            // callback is skipped then.
            if (channel == null) {
                return default(T);
            }

            // Runs only when the flag is set and a callback exists; exceptions from the callback
            // are not caught here and propagate to the caller.
            if (validateChannel && ValidateCallback != null) {
                ValidateCallback(channel);
            }

            return channel;
        }

        /// <summary>
        /// Scans the client endpoints of the system.serviceModel section and builds a factory from
        /// the first whose contract equals T's full name, such as
        /// "PelteRex.CommonResources.SharedContracts.IRemoteSensorDataListener" when T is that
        /// interface; null when the section or a match is absent.
        /// </summary>
        private ChannelFactory<T> CreateChanelFromConfig(Configuration configuration)
        {
            var serviceModel = ServiceModelSectionGroup.GetSectionGroup(configuration);
            if ((serviceModel == null) || (serviceModel.Client == null) || (serviceModel.Client.Endpoints == null)) {
                return null;
            }

            foreach (ChannelEndpointElement endPoint in serviceModel.Client.Endpoints) {
                // Exact, case-sensitive string comparison, so a contract written with different
                // casing or without its namespace is not matched.
                if (endPoint.Contract == typeof(T).FullName) {
                    // The endpoint name selects this entry inside the given configuration; the
                    // null remote address keeps the address written in the config.
                    return new ConfigurationChannelFactory<T>(endPoint.Name, configuration, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Close the remote channel
        /// </summary>
        public void CloseChannel()
        {
            // Nothing to do when no factory was stored or it was already closed.
            if (_communicationObject == null) {
                return;
            }

            // Close is the graceful shutdown; if it throws, for example on a faulted factory,
            // Abort tears it down at once and any error from that is ignored.
            try {
                _communicationObject.Close();
            } catch (Exception) {
                try {
                    _communicationObject.Abort();
                }
                catch (Exception) {
                    // Ignore
                }
            }

            // Reset so that a repeated call returns immediately.
            _communicationObject = null;
        }

        /// <summary>
        /// Builds a TCP binding with raised size limits in bytes; with the default buffered
        /// transfer mode WCF requires MaxBufferSize to equal MaxReceivedMessageSize.
        /// </summary>
        internal static NetTcpBinding LessLimitedNewNetTcpBinding(int maxReceivedMessageSize, int maxBufferSize, int maxBufferPoolSize)
        {
            var netTcpBinding = new NetTcpBinding {
                MaxReceivedMessageSize = maxReceivedMessageSize,
                MaxBufferSize = maxBufferSize,
                MaxBufferPoolSize = maxBufferPoolSize
            };
            return netTcpBinding;
        }

        /// <summary>
        /// Maps the binding type to a binding without security: TCP with SecurityMode.None, or
        /// basic HTTP that also bypasses the system default proxy; any other value throws.
        /// </summary>
        private static Binding SetBinding(WcfLocalServicesManager.BindingType bindingType)
        {
            switch (bindingType) {
                case WcfLocalServicesManager.BindingType.Tcp:
                    return new NetTcpBinding(SecurityMode.None);
                case WcfLocalServicesManager.BindingType.Http:
                    return new BasicHttpBinding(BasicHttpSecurityMode.None) { UseDefaultWebProxy = false };
                default:
                    throw new ArgumentOutOfRangeException("bindingType");
            }
        }

        public static ServiceEndpoint GetServiceEndpointMetadata(WcfLocalServicesManager.BindingType bindingType, string mexAddress, int mexPort, out Exception retrieveException)
        {
            retrieveException = null;
            try {
                var uri = new Uri(WcfLocalServicesManager.GetProtocolExtension(bindingType) + "://" + mexAddress + ":" + mexPort + "/" + TcpMexExtension);

                MetadataExchangeClient mexClient = new MetadataExchangeClient(uri, MetadataExchangeClientMode.MetadataExchange);

                MetadataSet metadataSet = mexClient.GetMetadata();
                // WsdlImporter turns the downloaded metadata into ServiceEndpoint objects carrying
                // binding, contract and address.
                MetadataImporter importer = new WsdlImporter(metadataSet);

                ServiceEndpointCollection endpoints = importer.ImportAllEndpoints();

                return (endpoints.Count == 0) ? null : endpoints[0];
            }
            catch (Exception ex) {
                retrieveException = ex;
                return null;
            }
        }

        /// <summary>
        /// UDP discovery is tried first and wins over the given address and port, which are checked
        /// only when discovery finds nothing.
        /// </summary>
        private static EndpointAddress SetEndPoint(WcfLocalServicesManager.BindingType bindingType, string address, int port, string serviceName = null)
        {
            // Discover the sensor service
            var discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());

            // Looks for services implementing contract T; Find blocks for the whole two-second
            // window before returning.
            var findCriteria = new FindCriteria(typeof(T)) { Duration = new TimeSpan(0, 0, 0, 2) };
            FindResponse findResponse = discoveryClient.Find(findCriteria);
            // The first endpoint found is used even when several services answer.
            if (findResponse.Endpoints.Count > 0) {
                return findResponse.Endpoints[0].Address;
            }

            // The checks run in order: a null address is reported first, then a zero port, then a
            // missing TCP service name.
            if (address == null) {
                throw new ArgumentException("Address not initialized", "address");
            }

            if (port == 0) {
                throw new ArgumentException("Port not initialized", "port");
            }

            string epUri;

            switch (bindingType) {
                case WcfLocalServicesManager.BindingType.Tcp:
                    // The service name is the publish name given to WcfLocalServicesManager.CreateAndRunService.
                    if (string.IsNullOrEmpty(serviceName)) {
                        throw new ArgumentException("Service name cannot be empty for TCP binding.", "serviceName");
                    }

                    epUri = string.Format("{0}://{1}:{2}/{3}", WcfLocalServicesManager.GetProtocolExtension(bindingType), address, port, serviceName);
                    break;

                case WcfLocalServicesManager.BindingType.Http:
                    // HTTP endpoints carry no service name, so serviceName is ignored for this
                    // binding.
                    epUri = string.Format("{0}://{1}:{2}", WcfLocalServicesManager.GetProtocolExtension(bindingType), address, port);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("bindingType");
            }

            return new EndpointAddress(new Uri(epUri));
        }

        /// <summary>
        /// Finds the binding collection whose first configured binding has the given name, creates
        /// that collection's binding type and applies the configured settings; only index 0 of each
        /// collection is compared, and null comes back without a match.
        /// </summary>
        private static Binding ResolveBinding(BindingsSection section, string name)
        {
            foreach (BindingCollectionElement bindingElementCollection in section.BindingCollections) {
                if ((bindingElementCollection.ConfiguredBindings.Count > 0) && (bindingElementCollection.ConfiguredBindings[0].Name == name)) {
                    IBindingConfigurationElement configuredBinding = bindingElementCollection.ConfiguredBindings[0];

                    // Create a binding given its type
                    var binding = (Binding)Activator.CreateInstance(bindingElementCollection.BindingType);

                    // Apply the configuration to the binding
                    binding.Name = configuredBinding.Name;
                    // Copies the configured settings onto the freshly constructed binding, whose
                    // values until then are the defaults.
                    configuredBinding.ApplyConfiguration(binding);

                    return binding;
                }
            }

            return null;
        }
    }
}
