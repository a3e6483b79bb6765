/*
 * Runs caller-supplied work against a WCF service on a remote agent described by a configuration
 * entity. The constructor reads host, port and the default user's credentials from the entity's
 * SystemBlock and ApplicationToolsBlock. Using<T> resolves the service name, probes the agent's
 * TCP port with retries and builds a channel through PETSProxyChannelFactory. It then opens the
 * channel, runs the delegate and closes it, aborting on any failure. The latest channel is kept so
 * TryAbortActiveChannel can close it from outside.
 */
#region

using System;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using ConfigCore;
using log4net;
using Utils;
using Utils.Exceptions;
using Utils.OSUtilities;

#endregion

namespace RemoteUtils
{
    public class PETSServicesClient
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PETSServicesClient));

        private ConfigCore.DataStructure.Entiteis.GenericEntity _entity;
        private string _serviceName;
        private string _address;
        private string _userName;
        private string _password;
        private int _communicationPort;

        private const int _defaultConnectonTimeoutWithAgentInMS = 2000; //two seconds
        private const int _totalConnectionAttemptsWithAgents = 10;

        private int _defaultTimeoutForClosingClientinMilliseconds = 500;
        /// <summary>
        /// Set by each Using call and left set afterwards, so TryAbortActiveChannel closes
        /// whichever channel was created last.
        /// </summary>
        private ICommunicationObject _activeChannel;

        /// <summary>
        /// An explicit address overrides the entity's default network address, and servicename is
        /// the fallback for contracts without the name attribute; throws if the entity is null or
        /// lacks either block.
        /// </summary>
        public PETSServicesClient(ConfigCore.DataStructure.Entiteis.GenericEntity entity, string servicename = null, string address = null)
        {
            _serviceName = servicename;
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            _entity = entity;
            _address = address;
            PopulateConnectionInformationFromSUT();
        }

        private string GetServiceNameByContractType<T>()
        {
            // Only attributes declared on T itself count (inherit is false), and Single throws if
            // more than one is found.
            var attributes = typeof (T).GetCustomAttributes(typeof (ContractServiceNameAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                return (attributes.Single() as ContractServiceNameAttribute).ServiceName;
            }
            // Empty means no attribute, and Using then falls back to the constructor's service
            // name.
            return string.Empty;
        }

        private void PopulateConnectionInformationFromSUT()
        {
            var systemBlock = _entity.Blocks.GetBlock(typeof(ConfigCore.DataStructure.Blocks.SystemBlock)) as ConfigCore.DataStructure.Blocks.SystemBlock;
            var agentBlock = _entity.Blocks.GetBlock(typeof(ConfigCore.DataStructure.Blocks.ApplicationToolsBlock)) as ConfigCore.DataStructure.Blocks.ApplicationToolsBlock;

            if (systemBlock == null || agentBlock == null)
            {
                throw new Exception(String.Format("The provided entity doesn't include SystemBlock or ApplicationToolBlock"));
            }

            // The explicit address wins; otherwise the default host network's address is used,
            // which is null when there is no default network.
            _address = _address ?? systemBlock.OsData.HostNetworks.Default?.Address;
            // A configured port of 0 means unset and is replaced by
            // RemoteTestSetPluginManager.DefaultPort.
            _communicationPort = agentBlock.Agent.CommunicationPort == 0 ? RemoteTestSetPluginManager.DefaultPort : agentBlock.Agent.CommunicationPort;
            _userName = systemBlock.OsData.Users.DefaultUser.UserName;
            _password = systemBlock.OsData.Users.DefaultUser.Password;
        }

        private bool IsValidWCfInterface<T>()
        {
            // Only checks that T is an interface, which ChannelFactory<T> needs as a contract.
            return typeof(T).IsInterface;
        }

        private void TryCloseClient(ICommunicationObject client)
        {
            try
            {
                // A graceful close gets 500 ms; if Close throws, the channel is aborted so it
                // doesn't stay half-open.
                client?.Close(TimeSpan.FromMilliseconds(_defaultTimeoutForClosingClientinMilliseconds));
            }
            catch
            {
                client.Abort();
            }
        }

        private static void TryAbortClient(ICommunicationObject client)
        {
            client?.Abort();
        }

        /// <summary>
        /// IPv4 only: starts an asynchronous connect, waits up to the timeout, then decides
        /// reachability by socket.Connected.
        /// </summary>
        private static bool VerifyPETSAgentServicesAvailability(string SUTIPIPAddress, int portNumber, int connectionAttemptTimeoutInMs)
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // Try to connect to the socket
                var result = socket.BeginConnect(SUTIPIPAddress, portNumber, null, null);
                var success = result.AsyncWaitHandle.WaitOne(connectionAttemptTimeoutInMs, true);

                if (socket.Connected)
                {
                    // EndConnect completes the asynchronous operation, and the using block then
                    // disposes the socket, so the probe connection is dropped at once.
                    socket.EndConnect(result);
                    return true;
                }
                else
                {
                    //timeout
                    socket.Close();
                    return false;
                }
            }
        }

        public void TryAbortActiveChannel()
        {
            if (_activeChannel != null)
            {
                TryCloseClient(_activeChannel);
            }
        }

        /// <summary>
        /// Each attempt waits up to connectionAttemptTimeoutInMs, so with the defaults (2000 ms, 10
        /// attempts) an agent that never answers blocks for about 20 seconds before false. A
        /// totalAttempts of 0 or less returns false without probing.
        /// </summary>
        public bool IsAgentServiceAvailable(int connectionAttemptTimeoutInMs = _defaultConnectonTimeoutWithAgentInMS,
            int totalAttempts = _totalConnectionAttemptsWithAgents)
        {
            var isAgentAvailable = false;
            while (!isAgentAvailable && totalAttempts > 0)
            {
                isAgentAvailable = VerifyPETSAgentServicesAvailability(_address, _communicationPort, connectionAttemptTimeoutInMs);
                if (isAgentAvailable)
                {
                    break;
                }
                totalAttempts--;
            }
            return isAgentAvailable;
        }

        public void Using<T>(Action<T> work, int connectionAttemptTimeoutInMs = _defaultConnectonTimeoutWithAgentInMS, int numberOfRetreis = _totalConnectionAttemptsWithAgents) where T : class
        {
            if (work == null)
            {
                throw new ArgumentNullException("work");
            }

            if (!IsValidWCfInterface<T>())
            {
                throw new Exception("The type passed to the T is not a valid PETS WCF interface / contract");
            }

            // In case the caller want to change the ServiceName for a given contract using this method.
            // A contract without the name attribute takes the serviceName given to the constructor.
            var serviceName = GetServiceNameByContractType<T>();
            // The contract's attribute takes precedence over the constructor value.
            if (string.IsNullOrWhiteSpace(serviceName))
            {
                serviceName = _serviceName;
            }
            if (string.IsNullOrWhiteSpace(serviceName))
            {
                throw new Exception(string.Format("Couldn't detect the serviceName for the give {0} type. Either pass a value for the  serviceName or decorate the interface with ServiceNameAttribute", typeof(T).ToString()));
            }

            // Probing first turns an unreachable agent into PETSAgentNotAvailableException rather
            // than a WCF open timeout.
            if (!IsAgentServiceAvailable(connectionAttemptTimeoutInMs, numberOfRetreis))
            {
                // Couldn't connect to SUT even if it's available!
                throw new PETSAgentNotAvailableException(connectionAttemptTimeoutInMs, numberOfRetreis);
            }

            // The factory is disposed when this block ends, after the channel has been closed or
            // aborted.
            using (var channel = PETSProxyChannelFactory.GetChannel<T>(_address, _communicationPort, _userName, _password, serviceName))
            {
                // Stored before opening so TryAbortActiveChannel can reach the channel while work
                // runs.
                _activeChannel = channel.CreateChannel() as ICommunicationObject;

                T client = _activeChannel as T;
                try
                {
                    // Opened before the work: Mono connects at CreateChannel, and the agent serves no
                    // other connection until this one opens, so work that opens another would wait.
                    _activeChannel.Open();
                    work(client);
                    // Closed only when work returns normally; every failure path aborts instead,
                    // since closing a faulted channel throws.
                    TryCloseClient(_activeChannel);
                }
                catch (CommunicationException ex)
                {
                    // Communication and timeout errors are logged before the abort, while any
                    // other exception is aborted and rethrown unlogged.
                    ex.ReportToDebugLog(_debugLog);
                    TryAbortClient(_activeChannel);
                    throw;
                }
                catch (TimeoutException ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                    TryAbortClient(_activeChannel);
                    throw;
                }
                catch
                {
                    TryAbortClient(_activeChannel);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same as the full overload with the 2000 ms timeout and 10 attempts.
        /// </summary>
        public void Using<T>(Action<T> work) where T : class
        {
            Using<T>(work, _defaultConnectonTimeoutWithAgentInMS, _totalConnectionAttemptsWithAgents);
        }
    }
}
