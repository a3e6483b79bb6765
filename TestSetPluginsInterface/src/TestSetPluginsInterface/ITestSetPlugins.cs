using Intel.PeTS.TDK;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.ServiceModel;
using Utils;
using Utils.ResultsLog;
using UtilsInterfaces;

namespace TestSetPluginsInterface
{
    /// <summary>
    /// Test Block information structure
    /// </summary>
    [DataContract(Namespace = "http://namespaces.pets.intel.com")]
    public class TestBlockInfo
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TestBlockInfo()
        {
        }

        /// <summary>
        /// Constructor with all members initialization
        /// </summary>
        /// <param name="name">Test block name</param>
        /// <param name="description">Test block description</param>
        /// <param name="type">Test block type</param>
        public TestBlockInfo(string name, string description, Type type, bool manual, bool mandatory = true)
        {
            Name = name;
            Description = description;
            Type = type;
            Manual = manual;
            Mandatory = mandatory;
        }

        /// <summary>
        /// Test block name
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Test block description
        /// </summary>
        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// True is this is a manual test
        /// </summary>
        [DataMember]
        public virtual bool Manual { get; set; }

        /// <summary>
        /// Test block type
        /// </summary>
        public virtual Type Type { get; set; }

        /// <summary>
        /// Not a data member, so it is not serialized and reverts to false on a deserialized
        /// instance.
        /// </summary>
        public bool Mandatory { get; set; }

        /// <summary>
        /// String representation of an instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Type is not a data member, so after deserialization it is null (as it is for an
            // external step's info); its name then prints as empty.
            return string.Format("Name={0},Description={1},Type Name={2},Manual={3}, Mandetory={4}",
                                 Name, Description, Type?.FullName, Manual, Mandatory);
        }
    }

    /// <summary>
    /// Test set plugin information structure
    /// </summary>
    [DataContract(Namespace = "http://namespaces.pets.intel.com")]
    public class TestSetPluginInfo
    {
        /// <summary>
        /// A dictionary of the accompanying test blocks for this plugin.
        /// Usually this dictionary will contain a copy of the test blocks
        /// defined in the test set
        /// </summary>
        private readonly Dictionary<string, TestBlockInfo> _testBlocks;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TestSetPluginInfo()
        {
            _testBlocks = new Dictionary<string, TestBlockInfo>();
        }

        /// <summary>
        /// Constructor with the test set name
        /// </summary>
        /// <param name="name">Test set name</param>
        public TestSetPluginInfo(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Test set name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Test set description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Test set DLL/EXEC location name
        /// </summary>
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// Name of the test writr
        /// </summary>
        [DataMember]
        public string Author { get; set; }

        /// <summary>
        /// Test set plugin type
        /// </summary>
        [DataMember]
        public TestSetPluginType Type { get; set; }

        /// <summary>
        /// The dictionary of accompanying test blocks for this plugin.
        /// Usually this dictionary will contain a copy of the test blocks
        /// defined in the test set
        /// </summary>
        public Dictionary<string, TestBlockInfo> Testblocks
        {
            // Callers receive the live dictionary rather than a copy, and it is not a data member,
            // so it is lost when the instance is serialized.
            get { return _testBlocks; }
        }

        /// <summary>
        /// String representation of an instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Type is an enum, so Type.ToString() cannot fail; a null Name, Description or
            // Location prints as empty.
            return string.Format("Name={0},Description={1},Location={2},Type={3},TestBlocks Count={4}",
                                               Name, Description, Location, Type.ToString(), _testBlocks.Count);
        }

        /// <summary>
        /// Check if two test set plugin instances are equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            TestSetPluginInfo plugin = obj as TestSetPluginInfo;
            // Plugins are equal by Name alone, case-sensitively; a null Name on this instance
            // throws NullReferenceException.
            return plugin != null && Name.Equals(plugin.Name);
        }

        /// <summary>
        /// Hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals, which compares only Name; a null Name throws here
            // as well.
            return Name.GetHashCode();
        }

        /// <summary>
        /// Test set type enumeration
        /// </summary>
        public enum TestSetPluginType
        {
            Dll,
            Exec,
            Script
        }
    }

    /// <summary>
    /// A single instance serves every call, so instance fields are shared across concurrent
    /// requests; the two injected dependencies are only read after construction.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class TestSetPluginManagerForwarder : ITestSetPluginsManager, IValidable
    {
        private readonly IUserApplicationsManager _applicationsManager;
        private readonly Func<string, ITestSetPluginsManager> _remoteFactory;

        [DllImport("Kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        public TestSetPluginManagerForwarder(IUserApplicationsManager applicationsManager, Func<string, ITestSetPluginsManager> remoteFactory)
        {
            _applicationsManager = applicationsManager;
            _remoteFactory = remoteFactory;
        }

        /// <summary>
        /// Any exception from IsAlive counts as a dead endpoint; the exception itself is discarded.
        /// </summary>
        private static bool _validateRemoteObject(IValidable obj)
        {
            try
            {
                obj.IsAlive();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each call resolves the active console session and builds a new proxy through the
        /// factory, so a user switch between calls reaches the agent of the new session.
        /// </summary>
        private void _tryInvokeMember(string name, out object result, params object[] args)
        {
            var type = typeof(ITestSetPluginsManager);
            ITestSetPluginsManager remoteObj = null;

            // WTSGetActiveConsoleSessionId returns 0xFFFFFFFF when no session is attached to the
            // console; the checked cast then throws OverflowException instead of passing -1 on as
            // a session id.
            var activeSessionId = checked((int)WTSGetActiveConsoleSessionId());
            var address = _applicationsManager.GetApplicationAddress(activeSessionId);
            remoteObj = _remoteFactory(address);

            // A null proxy and a proxy whose IsAlive call throws are treated alike, so the caller
            // sees one message whether no agent is registered for the session or the agent is
            // unreachable.
            if (remoteObj == null || !_validateRemoteObject(remoteObj))
                throw new ApplicationException("Couldn't find a local agent running in the active session. Are you logged in?");

            // The call is bound by name on the interface type, so a forwarding method must share
            // its name with the remote method and pass arguments in the same order and count;
            // by-ref arguments come back through the args array.
            result = type.InvokeMember(name, BindingFlags.InvokeMethod, null, remoteObj, args);
        }

        public TestSetPluginInfo[] TestSetPlugins
        {
            get { throw new NotImplementedException(); }
        }

        public TestSetPluginInfo GetTestSetPlugin(string TestSetName)
        {
            throw new NotImplementedException();
        }

        public void AddTestSetPlugins(string dir)
        {
            throw new NotImplementedException();
        }

        public void AddTestSetPlugin(string filename)
        {
            throw new NotImplementedException();
        }

        public string[] GetTestBlocks(string TestSetName)
        {
            throw new NotImplementedException();
        }

        public string[] GetAllTestBlocks()
        {
            throw new NotImplementedException();
        }

        public TestSetPluginParameterInfo[] GetTestBlockParameters(string TestSetName, string testblockName)
        {
            throw new NotImplementedException();
        }

        public TestSetPluginParameterInfo[] GetTestBlockParameters(string fullTestblockName)
        {
            throw new NotImplementedException();
        }

        public bool ExecTestBlock(string fulltestblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely)
        {
            throw new NotImplementedException();
        }

        public bool ExecTestBlock(string TestSetName, string testblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely)
        {
            throw new NotImplementedException();
        }

        public TestBlockInfo GetTestBlockInfo(string TestSetName, string testblockName)
        {
            throw new NotImplementedException();
        }

        public TestBlockInfo GetTestBlockInfo(string fullname)
        {
            throw new NotImplementedException();
        }

        public bool ExecTestBlock(string TestSetName, string testblockName, ref Parameters parameters, out ILoggerRecord[] logRecords, out bool exceptionOccur, bool runRemotely)
        {
            object result;
            logRecords = null;
            // The slot order must match the remote signature, with logRecords last, because the
            // results are read back by index.
            var args = new object[] { TestSetName, testblockName, parameters, logRecords, exceptionOccur = false, runRemotely };
            // The member name comes from the running method, so renaming this method breaks
            // forwarding unless the remote contract is renamed too.
            _tryInvokeMember(MethodBase.GetCurrentMethod().Name, out result, args);
            // The remote call writes the out parameter back into the args array, so logRecords has
            // to be read from slot 3 after the call; the local variable stays null.
            logRecords = args[3] as ILoggerRecord[];
            // Always false here; a remote failure surfaces as an exception from the invocation
            // rather than through this flag.
            exceptionOccur = false;
            return (bool)result;
        }

        public void PauseRequest()
        {
            object result;
            _tryInvokeMember(MethodBase.GetCurrentMethod().Name, out result);
        }

        public void ResumeRequest()
        {
            object result;
            _tryInvokeMember(MethodBase.GetCurrentMethod().Name, out result);
        }

        public void AbortRequest()
        {
            object result;
            _tryInvokeMember(MethodBase.GetCurrentMethod().Name, out result);
        }

        public void IsAlive()
        {
            
        }

        public ChannelFactory<ITestSetPluginsManager> Channel { get; set; }
    }

    /// <summary>
    /// Test set plugin parameter information structure
    /// </summary>
    public struct TestSetPluginParameterInfo
    {
        private string _name;
        private TestSetPluginParameterType _type;
        private string _value;

        /// <summary>
        /// Parameter name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Parameter type (TDK type which can be mapped to C# types). 
        /// </summary>
        public TestSetPluginParameterType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// .NET parameter type
        /// </summary>
        public Type PropertyType { get; set; }

        /// <summary>
        /// Parameter value.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// String representation of an instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Name={0},Type={1},Value={2}", Name, Type, Value);
        }

        /// <summary>
        /// Detection of the assigned TDK test set parameter type according to the .NET type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static TestSetPluginParameterType DotNetType2TestSetPluginType(Type type)
        {
            // Unknown is returned for any type not matched below, such as char, sbyte or a custom
            // type.
            var testsetPluginParamType = TestSetPluginParameterType.Unknown;
            // Only the simple name is compared, lower-cased; CLR names are matched here such as
            // "single", "boolean" and "int32", so "float", "bool" and "int" never match a runtime
            // type name. Nullable<int> gives "nullable`1" and maps to Unknown, and a null type
            // throws NullReferenceException.
            var strType = type.Name.ToLower();
            if (strType == "string")
                testsetPluginParamType = TestSetPluginParameterType.String;
            else if (strType == "double" || strType == "float" || strType == "decimal" || strType == "single")
                testsetPluginParamType = TestSetPluginParameterType.Float;
            else if (strType == "bool" || strType == "boolean")
                testsetPluginParamType = TestSetPluginParameterType.Bool;
            else if (strType == "int" || strType == "uint" || strType == "byte" || strType == "int16" ||
                     strType == "uint16" || strType == "int32" || strType == "uint32" || strType == "int64" ||
                     strType == "uint64")
                testsetPluginParamType = TestSetPluginParameterType.Number;
            return testsetPluginParamType;
        }
    }
}
