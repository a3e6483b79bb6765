using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Amt;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using PETSServicesClients;
using RemoteUtils;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.FileSystemService;
using Utils.GlobalParameter;
using Utils.MeInfo;
using Utils.RegistryHandler;
using Utils.Wmi;
using Xunit;

namespace Tests.Agent
{
    /// <summary>
    /// Starts the agent as the README does, on 127.0.0.1 and the agent port of a SUTs file, with the
    /// power stand-in writing to a file of its own; the agent ends when its input closes. The SUTs of
    /// that file are named Agent... so that loading them into the repository, which other areas of
    /// the same test process have filled from the test SUTs file, finds no duplicate name (the
    /// program refuses those in a message box that no one would answer).
    /// </summary>
    public sealed class AgentFixture : IDisposable
    {
        public readonly int Port = FreePort(); // another test process may hold a fixed one
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));
        public readonly SystemEntity Sut;
        private readonly Process _agent;

        public string PowerRequestsFile => Path.Combine(Folder, "power.requests");
        public string SutsFile => Path.Combine(Folder, "Suts.xml");

        public AgentFixture()
        {
            Directory.CreateDirectory(Folder);
            string suts = SutsFile;
            string sutFile = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml")).Replace("<UniqueName>", "<UniqueName>Agent");
            File.WriteAllText(suts, sutFile.Insert(sutFile.IndexOf("<Encrypted>"),
                "<ApplicationToolsBlock><Agent><CommunicationPort>" + Port + "</CommunicationPort></Agent></ApplicationToolsBlock>" +
                "<DeviceBlock><Aps><ProviderType>APS3</ProviderType></Aps></DeviceBlock>"));

            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PETSLocalAgent.exe") + "\" \"" + suts + "\"")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["POWRPROF_FILE"] = Path.Combine(Folder, "power");
            _agent = Process.Start(info);
            Assert.Contains("listening", _agent.StandardOutput.ReadLine());
            _agent.StandardOutput.ReadToEndAsync(); // what Mono's WCF prints of failed calls must not fill the pipe

            GlobalParameterManager.Instance.SetGlobalParameter(RemoteTestSetPluginManager.TCPBindingTimeout, "1"); // minutes a call may wait for the agent
            ConfigRepository repository = ConfigRepository.Instance;
            repository.LoadConfiguration(suts);
            Sut = repository.GetEntityByName("AgentConfigTestSut");
        }

        /// <summary>
        /// Runs the work with the agent's SUT on Tiger Lake, whose firmware generation (15.0, that of
        /// the MEInfo stand-in) SupportedPlatforms.xml gives.
        /// </summary>
        public void OnTigerLake(Action work)
        {
            Sut.SystemBlock.PlatformData.Platform = APSCommon.General.PlatformVersion.TigerLake;
            work();
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            GlobalParameterManager.Instance.RemoveGlobalParameter(RemoteTestSetPluginManager.TCPBindingTimeout);
            _agent.StandardInput.Close();
            if (!_agent.WaitForExit(20000))
                _agent.Kill(); // a left agent would hold its port and the test host's error output
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>The agent's MeInfo contract in part, with no ContractServiceName.</summary>
    [ServiceContract(Name = "IMeInfo", Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    public interface IAgentVersion
    {
        string AgentVersion { [OperationContract] get; }
    }

    public class AgentTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture _agent;
        private readonly PETSServicesClient _client;

        public AgentTests(AgentFixture agent)
        {
            _agent = agent;
            _client = new PETSServicesClient(agent.Sut);
        }

        [Fact]
        public void OneAgentGivesItsVersionOverWcfAndGrpc()
        {
            string version = null;
            _client.Using<IMeInfo>(proxy => version = proxy.AgentVersion);
            Assert.Equal(AssemblyVersions.GetVersion(), version);
            Assert.Equal(version, new MeInfoServiceClient(_agent.Sut).AgentVersion);
        }

        [Fact]
        public void ServiceNameGivenToTheClientReachesAContractWithoutOne()
        {
            string version = null;
            new PETSServicesClient(_agent.Sut, "MeInfo").Using<IAgentVersion>(proxy => version = proxy.AgentVersion);
            Assert.Equal(AssemblyVersions.GetVersion(), version);
        }

        [Fact]
        public void MeInformationComesFromTheMeInfoToolOfTheFirmwareGeneration()
        {
            // The agent runs the MEInfo tool of Extensions/Bin/MEInfo/15.x, Tiger Lake's generation in
            // SupportedPlatforms.xml (the stand-in, answering from the HECI stand-in's me.ini), and that of
            // its default generation when the console names none.
            string firmwareVersion = null, defaultGeneration = null;
            ProvisioningState state = ProvisioningState.Unknown;
            _client.Using<IMeInfo>(proxy =>
            {
                proxy.UpdateOsBits("64-bit");
                proxy.UpdateFirmwareVersion(null);
                defaultGeneration = proxy.FirmwareVersion;
                proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(APSCommon.General.PlatformVersion.TigerLake));
                firmwareVersion = proxy.FirmwareVersion;
                Assert.Equal(MEIResults.SUCCESS, proxy.GetProvisioningState(out state));
            });
            Assert.Equal("15.0.25.2008", firmwareVersion);
            Assert.Equal(firmwareVersion, defaultGeneration);
            Assert.Equal(ProvisioningState.Completed, state);
        }

        [Fact]
        public void AgentStartedOnASutsFileServesItsSutWhileItsOwnFileHoldsAnother()
        {
            // An agent whose folder's SUTs file (the settings') holds the fixture's SUT, started as the
            // README does on another file with that SUT on a port of its own.
            string bin = AppDomain.CurrentDomain.BaseDirectory, folder = Path.Combine(_agent.Folder, "other");
            Directory.CreateDirectory(folder);
            foreach (string file in new[] { "PETSLocalAgent.exe", "PETSLocalAgent.exe.config" })
                File.Copy(Path.Combine(bin, file), Path.Combine(folder, file));
            File.Copy(_agent.SutsFile, Path.Combine(folder, "Suts.xml"));
            int port = AgentFixture.FreePort();
            string named = Path.Combine(_agent.Folder, "Named.xml");
            File.WriteAllText(named, File.ReadAllText(_agent.SutsFile).Replace("<CommunicationPort>" + _agent.Port + "<", "<CommunicationPort>" + port + "<"));
            var info = new ProcessStartInfo("mono", "PETSLocalAgent.exe \"" + named + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_PATH"] = bin;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process agent = Process.Start(info))
            {
                var line = agent.StandardOutput.ReadLineAsync();
                bool started = line.Wait(60000);
                agent.StandardInput.Close();
                if (!agent.WaitForExit(20000))
                    agent.Kill(); // one held by a warning box
                Assert.True(started, "the agent did not start");
                Assert.Contains("listening on net.tcp://127.0.0.1:" + port + "/", line.Result);
            }
            Assert.True(File.Exists(named));
        }

        [Fact]
        public void MeIdleTimeoutIsSetAndReadThroughTheAgentWhileLmsRuns()
        {
            // The agent checks the LMS service (the services stand-in) and then asks the AMT stand-in.
            uint timeout = 0;
            _client.Using<IMeInfo>(proxy =>
            {
                proxy.SetMeTimeout(7, "admin", "P@ssw0rd", "127.0.0.1");
                timeout = proxy.GetMeTimeout("admin", "P@ssw0rd", "127.0.0.1");
            });
            Assert.Equal(7u, timeout);
        }

        [Fact]
        public void NoBatteryIsReportedAsNotAvailable()
        {
            // The WMI stand-in's machine has no battery; 057 GetBatteryChargeRemaining takes -1 for that.
            Assert.Equal(-1, RemoteSutInformation.CheckBatteryRemainingCharge(_agent.Sut));
        }

        [Fact]
        public void LinkPolicyIsSetOverGrpcForADirectConnection()
        {
            // The SUT's ME connection: no certificate, SOCKS proxy, redirection proxy or TCP forwarder.
            new MeInfoServiceClient(_agent.Sut).SetLinkPolicyAvailableInS0(((MeEntity)_agent.Sut).MeBlock.GetConnectionEx());
        }

        [Fact]
        public void RegistryValueSetRemotelyIsReadBack()
        {
            string key = @"HKEY_CURRENT_USER\Software\PetsAgentTest\" + Guid.NewGuid().ToString("N");
            string error = null, value = null;
            bool asExpected = false;
            _client.Using<IRegistry>(proxy =>
            {
                asExpected = proxy.SetValueAtRegistryWithValueKind(key, "Level", 7, "DWord", out error);
                value = proxy.GetValueFromRegistry(key, "Level", out error);
            });
            Assert.True(asExpected);
            Assert.Equal("7", value);
            Assert.Null(error);
        }

        [Fact]
        public void RegistryEntryUnderItsHiveIsFound()
        {
            string key = @"HKEY_CURRENT_USER\Software\PetsAgentTest\" + Guid.NewGuid().ToString("N");
            bool exists = false;
            _client.Using<IRegistry>(proxy =>
            {
                proxy.SetValueAtRegistryWithValueKind(key, "Level", 7, "DWord", out string error);
                exists = proxy.CheckIfEntryExistAtRegistry(key);
            });
            Assert.True(exists);
        }

        [Fact]
        public void CommandLineRunsOnTheAgentWithItsOutputAndExitCode()
        {
            string output = null, errorOutput = null;
            int exitCode = -1;
            bool ended = false;
            _client.Using<ICMD>(proxy =>
            {
                ended = proxy.RunCommandLine("", "sh", "-c \"echo remote; exit 3\"", null, out output, out errorOutput);
                exitCode = proxy.ExitCode;
            });
            Assert.True(ended);
            Assert.Equal("remote", output.Trim());
            Assert.Equal(3, exitCode);
        }

        [Fact]
        public void SleepAndResetRequestsReachThePowerStandIn()
        {
            var power = new RemotePowerManagment(_agent.Sut);
            power.S3();
            power.Reset();
            Assert.Equal(new[] { "S3", "Reset" }, File.ReadAllLines(_agent.PowerRequestsFile));
        }

        [Fact]
        public void PackageStepsRunOnTheAgentAndOthersAskIt()
        {
            // The command line as the README starts it, on a package whose steps marked UseLocalAgent run on the agent
            // and return their log and parameters (a command's output, read by the next steps), whose 054
            // UnProvisioning asks the agent for the provisioning state, and whose 056 steps copy a file to the SUT
            // and back and delete the folder there.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "CommandLineInterface.exe"), Path.Combine(_agent.Folder, "CommandLineInterface.exe"), true);
            File.WriteAllText(Path.Combine(_agent.Folder, "CommandLineInterface.exe.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                $"<add key=\"PluginsDir\" value=\"{bin}\" /><add key=\"APSSoftwareInstallationPath\" value=\"{bin}\" />" +
                $"<add key=\"PrerequisitePluginsDir\" value=\"{Path.Combine(bin, "Prerequisites")}\" />" +
                $"<add key=\"AutomationParametersXML\" value=\"{Path.Combine(bin, "AutomationParameters.xml")}\" />" +
                $"<add key=\"SutsFile\" value=\"{_agent.SutsFile}\" /></appSettings></configuration>");
            File.WriteAllText(Path.Combine(_agent.Folder, "aps.state"), "PowerSource=AC\n");
            string package = Path.Combine(bin, "TestData", "PETSLocalAgent", "AgentSteps.pkg");
            var info = new ProcessStartInfo("mono", $"CommandLineInterface.exe -package \"{package}\" -sutselect AgentConfigTestSut -run")
            {
                WorkingDirectory = _agent.Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_PATH"] = bin;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["APS_STATE"] = Path.Combine(_agent.Folder, "aps.state");
            using (Process cli = Process.Start(info))
            {
                var output = cli.StandardOutput.ReadToEndAsync();
                if (!cli.WaitForExit(180000))
                    cli.Kill();
                Assert.True(cli.HasExited && cli.ExitCode == 0, output.Result);
            }
            string report = File.ReadAllText(Directory.GetFiles(Path.Combine(_agent.Folder, "Results"), "Agent*steps.xml", SearchOption.AllDirectories)[0]);
            Assert.Contains("Current Provisioning State is Completed", report);
            Assert.Contains("Current provisioning state is Completed state", report);
            Assert.Contains("read: " + Path.Combine(_agent.Folder, "power"), report);
            Assert.Equal(File.ReadAllText(_agent.SutsFile), File.ReadAllText(Path.Combine(_agent.Folder, "back", "copy.xml")));
            Assert.False(Directory.Exists(Path.Combine(_agent.Folder, "onSut")));
        }

        [Fact]
        public void StepRaisingOnTheAgentEndsInError()
        {
            // A step run on the agent whose delay is no number: setting it raises there, as it does when
            // the step runs on the console, and the step ends in error as it does there.
            string package = Path.Combine(_agent.Folder, "AgentError.pkg");
            File.WriteAllText(package, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Package><Testcases><Testcase name=\"Agent error\" description=\"A wait of no number on the agent\"><Testblocks>" +
                "<Testblock name=\"Test\" plugin=\"PIGeneral\" useLocalAgent=\"true\"><Parameters><Parameter name=\"Delay\" value=\"soon\" /></Parameters></Testblock>" +
                "</Testblocks></Testcase></Testcases></Package>");
            TestCaseManager manager = TestCaseManager.Instance; // it starts from the program's SUTs file: the agent's SUT is put back
            if (ConfigRepository.Instance.GetEntityByName(_agent.Sut.UniqueName) == null)
                ConfigRepository.Instance.AllEntities.Add(_agent.Sut);
            foreach (var entity in ConfigRepository.Instance.AllEntities)
                entity.Selected = entity == _agent.Sut;
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIGeneral"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            manager.Load(package);
            Status ended = Status.Unknown;
            bool passed = true;
            manager.EventUtils.StepEnd += (sender, e) => { ended = e.Step.CurrentStatus; passed = e.Step.IsPass; };

            manager.Exec();

            Assert.False(passed);
            Assert.Equal(Status.ERROR, ended);
        }

        [Fact]
        public void AgentWmiAnswerAndErrorReachTheConsole()
        {
            // The agent asks the WMI stand-in: the OS bits come back, and a query of a class the SUT
            // does not have fails there and the console sees why.
            _client.Using<IWmi>(proxy => Assert.Equal("64-bit", new WMIInfoParser(proxy).OsBits));
            Assert.ThrowsAny<FaultException>(() => _client.Using<IWmi>(proxy => proxy.GetWMIFreeQuery("root\\CIMV2", "SELECT Name FROM Win32_NoSuchClass", "Name")));
        }

        [Fact]
        public void NoAgentOnThePortIsReportedAsNotAvailable()
        {
            _agent.Sut.ApplicationToolsBlock.Agent.CommunicationPort = _agent.Port + 10;
            try
            {
                Assert.Throws<PETSAgentNotAvailableException>(() => new PETSServicesClient(_agent.Sut).Using<IMeInfo>(proxy => proxy.AgentVersion.ToString(), 200, 2));
            }
            finally
            {
                _agent.Sut.ApplicationToolsBlock.Agent.CommunicationPort = _agent.Port;
            }
        }
    }
}
