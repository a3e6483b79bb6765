using System;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Grpc.Core;

namespace PETSServicesClients
{
    /// <summary>
    /// Opens a gRPC channel to the agent of a SUT: its default address, and the port after the agent
    /// port of the settings (the agent serves the WCF contracts on the agent port itself).
    /// </summary>
    public class PETSServicesClientUtils
    {
        private const int DefaultAgentPort = 12000;
        private readonly string _address;
        private readonly int _port;

        public PETSServicesClientUtils(SystemEntity entity, string address, int? agentPort)
        {
            var agent = entity.Blocks.GetBlock(typeof(ApplicationToolsBlock)) as ApplicationToolsBlock;
            _address = address ?? entity.SystemBlock.OsData.HostNetworks.Default?.Address;
            _port = (agentPort ?? (agent == null || agent.Agent.CommunicationPort == 0 ? DefaultAgentPort : agent.Agent.CommunicationPort)) + 1;
        }

        public void Using<T>(Action<T> work) where T : ClientBase<T>
        {
            var channel = new Channel(_address, _port, ChannelCredentials.Insecure);
            try
            {
                work((T)Activator.CreateInstance(typeof(T), channel));
            }
            finally
            {
                channel.ShutdownAsync().Wait();
            }
        }
    }
}
