using System;
using System.ServiceModel;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Blocks;
using Grpc.Core;
using PETSServicesCommon;
using PETSServicesServer;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.FileSystemService;
using Utils.MeInfo;
using Utils.OSUtilities;
using Utils.RegistryHandler;
using Utils.TxeInfo;
using Utils.Wmi;

namespace PETSLocalAgent
{
    /// <summary>
    /// The agent on the machine under test: serves the console's WCF contracts over net.tcp at the
    /// SUT address and agent port of the settings (SUTs file), and the same services over gRPC on the
    /// next port, until Enter or the end of its input. An argument names another SUTs file, whose SUT
    /// it then serves in place of those of the settings.
    /// </summary>
    public static class Program
    {
        private const int DefaultPort = 12000;

        public static void Main(string[] args)
        {
            var repository = ConfigRepository.Instance;
            if (args.Length > 0)
            {
                repository.AllEntities.Clear();
                repository.LoadConfiguration(args[0]);
            }
            var sut = repository.GetSelectedOrFirstEntity();
            var agent = sut.Blocks.GetBlock(typeof(ApplicationToolsBlock)) as ApplicationToolsBlock;
            var system = sut.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;
            string address = system?.OsData.HostNetworks.Default?.Address ?? "127.0.0.1";
            int port = agent == null || agent.Agent.CommunicationPort == 0 ? DefaultPort : agent.Agent.CommunicationPort;

            TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            var baseAddress = new Uri(string.Format("net.tcp://{0}:{1}/", address, port));
            var host = Host(new ServiceHost(typeof(AgentService), baseAddress), typeof(IMeInfo), typeof(ITxeInfo), typeof(IOSUtilities), typeof(IRegistry),
                typeof(IWmi), typeof(ICMD), typeof(IOsStateManager), typeof(IFileSystemService), typeof(ITestSetPluginsManager));

            var grpc = new Server
            {
                Services =
                {
                    MeInfoService.BindService(new MeInfo()),
                    OSUtilitiesService.BindService(new OSUtilities()),
                    PowerManagementService.BindService(new PowerManagerService()),
                    RegistryService.BindService(new PETSServicesServer.RegistryHandler()),
                    TestSetPluginManagerService.BindService(new TestSetPluginsManagerService()),
                    WMIService.BindService(new WMISearcherService())
                },
                Ports = { new ServerPort(address, port + 1, ServerCredentials.Insecure) }
            };
            grpc.Start();
            Console.WriteLine("PETSLocalAgent listening on {0} (gRPC port {1})", baseAddress, port + 1);

            Console.ReadLine();
            grpc.ShutdownAsync().Wait();
            host.Close();
        }

        private static ServiceHost Host(ServiceHost host, params Type[] contracts)
        {
            var binding = new NetTcpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, ReaderQuotas = { MaxStringContentLength = int.MaxValue } };
            binding.Security.Mode = SecurityMode.Transport;
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().IncludeExceptionDetailInFaults = true;
            foreach (var contract in contracts)
            {
                var name = (ContractServiceNameAttribute)Attribute.GetCustomAttribute(contract, typeof(ContractServiceNameAttribute));
                KnownTypesSerializerBehavior.Apply(host.AddServiceEndpoint(contract, binding, name.ServiceName));
            }
            host.Open();
            return host;
        }
    }
}
