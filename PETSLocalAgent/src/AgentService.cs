using System;
using Intel.PeTS.TDK;
using PETSServicesServer;
using TestSetPluginsInterface;
using Utils;
using Utils.FileSystemService;
using Utils.OSUtilities;
using Utils.RegistryHandler;
using Utils.ResultsLog;
using Utils.Wmi;
using UtilsInterfaces;

namespace PETSLocalAgent
{
    /// <summary>
    /// Every contract the console asks the agent for, in one service (WCF on Mono serves one service
    /// type a port): the ME information of 050 MeInfo, one session each, and the other services,
    /// each handed on to its implementation.
    /// </summary>
    public class AgentService : MeInfo, IOSUtilities, IRegistry, IWmi, ICMD, IOsStateManager, IFileSystemService, ITestSetPluginsManager
    {
        private readonly IOSUtilities _os = new OSUtilities();
        private readonly IRegistry _registry = new PETSServicesServer.RegistryHandler();
        private readonly IWmi _wmi = new WMIInfoSearcher();
        private readonly CMD _cmd = new CMD();
        private readonly IOsStateManager _power = new WindowsStateManager();
        private readonly IFileSystemService _files = new FileSystemService();
        private static ITestSetPluginsManager Plugins => TestSetPluginsManager.Me;

        public DateTime LastBootTime => _os.LastBootTime;
        public string ECFWVersion => _os.ECFWVersion;
        public string CheckSysScopeAvailablity() => _os.CheckSysScopeAvailablity();
        public string GetSysScopeInfo() => _os.GetSysScopeInfo();
        public OSInfo GetOSInfo() => _os.GetOSInfo();
        public void SetLocalAgentTime(string consoleTimeZone, DateTime consoleDateTime) => _os.SetLocalAgentTime(consoleTimeZone, consoleDateTime);
        public Version GetWLANDriverVersion() => _os.GetWLANDriverVersion();
        public string CreateAndOpenTXTFile() => _os.CreateAndOpenTXTFile();
        public string ReadAndCloseTXTFile(string path) => _os.ReadAndCloseTXTFile(path);

        public string GetValueFromRegistry(string entryPath, string key, out string errorMessage) => _registry.GetValueFromRegistry(entryPath, key, out errorMessage);
        public bool SetValueAtRegistry(string entryPath, string keyNameUnderEntry, object expectedValue, out string errorMessage) => _registry.SetValueAtRegistry(entryPath, keyNameUnderEntry, expectedValue, out errorMessage);
        public bool SetValueAtRegistryWithValueKind(string entryPath, string keyNameUnderEntry, object expectedValue, string valueKind, out string errorMessage) => _registry.SetValueAtRegistryWithValueKind(entryPath, keyNameUnderEntry, expectedValue, valueKind, out errorMessage);
        public bool CheckIfEntryExistAtRegistry(string entryPath) => _registry.CheckIfEntryExistAtRegistry(entryPath);

        public string GetFieldFromWMIQuery(string scope, string queryClassName, string searchCratiria, string expectedSearchCratiria, string fieldNameToReterive) => _wmi.GetFieldFromWMIQuery(scope, queryClassName, searchCratiria, expectedSearchCratiria, fieldNameToReterive);
        public string GetWMIFreeQuery(string scope, string fullQueryString, string fieldNameToReterive) => _wmi.GetWMIFreeQuery(scope, fullQueryString, fieldNameToReterive);
        public string GetFieldFromWMIObjectCollection(string scope, string queryClassName, string searchCratiria, string expectedSearchCratiria, string fieldNameToReterive) => _wmi.GetFieldFromWMIObjectCollection(scope, queryClassName, searchCratiria, expectedSearchCratiria, fieldNameToReterive);
        public string FindVersionByFilePath(string filePath) => _wmi.FindVersionByFilePath(filePath);

        public int ExitCode => _cmd.ExitCode;
        public bool RunCommandLine(string path, string command, string arguments, int? timeout, out string output, out string errorOutput) => _cmd.RunCommandLine(path, command, arguments, timeout, out output, out errorOutput);

        public void S3() => _power.S3();
        public void S4() => _power.S4();
        public void S5() => _power.S5();
        public void Reset() => _power.Reset();
        public void SwitchState(int stateX) => _power.SwitchState(stateX);
        public void setHostWakeOnLan(bool enable) => _power.setHostWakeOnLan(enable);
        public bool isSetWakeOnLanSucceed() => _power.isSetWakeOnLanSucceed();

        public void CopyFileToSUT(RemoteFileInformation request) => _files.CopyFileToSUT(request);
        public RemoteFileInformation GetFileFromSUT(DownloadRequest request) => _files.GetFileFromSUT(request);
        public void DeleteDirectoryFromSUT(string path, bool recursive) => _files.DeleteDirectoryFromSUT(path, recursive);

        public TestSetPluginInfo[] TestSetPlugins => Plugins.TestSetPlugins;
        public TestSetPluginInfo GetTestSetPlugin(string TestSetName) => Plugins.GetTestSetPlugin(TestSetName);
        public void AddTestSetPlugins(string dir) => Plugins.AddTestSetPlugins(dir);
        public void AddTestSetPlugin(string filename) => Plugins.AddTestSetPlugin(filename);
        public string[] GetTestBlocks(string TestSetName) => Plugins.GetTestBlocks(TestSetName);
        public string[] GetAllTestBlocks() => Plugins.GetAllTestBlocks();
        public TestSetPluginParameterInfo[] GetTestBlockParameters(string TestSetName, string testblockName) => Plugins.GetTestBlockParameters(TestSetName, testblockName);
        public TestSetPluginParameterInfo[] GetTestBlockParameters(string fullTestblockName) => Plugins.GetTestBlockParameters(fullTestblockName);
        public bool ExecTestBlock(string fulltestblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely) => Plugins.ExecTestBlock(fulltestblockName, ref parameters, ref logger, runRemotely);
        public bool ExecTestBlock(string TestSetName, string testblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely) => Plugins.ExecTestBlock(TestSetName, testblockName, ref parameters, ref logger, runRemotely);
        public bool ExecTestBlock(string TestSetName, string testblockName, ref Parameters parameters, out ILoggerRecord[] logRecords, out bool exceptionOccur, bool runRemotely) => Plugins.ExecTestBlock(TestSetName, testblockName, ref parameters, out logRecords, out exceptionOccur, runRemotely);
        public void PauseRequest() => Plugins.PauseRequest();
        public void ResumeRequest() => Plugins.ResumeRequest();
        public void AbortRequest() => Plugins.AbortRequest();
        public TestBlockInfo GetTestBlockInfo(string TestSetName, string testblockName) => Plugins.GetTestBlockInfo(TestSetName, testblockName);
        public TestBlockInfo GetTestBlockInfo(string fullname) => Plugins.GetTestBlockInfo(fullname);
        public void IsAlive() => Plugins.IsAlive();
    }
}
