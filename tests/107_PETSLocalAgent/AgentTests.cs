using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using PETSServicesClients;
using RemoteUtils;
using Utils;
using Utils.FileSystemService;
using Utils.MeInfo;
using Utils.RegistryHandler;
using Utils.Wmi;
using Xunit;

namespace Tests.Agent
{
    /// <summary>
    /// Starts the agent as the README does, on 127.0.0.1 and the agent port of a SUTs file, with the
    /// power stand-in writing to a file of its own; the agent ends when its input closes.
    /// </summary>
    public sealed class AgentFixture : IDisposable
    {
        public const int Port = 12300;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));
        public readonly SystemEntity Sut;
        private readonly Process _agent;

        public string PowerRequestsFile => Path.Combine(Folder, "power.requests");

        public AgentFixture()
        {
            Directory.CreateDirectory(Folder);
            string suts = Path.Combine(Folder, "Suts.xml");
            string sutFile = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
            File.WriteAllText(suts, sutFile.Insert(sutFile.IndexOf("<Encrypted>"),
                "<ApplicationToolsBlock><Agent><CommunicationPort>" + Port + "</CommunicationPort></Agent></ApplicationToolsBlock>"));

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

            ConfigRepository repository = ConfigRepository.Instance;
            repository.LoadConfiguration(suts);
            Sut = (SystemEntity)repository.GetEntityByName("ConfigTestSut");
        }

        public void Dispose()
        {
            _agent.StandardInput.Close();
            _agent.WaitForExit(20000);
            Directory.Delete(Folder, true);
        }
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
            Assert.Equal(string.Empty, error);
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
        public void FileIsCopiedToAndFromTheSutAndItsFolderDeleted()
        {
            string source = Path.Combine(_agent.Folder, "source.bin");
            string folderOnSut = Path.Combine(_agent.Folder, "onSut");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3, 250 });
            using (var stream = File.OpenRead(source))
            {
                var file = new RemoteFileInformation { FileName = Path.Combine(folderOnSut, "copy.bin"), Length = stream.Length, FileByteStream = stream };
                _client.Using<IFileSystemService>(proxy => proxy.CopyFileToSUT(file));
            }

            byte[] back = null;
            _client.Using<IFileSystemService>(proxy =>
            {
                using (var file = proxy.GetFileFromSUT(new DownloadRequest { FileName = Path.Combine(folderOnSut, "copy.bin") }))
                using (var memory = new MemoryStream())
                {
                    file.FileByteStream.CopyTo(memory);
                    back = memory.ToArray();
                }
            });
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, back);

            _client.Using<IFileSystemService>(proxy => proxy.DeleteDirectoryFromSUT(folderOnSut, true));
            Assert.False(Directory.Exists(folderOnSut));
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
        public void AgentErrorReachesTheConsoleAsAFault()
        {
            // Mono has no WMI, so the agent's query fails there and the console sees why.
            Assert.ThrowsAny<FaultException>(() => _client.Using<IWmi>(proxy => new WMIInfoParser(proxy).OsBits.ToString()));
        }

        [Fact]
        public void NoAgentOnThePortIsReportedAsNotAvailable()
        {
            _agent.Sut.ApplicationToolsBlock.Agent.CommunicationPort = AgentFixture.Port + 10;
            try
            {
                Assert.Throws<PETSAgentNotAvailableException>(() => new PETSServicesClient(_agent.Sut).Using<IMeInfo>(proxy => proxy.AgentVersion.ToString(), 200, 2));
            }
            finally
            {
                _agent.Sut.ApplicationToolsBlock.Agent.CommunicationPort = AgentFixture.Port;
            }
        }
    }
}
