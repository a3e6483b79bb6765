/*
 * Keeps a process-wide registry of test-set plugins and runs their test blocks by name, exposed as
 * a single-instance service. A plugin is either a .NET assembly whose classes are test blocks or
 * an XML file that describes external command-line test blocks. Loading walks a directory tree,
 * records DLL paths for later assembly resolution, and sends each file by its extension to a
 * loader that fills a TestSetPluginInfo and appends it to a shared list. Execution finds the
 * plugin, picks a handler pair by plugin type, runs the block (on a joined worker thread unless
 * run remotely) and reports the result through the caller's logger. Pause and abort requests set
 * flags, disable stoppable timeouts on the current block and abort the worker thread; the exec
 * path then turns the resulting failure into a logged aborted or paused result. The current block,
 * logger and worker thread are held in instance fields and replaced on each execution.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Xml.Serialization;

using Utils;
using Utils.ResultsLog;
using Utils.GlobalParameter;
using Utils.Exceptions;
using Utils.Configuration;
using UtilsInterfaces;

using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using Intel.PeTS.TDK;
using ParameterInfo = Intel.PeTS.TDK.ParameterInfo;
using TestSetPluginsInterface.ExePlugins;


namespace TestSetPluginsInterface
{
    /// <summary>
    /// The WCF host uses this one instance for every call (InstanceContextMode.Single), and
    /// IncludeExceptionDetailInFaults sends exception details back to clients inside faults.
    /// </summary>
    [Serializable]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class TestSetPluginsManager : ITestSetPluginsManager, IValidable
    {
        #region singleton

        /// <summary>
        /// Created lazily by Me; the public constructor does not set it, so an instance made with
        /// new is separate from the one Me returns.
        /// </summary>
        private static TestSetPluginsManager _singleton = null;

        private static log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(TestSetPluginsManager));
        /// <summary>
        /// Guards only the creation of _singleton in Me.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Double-checked locking creates the instance once; the null check outside the lock avoids
        /// locking on every access after creation.
        /// </summary>
        public static TestSetPluginsManager Me
        {
            get
            {
                if (_singleton == null)
                {
                    lock (_lock)
                    {
                        if (_singleton == null)
                        {
                            _singleton = new TestSetPluginsManager();
                        }
                    }
                }
                // insure register even if was deserialized/assigned
                Notifications.NotifyEvent -= new EventHandler<NotifyEventArgs>(Notifications_NotifyEvent);
                // Removing a handler that is not registered does nothing, so the remove-then-add
                // pair leaves exactly one registration of the static handler however often Me is
                // read, and restores it after RemoveEventHandlers has cleared it.
                Notifications.NotifyEvent += new EventHandler<NotifyEventArgs>(Notifications_NotifyEvent);

                return _singleton;
            }
        }
        #endregion

        #region Types

        /// <summary>
        /// Pairs the two operations each plugin type needs, running a block and listing its
        /// parameters; instances live in _testSetPluginHandlers keyed by plugin type.
        /// </summary>
        private struct TestSetPluginHandler
        {
            #region Privates

            private TestSetPluginExec _exec;
            private TestSetPluginGetTestBlockParameters _getParameters;

            #endregion
            #region Ctor

            public TestSetPluginHandler(TestSetPluginExec exec, TestSetPluginGetTestBlockParameters getParameters) { _exec = exec; _getParameters = getParameters; }

            #endregion

            #region Properties

            public TestSetPluginExec Exec
            {
                get { return _exec; }
            }

            public TestSetPluginGetTestBlockParameters GetParameters
            {
                get { return _getParameters; }
            }
            #endregion
        }

        #endregion

        #region Constants
        /// <summary>
        /// Dispatch keys in _testSetPluginAdders are matched against the upper-cased extension
        /// without its dot, so both constants must stay upper case; they are lower-cased when used
        /// as directory search patterns.
        /// </summary>
        public const string DllTestSetPluginExt = "DLL";
        public const string XML_TEST_SET_PLUGIN_EXT = "XML";

        #endregion

        #region Delegates
        /// <summary>
        /// Loader signature stored in _testSetPluginAdders; each loader reads one file and may
        /// append one entry to _testSetPlugins.
        /// </summary>
        private delegate void TestSetPluginAdder(string filename);
        /// <summary>
        /// Parameters and logger are passed by ref so a handler can write updated parameter values
        /// back to the caller.
        /// </summary>
        private delegate bool TestSetPluginExec(string TestSetName, string testblockName, ref Parameters parameters, ref IResultLogger logger, bool RunRemotely);
        private delegate TestSetPluginParameterInfo[] TestSetPluginGetTestBlockParameters(string TestSetName, string testblockName);
        #endregion

        #region static - members
        /// <summary>
        /// GetInterface matches this by simple name and ignores case, so a class qualifies if any
        /// interface it implements is named ITestBlock.
        /// </summary>
        public const string TestblocksInterface = "ITestBlock";
        #endregion

        #region static - methods
        /// <summary>
        /// Same logger category as _logger; debug and info messages go through this field, while
        /// worker-thread failures and bad images go through _logger.
        /// </summary>
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(TestSetPluginsManager));

        private static Assembly _currentDomainAssemblyResolver(object sender, ResolveEventArgs args)
        {
            string pluginDll = _pluginAdditionalDlls.Find(i => Path.GetFileNameWithoutExtension(i).ToLower().Equals(args.Name.ToLower().Split(',')[0]));
            if (pluginDll != null)
            {
                return Assembly.LoadFrom(pluginDll);
            }
            else
            {
                return null;
            }
        }

        #region multi thread support
        /// <summary>
        /// Accepts exactly "TestSet.Block" with both parts non-empty: "Power.Reboot" gives
        /// ["Power", "Reboot"], while "Power", "Power.", ".Reboot" and "A.B.C" all throw; null or
        /// empty input is logged and throws as well.
        /// </summary>
        private static string[] GetSplitedTestBlockName(string fullTestblockName)
        {
            if (string.IsNullOrEmpty(fullTestblockName))
            {
                // LOG
                if (_debugLog.IsErrorEnabled)
                    _debugLog.ErrorFormat("Invalid Teststep name: {0}", fullTestblockName);
                throw new Exception("Invalid Teststep name");
            }

            string[] splitedTestblockName = fullTestblockName.Split('.');
            if (splitedTestblockName.Length != 2 ||
                string.IsNullOrEmpty(splitedTestblockName[0]) ||
                string.IsNullOrEmpty(splitedTestblockName[1]))
            {
                // LOG
                if (_debugLog.IsErrorEnabled)
                    _debugLog.ErrorFormat("Invalid Teststep fullname format: {0}", fullTestblockName);
                throw new Exception("Invalid Teststep fullname format");
            }

            return splitedTestblockName;

        }
        #endregion

        /// <summary>
        /// Copies parameter values into the block's public properties whose names equal the
        /// parameter keys. Properties whose type can convert from a string receive a converted (and
        /// possibly macro-expanded) string; other properties receive the parameter's deserialized
        /// object. Keys with no matching property and parameters with a null value are skipped.
        /// </summary>
        public void SetTestBlockParameters(ref ITestBlock testblock, Parameters parameters, bool throwExceptionIncaseOfInvalidParameterValue = true)
        {
            if (testblock == null)
                throw new ArgumentNullException("testblock");

            if (parameters == null)
                throw new ArgumentNullException("parameters");

            // Replaces the static type map on each call and fills it before the property check, so
            // it describes the latest parameter set, including keys that match no property.
            ParameterInfo.TestblockParameterType = new Dictionary<string, ParameterValueTypes>();
            foreach (KeyValuePair<string, ParameterInfo> p in parameters)
            {
                // GetProperty with only a name finds public properties and compares the name
                // case-sensitively, so a key "timeout" does not match a property "Timeout".
                PropertyInfo pi = testblock.GetType().GetProperty(p.Key);
                object propertyValue = null;
                ParameterInfo.TestblockParameterType.Add(p.Key, p.Value.ParameterType);

                if (pi != null && p.Value != null && p.Value.Value != null)
                {
                    TypeConverter tConvert = TypeDescriptor.GetConverter(pi.PropertyType);
                    if (tConvert != null && tConvert.CanConvertFrom(typeof(string)))
                    {
                        //check possible global parameter and overwrite it
                        try
                        {
                            // Values the global parameter manager recognises as macros are
                            // expanded first, and the expanded text is what gets converted.
                            if (GlobalParameterManager.Instance.IsMacro(p.Value.Value))
                            {
                                string macrovalue = GlobalParameterManager.Instance.UpdateString(p.Value.Value); // may throw exception
                                propertyValue = tConvert.ConvertFromString(macrovalue);
                            }
                            else
                            {
                                propertyValue = tConvert.ConvertFromString(p.Value.Value);
                            }
                        }
                        catch
                        {
                            //additional information for the user
                            string supportedParam;
                            // int and Int32 name the same type; short, int and Int64 all get the
                            // same hint text, built from the Int32 maximum.
                            if (pi.PropertyType == typeof(int) || pi.PropertyType == typeof(short) ||
                                pi.PropertyType == typeof(Int32) || pi.PropertyType == typeof(Int64))
                            {
                                supportedParam = "0 to " + Int32.MaxValue.ToString();
                            }
                            else
                            {
                                supportedParam = pi.PropertyType.Name;
                            }

                            // With throwing turned off, the failed parameter is assigned null
                            // below instead of stopping the whole call.
                            if (throwExceptionIncaseOfInvalidParameterValue)
                                throw new InvalidGlobalParameterException(p.Key, p.Value.Value, supportedParam);
                            else
                                propertyValue = null;
                        }
                    }
                    else
                    {
                        // Used when no string converter fits, e.g. for entity objects: the stored
                        // value is deserialized and must be the property's type, a subclass of it,
                        // or assignable to it; otherwise it throws, unless throwing is turned off.
                        propertyValue = p.Value.ToSerializedObject();

                        //validate type match between 
                        Type propertyValueType = propertyValue.GetType();
                        Type piType = pi.PropertyType;
                        if (!propertyValueType.IsSubclassOf(piType) && propertyValueType != piType && !piType.IsAssignableFrom(propertyValueType) && throwExceptionIncaseOfInvalidParameterValue)
                            throw new Exception(String.Format("Property type in test block is different than the parameter type\nTypes being compared: {0} compared with {1}", propertyValueType, piType));

                        // A deserialized GenericEntity has its block collection refreshed before
                        // it is assigned to the block.
                        if (propertyValue is GenericEntity)
                            (propertyValue as GenericEntity).RefreshBlockCollection();

                    }
                    // Runs for both branches, so on the non-throwing error path the property is
                    // set to null.
                    pi.SetValue(testblock, propertyValue, null);
                }
            }
        }

        /// <summary>
        /// A type counts as a test block only if all three checks pass: it is a class, it
        /// implements an interface named by TestblocksInterface, and it carries a
        /// TestBlockAttribute (inherited ones count). The first such attribute is returned through
        /// the out parameter; the out value is null whenever the result is false.
        /// </summary>
        private bool IsTestblockClass(Type type, out TestBlockAttribute testBlockAttribute)
        {
            if (_debugLog.IsDebugEnabled)
                _debugLog.Debug("IsTestblockClass() -- Start");

            testBlockAttribute = null;


            if (!type.IsClass)
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Error {0} is not Class", type.FullName);
                return false;
            }

            if (type.GetInterface(TestblocksInterface, true) == null)
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Error {0} is not impelementing Teststep Interface", type.FullName);
                return false;
            }

            object[] attributes = type.GetCustomAttributes(typeof(TestBlockAttribute), true);
            if (attributes == null || attributes.Length == 0)
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Error {0} does not contain TestBloick attributes", type.FullName);
                return false;
            }

            testBlockAttribute = attributes[0] as TestBlockAttribute;

            return true;
        }

        /// <summary>
        /// Takes Title, Description and Company from the assembly's own attributes into Name,
        /// Description and Author; when an attribute is absent the field keeps its previous value,
        /// so Name stays the file name given to the TestSetPluginInfo constructor.
        /// </summary>
        private void FillTestSetPluginInfoFromAssembly(ref TestSetPluginInfo info, Assembly assembly)
        {
            object[] attributes = null;
            attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                info.Name = (attributes[0] as AssemblyTitleAttribute).Title;
            }
            attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                info.Description = (attributes[0] as AssemblyDescriptionAttribute).Description;
            }
            attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                info.Author = (attributes[0] as AssemblyCompanyAttribute).Company;
            }


        }
        #endregion

        /// <summary>
        /// Builds the two dispatch tables. _pluginAdditionalDlls is static but is re-created here,
        /// so constructing another instance empties the path list the static resolver searches.
        /// </summary>
        public TestSetPluginsManager()
        {
            _testSetPlugins = new List<TestSetPluginInfo>();
            _testSetPluginsLock = new object();
            _pluginAdditionalDlls = new List<string>();

            // Maps file extensions to loaders: "DLL" files are loaded as assemblies, "XML" files
            // as descriptions of external executables.
            _testSetPluginAdders = new Dictionary<string, TestSetPluginAdder>
            {
                {DllTestSetPluginExt, new TestSetPluginAdder(addDllTestSetPlugin)},
                {XML_TEST_SET_PLUGIN_EXT, new TestSetPluginAdder(addExecTestSetPlugin)}
            };

            // A plugin whose Type has no entry here makes both ExecTestBlock and
            // GetTestBlockParameters throw.
            _testSetPluginHandlers = new Dictionary<TestSetPluginInfo.TestSetPluginType, TestSetPluginHandler>
            {
                {TestSetPluginInfo.TestSetPluginType.Dll, new TestSetPluginHandler(ExecDllTestBlock, GetDllTestBlockParameters)},
                {TestSetPluginInfo.TestSetPluginType.Exec, new TestSetPluginHandler(ExecExeTestBlock, GetExeTestBlockParameters)}
            };
        }

        /// <summary>
        /// Has no body; the subscription in Me is all that uses it.
        /// </summary>
        private static void Notifications_NotifyEvent(object sender, NotifyEventArgs e)
        {
        }

        #region members

        private readonly Dictionary<string, TestSetPluginAdder> _testSetPluginAdders;
        private readonly Dictionary<TestSetPluginInfo.TestSetPluginType, TestSetPluginHandler> _testSetPluginHandlers;

        /// <summary>
        /// Set by AbortRequest and cleared at the start of each DLL execution; ExecTestBlock reads
        /// it to tell an abort from a genuine failure.
        /// </summary>
        private bool wasAborted;
        /// <summary>
        /// Set by PauseRequest and cleared only by ResumeRequest, so while it is set, any block
        /// failure is reported as a pause.
        /// </summary>
        public bool wasPaused;

        /// <summary>
        /// Registry of loaded plugins, searched by name for every lookup; the TestSetPlugins getter
        /// copies it under _testSetPluginsLock.
        /// </summary>
        private List<TestSetPluginInfo> _testSetPlugins;
        private object _testSetPluginsLock;

        /// <summary>
        /// Full paths of every DLL found under plugin directories; static because the static
        /// AssemblyResolve handler searches it.
        /// </summary>
        private static List<string> _pluginAdditionalDlls;
        /// <summary>
        /// The caller's logger, copied into a field so the worker-thread delegate can pass it by
        /// ref to Exec.
        /// </summary>
        private IResultLogger Logger;

        /// <summary>
        /// The block being run or last run; ResetTimeout changes its timeout properties when a
        /// pause or abort arrives.
        /// </summary>
        private ITestBlock currentTestBlock;

        /// <summary>
        /// A Thread cannot be serialized, so it is excluded when the instance is serialized.
        /// </summary>
        [NonSerialized]
        private Thread execThread;

        #endregion

        #region properties
        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while plugins are being
        /// added.
        /// </summary>
        public TestSetPluginInfo[] TestSetPlugins
        {
            get
            {
                TestSetPluginInfo[] res = null;
                lock (_testSetPluginsLock)
                {
                    res = _testSetPlugins.ToArray();
                }
                return res;
            }
        }

        #endregion
        #region methods
        #region Public
        #region plugin management

        /// <summary>
        /// Loads every plugin under dir. It first records each DLL in the whole subtree for the
        /// assembly resolver, then recurses into each subdirectory, then loads this directory's own
        /// files. Because each recursive call repeats the subtree scan, a nested DLL is recorded
        /// once per enclosing level; the resolver's Find returns the first entry, so repeats do not
        /// change which file loads.
        /// </summary>
        public void AddTestSetPlugins(string dir)
        {
            if (_debugLog.IsDebugEnabled)
                // LOG
                _debugLog.DebugFormat("Add TestSetPlugins from dir {0}", dir);

            // Null or empty dir throws here; a path that does not exist throws from
            // DirectoryInfo.GetFiles below.
            if (string.IsNullOrEmpty(dir))
            {
                if (_debugLog.IsErrorEnabled)
                    // LOG
                    _debugLog.Error("Invalid TestSetPlugins Pathname");
                throw new Exception("Invalid TestSetPlugins Pathname");
            }

            _debugLog.Debug("Saving all Dll paths in order to resolve future assembly look up");
            foreach (FileInfo file in (new DirectoryInfo(dir)).GetFiles("*.dll", SearchOption.AllDirectories))
            {
                _debugLog.Debug(string.Format("Found {0}", file.FullName));
                _pluginAdditionalDlls.Add(file.FullName);

            }
            // Registered before any plugin assembly is loaded, so dependencies that sit beside a
            // plugin can be resolved while its types are read.
            AppDomain.CurrentDomain.AssemblyResolve += _currentDomainAssemblyResolver;

            // Subdirectories are processed before this directory's own files, so deeper plugins
            // are registered first and win the duplicate-name check.
            string[] dirs = Directory.GetDirectories(System.IO.Path.GetFullPath(dir));
            if (dirs != null && dirs.Length > 0)
            {
                foreach (string curdir in dirs)
                {
                    // add dlls recursivly
                    this.AddTestSetPlugins(curdir);
                }
            }

            if (_debugLog.IsDebugEnabled)
                _debugLog.Debug("Geting Dll TestSetPlugins");
            // XML files are searched only when the directory has no DLLs, so a folder holding both
            // loads only its assemblies.
            string[] files = Directory.GetFiles(Path.GetFullPath(dir), String.Format("*.{0}", DllTestSetPluginExt.ToLower()));
            if (files == null || files.Length == 0)
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.Debug("Geting Exe TestSetPlugins");
                files = Directory.GetFiles(Path.GetFullPath(dir), String.Format("*.{0}", XML_TEST_SET_PLUGIN_EXT.ToLower()));
            }

            foreach (string filename in files)
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Trying To Add {0} as a TestSet testSetPlugin", filename);

                // A file that fails here is logged and the loop moves on to the next file.
                try
                {
                    AddTestSetPlugin(filename);
                }
                catch (BadImageFormatException ex)
                {
                    _logger.Error(ex.ToString());
                }
            }
        }



        /// <summary>
        /// Gets the dispatch key from the extension: "Board.Dll" gives ".Dll", upper-cased to
        /// ".DLL", then "DLL" once the dot is dropped. A missing extension or a key with no loader
        /// throws.
        /// </summary>
        public void AddTestSetPlugin(string filename)
        {
            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(Path.GetExtension(filename)))
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.Error("Invalid TestSet Plugin Filename");
                throw new Exception("Invalid TestSet Plugin Filename");
            }

            string fileExt = Path.GetExtension(filename).ToUpper().Substring(1);
            if (_debugLog.IsDebugEnabled)
                _debugLog.DebugFormat("TestSet Plugin Type {0}", fileExt);
            TestSetPluginAdder adder;
            if (!_testSetPluginAdders.TryGetValue(fileExt, out adder))
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.Error("Invalid TestSet Plugin Type");
                throw new Exception("Invalid TestSet Plugin Type");
            }

            if (_debugLog.IsDebugEnabled)
                _debugLog.DebugFormat("Found TestSet Plugin Add Function {0}", adder.ToString());
            adder(filename);
        }


        #region Dll Testset plugins

        /// <summary>
        /// Loads an assembly plugin: the info is named after the file unless the assembly has a
        /// title, and each non-obsolete test-block class becomes an entry keyed by its lower-cased
        /// name. The plugin is registered only if no plugin already has that name and at least one
        /// block was found. Every exception inside is logged and swallowed, so one bad file does
        /// not stop a directory load.
        /// </summary>
        private void addDllTestSetPlugin(string filename)
        {
            try
            {
                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Adding DLL TestSet Plugin: {0}", filename);
                if (string.IsNullOrEmpty(filename))
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.Error("Invalid TestSet Plugin filename");
                    throw new Exception("Invalid TestSet Plugin filename");
                }

                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Trying to Load assemlby: {0}", filename);

                Assembly assembly = Assembly.LoadFrom(filename);

                TestSetPluginInfo info = new TestSetPluginInfo(System.IO.Path.GetFileNameWithoutExtension(filename));

                if (assembly != null)
                {
                    this.FillTestSetPluginInfoFromAssembly(ref info, assembly);

                    if (_debugLog.IsDebugEnabled)
                        // LOG
                        _debugLog.DebugFormat("TestSet Plugin Information: Name ={0}, Desc = {1}, Auther = {2}",
                                info.Name, info.Description, info.Author);

                    try
                    {
                        foreach (Type type in assembly.GetTypes())
                        {
                            if (_debugLog.IsDebugEnabled)
                                _debugLog.DebugFormat("Checking if the test block is obsolet,  Class Name: {0} [{1}]", type.Name, type.Namespace);

                            // Classes marked [Obsolete] directly (inherited marks are not checked)
                            // are left out of the plugin.
                            object[] customAttributes = type.GetCustomAttributes(typeof(ObsoleteAttribute), false);
                            if (customAttributes != null && customAttributes.Length > 0)
                            {
                                if (_debugLog.IsDebugEnabled)
                                    _debugLog.DebugFormat(" Skipped the obsolet test block,  Class Name: {0} [{1}]", type.Name, type.Namespace);
                            }
                            else { 


                                if (_debugLog.IsDebugEnabled)
                                    // LOG
                                    _debugLog.DebugFormat("Teststep Class Name: {0} [{1}]", type.Name, type.Namespace);

                                TestBlockAttribute tbAttr;
                                if (IsTestblockClass(type, out tbAttr))
                                {
                                    if (_debugLog.IsDebugEnabled)
                                        _debugLog.DebugFormat("Teststep attribute: {0}, {1}", tbAttr.Name, tbAttr.Description);
                                    // The attribute's Name takes priority; the class name is used
                                    // when the Name is empty. The lower-cased key is what the
                                    // case-insensitive lookups in GetTestBlockInfo search.
                                    string name = string.IsNullOrEmpty(tbAttr.Name) ? type.Name : tbAttr.Name;
                                    info.Testblocks.Add(name.ToLower(), new TestBlockInfo(name, tbAttr.Description, type, tbAttr.Manual, tbAttr.Mandatory));

                                }
                            }

                        }
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // GetTypes throws before the loop begins, so no blocks have been
                        // collected; the Count check below then keeps the plugin out of the
                        // registry.
                        Exception[] exceptions = ex.LoaderExceptions;
                        _debugLog.ErrorFormat("Unable to load plugin from {0}", filename);
                        for (int i = 0; i < exceptions.Length; i++)
                        {
                            if (_debugLog.IsErrorEnabled)
                            {
                                _debugLog.ErrorFormat("Reflection error Message: {0}", exceptions[i].Message);
                            }
                        }
                    }
                }
                // Stored as a full path for DLL plugins; the XML loader keeps the filename as it
                // was given.
                info.Location = Path.GetFullPath(filename);

                info.Type = TestSetPluginInfo.TestSetPluginType.Dll;

                // IsTestSetPluginExists compares names case-sensitively, while GetTestSetPlugin
                // matches without case; "Power" and "power" can therefore both be registered, and
                // lookups return whichever was added first.
                if (IsTestSetPluginExists(info.Name))
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Duplicate TestSet Plugin, ignoring: {0}", info.ToString());
                }
                else if (info.Testblocks.Count > 0)
                {
                    if (_debugLog.IsDebugEnabled)
                        _debugLog.DebugFormat("Adding TestSet Plugin To Repository: {0}", info.ToString());
                    _testSetPlugins.Add(info);
                }
            }
            catch (Exception ex)
            {
                if (_debugLog.IsErrorEnabled)
                {
                    _debugLog.ErrorFormat("Unable to load testSetPlugin from {0}", filename);
                    _debugLog.ErrorFormat("Error Message: {0}", ex.Message);
                }
            }
        }

        #endregion Dll Testset plugins

        #region Exe Testset plugins
        /// <summary>
        /// Loads a plugin described by XML: the name comes from the XML, or from the file name when
        /// the XML has none, and each described block is wrapped in an ExeTestblockInfo keyed by
        /// its lower-cased name. Registration follows the same duplicate and non-empty rules as DLL
        /// plugins, and load errors are logged and swallowed.
        /// </summary>
        private void addExecTestSetPlugin(string filename)
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("Adding EXE TestSet Plugin: {0}", filename);

                _debugLog.Debug("Reading Xml File");
            }

            try
            {
                ExeXmlPlugin xmlp = ExeXmlPlugin.Load(filename);

                if (_debugLog.IsDebugEnabled)
                    _debugLog.DebugFormat("Xml: Name={0},Desc={1},Author={2},TB Count={3}",
                            xmlp.Name, xmlp.Description, xmlp.Author, xmlp.TestBlocks.Length);

                TestSetPluginInfo info = new TestSetPluginInfo(Path.GetFileNameWithoutExtension(filename));

                if (xmlp.Name != null)
                    info.Name = xmlp.Name;

                info.Description = xmlp.Description;
                info.Author = xmlp.Author;
                info.Location = filename;
                info.Type = TestSetPluginInfo.TestSetPluginType.Exec;

                foreach (ExeXmlTestblock xmltb in xmlp.TestBlocks)
                {
                    ExeTestblockInfo tbinfo = new ExeTestblockInfo(xmltb);

                    if (_debugLog.IsDebugEnabled)
                        _debugLog.DebugFormat("Teststep: Name={0},Path={1},Command={2},Args={3},Timeout={4}",
                                tbinfo.Name, tbinfo.Info.Path, tbinfo.Info.Command,
                                tbinfo.Info.Arguments, tbinfo.Info.Timeout);

                    info.Testblocks.Add(tbinfo.Name.ToLower(), tbinfo);
                }

                if (IsTestSetPluginExists(info.Name))
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Duplicate TestSet Plugin, ignoring: {0}", info.ToString());
                }
                else if (info.Testblocks.Count > 0)
                {
                    if (_debugLog.IsDebugEnabled)
                        _debugLog.DebugFormat("Adding TestSet Plugin To Repository: {0}", info.ToString());
                    _testSetPlugins.Add(info);
                }
            }
            catch (Exception ex)
            {
                _debugLog.Error("Unable to load xml plug in file " + filename + "\nException: " + ex.Message);
            }
        }
        #endregion Exe Testset plugins

        #endregion plugin management

        #region test block management
        /// <summary>
        /// Returns the lower-cased block keys, not the display names; an unknown set throws from
        /// GetTestSetPlugin.
        /// </summary>
        public string[] GetTestBlocks(string testSetName)
        {
            TestSetPluginInfo info = GetTestSetPlugin(testSetName);
            if (info == null)
                return null;

            List<string> res = new List<string>();
            foreach (string key in info.Testblocks.Keys)
                res.Add(key);
            return res.ToArray();
        }

        /// <summary>
        /// Builds "Plugin.block" names from the plugin's stored name and the lower-cased key, e.g.
        /// "Power.reboot", which the splitting and case-insensitive lookups accept; a plugin name
        /// that contains a dot would produce three parts and fail splitting.
        /// </summary>
        public string[] GetAllTestBlocks()
        {
            List<string> res = new List<string>();
            foreach (TestSetPluginInfo info in _testSetPlugins)
                foreach (string key in info.Testblocks.Keys)
                    res.Add(String.Format("{0}.{1}", info.Name, key));

            return res.ToArray();
        }

        public TestSetPluginParameterInfo[] GetTestBlockParameters(string fullTestblockName)
        {
            // Throws before any lookup when the name is not in "TestSet.Block" form.
            string[] splittedTestBlockName = GetSplitedTestBlockName(fullTestblockName);

            return GetTestBlockParameters(splittedTestBlockName[0], splittedTestBlockName[1]);
        }

        /// <summary>
        /// Sends the request to the handler for the plugin's type: DLL blocks list their public
        /// properties, external blocks list the parameters their XML refers to.
        /// </summary>
        public TestSetPluginParameterInfo[] GetTestBlockParameters(string testSetName, string testblockName)
        {

            TestSetPluginInfo info = GetTestSetPlugin(testSetName);
            TestSetPluginHandler handler;
            if (info == null || !_testSetPluginHandlers.TryGetValue(info.Type, out handler))
                throw new Exception("Unable to Get Teststep Parameters");


            return handler.GetParameters(testSetName, testblockName);
        }

        public bool ExecTestBlock(string fulltestblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely)
        {
            string[] splittedTestBlockName = GetSplitedTestBlockName(fulltestblockName);

            // Splitting throws for malformed names before any logging or lookup happens.
            return ExecTestBlock(splittedTestBlockName[0], splittedTestBlockName[1], ref parameters, ref logger, runRemotely);
        }
        /// <summary>
        /// Runs one block through its plugin type's handler and decides how failures reach the
        /// caller. Invalid global parameters are reported and rethrown. An unloaded AppDomain, or
        /// any exception while the abort or pause flag is set, is logged as aborted or paused and
        /// gives false. Other exceptions are reported to both logs and rethrown.
        /// </summary>
        public bool ExecTestBlock(string testSetName, string testblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely)
        {
            if (_debugLog.IsInfoEnabled)
                _debugLog.InfoFormat("Exec Teststep: {0}.{1}", testSetName, testblockName);

            if (_debugLog.IsDebugEnabled)
                _debugLog.DebugFormat("Trying to get TestSet Plugin information: {0}", testSetName);
            TestSetPluginInfo info = GetTestSetPlugin(testSetName);
            if (_debugLog.IsInfoEnabled)
                _debugLog.InfoFormat("Execute TestSet Plugin information: {0}", info);
            if (_debugLog.IsDebugEnabled)
                _debugLog.DebugFormat("TestSet Plugin information: {0}", info);

            TestSetPluginHandler handler;
            if (info == null || !_testSetPluginHandlers.TryGetValue(info.Type, out handler))
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.ErrorFormat("Unable to execute Teststep: {0}.{1}", testSetName, testblockName);
                throw new Exception("Unable to execute Teststep - unable to get test handler");
            }


            try
            {
                // A pause or abort aborts the worker thread; the worker's catch stores that
                // exception and the handler rethrows it on this thread, so it arrives at the catch
                // blocks below.
                return handler.Exec(testSetName, testblockName, ref parameters, ref logger, runRemotely);
            }
            catch (InvalidGlobalParameterException ex)//and not FileLoadException
            {
                ex.ReportUserAndDebugLog(_debugLog, logger, "Invalid package parameter:");
                throw;
            }
            catch (AppDomainUnloadedException)
            {
                LoggerWhenAbortedOrPaused(ref logger);
                return false;
            }
            catch (Exception e)
            {
                // Abort is checked before pause, matching the priority in
                // LoggerWhenAbortedOrPaused.
                if (wasAborted)
                {
                    LoggerWhenAbortedOrPaused(ref logger);
                    return false;
                }
                else if (wasPaused)
                {
                    LoggerWhenAbortedOrPaused(ref logger);
                    return false;
                }

                e.ReportUserAndDebugLog(_debugLog, logger, "Unable to execute Test step.\nException: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison; used for the duplicate check when plugins are added.
        /// </summary>
        public bool IsTestSetPluginExists(string testSetName)
        {
            return (_testSetPlugins.Find(info => info.Name.Equals(testSetName)) != null);
        }
        /// <summary>
        /// Compares names without case and throws when nothing matches, so callers get an exception
        /// rather than null for an unknown set.
        /// </summary>
        public TestSetPluginInfo GetTestSetPlugin(string testSetName)
        {
            TestSetPluginInfo info = _testSetPlugins.Find(i => i.Name.ToLower().Equals(testSetName.ToLower()));
            if (info == null)
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.ErrorFormat("Unable to find testSetPlugin: {0}", testSetName);
                throw new Exception(String.Format("Unable to find testSetPlugin: {0}", testSetName));
            }
            return info;
        }

        /// <summary>
        /// Empty names throw ArgumentNullException just as null names do. The block is found
        /// through its lower-cased key, so "Reboot" and "REBOOT" return the same entry; an unknown
        /// set or block throws.
        /// </summary>
        public TestBlockInfo GetTestBlockInfo(string testSetName, string testblockName)
        {
            if (String.IsNullOrEmpty(testSetName))
                throw new ArgumentNullException("testSetName");

            if (String.IsNullOrEmpty(testblockName))
                throw new ArgumentNullException("testblockName");

            TestBlockInfo res = null;
            if (!GetTestSetPlugin(testSetName).Testblocks.TryGetValue(testblockName.ToLower(), out res))
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.ErrorFormat("Unable to find Teststep: {0}.{1}", testSetName, testblockName);
                throw new Exception(String.Format("Unable to find Teststep: {0}.{1}", testSetName, testblockName));
            }

            return res;
        }
        public TestBlockInfo GetTestBlockInfo(string fullname)
        {
            string[] splittedTBName = GetSplitedTestBlockName(fullname);

            return GetTestBlockInfo(splittedTBName[0], splittedTBName[1]);
        }
        /// <summary>
        /// Lists the block type's public properties that carry DisplayTBPropertyInfo (inherited
        /// attributes included), each with its current value read through tb.GetParameterValue and
        /// its friendly name. A property that carries the attribute more than once yields one entry
        /// per attribute.
        /// </summary>
        public List<StepParameter> GetTBPropertyInfo(ILogicTestBlock tb)
        {
            if (tb == null)
                throw new ArgumentNullException("tb");

            List<StepParameter> pInfoList = new List<StepParameter>();

            // GetTestBlockInfo throws for an unknown block, so the null-conditional chain only
            // covers a registered entry whose Type is null.
            PropertyInfo[] props = GetTestBlockInfo(tb.Fullname)?.Type?.GetProperties();
            if (props != null)
            {
                foreach (PropertyInfo prop in props)
                {
                    object[] arrAttr = prop.GetCustomAttributes(true);

                    foreach (object AttrObj in arrAttr)
                    {
                        DisplayTBPropertyInfo attr = AttrObj as DisplayTBPropertyInfo;
                        if (attr != null)
                        {
                            StepParameter pInfo = new StepParameter();
                            pInfo.Name = prop.Name;
                            pInfo.Value = tb.GetParameterValue(prop.Name);
                            pInfo.FriendlyName = attr.FriendlyName;

                            pInfoList.Add(pInfo);
                        }
                    }
                }
            }
            return pInfoList;
        }

        /// <summary>
        /// get tb property info - search tb and find properties with "DisplayTBPropertyInfo" attribute
        /// and returns list with their name, description, value ...
        /// </summary>
        public List<StepParameter> GetTBPropertyInfo(ILogicTestBlock tb, bool allInfo)
        {
            if (tb == null)
                throw new ArgumentNullException("tb");

            List<StepParameter> pInfoList = new List<StepParameter>();

            PropertyInfo[] props = GetTestBlockInfo(tb.Fullname)?.Type?.GetProperties();
            if (props != null)
            {
                foreach (PropertyInfo prop in props)
                {
                    object[] arrAttr = prop.GetCustomAttributes(true);

                    if (arrAttr.Length > 0)
                    {

                        foreach (object AttrObj in arrAttr)
                        {
                            DisplayTBPropertyInfo attr = AttrObj as DisplayTBPropertyInfo;
                            if (attr != null)
                            {
                                StepParameter pInfo = new StepParameter();
                                pInfo.Name = prop.Name;
                                pInfo.Value = tb.GetParameterValue(prop.Name);
                                pInfo.FriendlyName = attr.FriendlyName;
                                // Besides what the one-argument overload fills, this also copies
                                // the attribute's type and description into each entry.
                                pInfo.Type = attr.PropertyType;
                                pInfo.Description = attr.Description;

                                pInfoList.Add(pInfo);
                            }
                        }
                    }
                }
            }

            return pInfoList;
        }


        /// <summary>
        /// Runs a block with an in-memory RecordsLogger and returns its records through logRecords.
        /// Any exception from the run gives false with exceptionOccur set to true, instead of
        /// propagating. Before the run, the "SutEntity" parameter is deserialized and its platform
        /// is written to a static value.
        /// </summary>
        public bool ExecTestBlock(string testSetName, string testblockName, ref Parameters parameters, out ILoggerRecord[] logRecords, out bool exceptionOccur, bool runRemotely)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            bool res;
            IResultLogger logger = new RecordsLogger();

            // getting access to the RecordsLogger object
            IResultReader reader = (IResultReader)logger;

            // This step sits outside the try, so a missing or unusable SutEntity parameter throws
            // to the caller instead of setting exceptionOccur.
            ConfigCore.DataStructure.Entiteis.SystemEntity se = parameters["SutEntity"].ToSerializedObject() as ConfigCore.DataStructure.Entiteis.SystemEntity;
            // Writes a static value, shared by every caller, that stays in place after this call
            // returns.
            lanmeNia.PchSpiFlash.PlatformVersion = (uint)se.SystemBlock.PlatformData.Platform;
            try
            {
                res = ExecTestBlock(testSetName, testblockName, ref parameters, ref logger, runRemotely);
                exceptionOccur = false;
                return res;
            }
            catch (Exception)
            {
                exceptionOccur = true;
                return false;
            }
            finally
            {
                // Runs on the success path and the exception path alike, so the out parameter
                // holds whatever was logged before the run ended.
                logRecords = reader.Records;
            }
        }

        #endregion test block management

        #region external controls

        /// <summary>
        /// Marks the run as paused, disables stoppable timeouts on the current block, tells
        /// listeners, then aborts the worker thread so ExecTestBlock reports a pause. When the
        /// block runs on the calling thread (runRemotely), execThread is null and only the flag and
        /// notification take effect.
        /// </summary>
        public void PauseRequest()
        {
            wasPaused = true;

            ResetTimeout();
            Notifications.OnNotifyEvent(new NotifyEventArgs(Notification.Pause));

            //need to cancel 'everything' here. not sure how to tell what we are waiting on...
            if (execThread != null && execThread.IsAlive)
            {
                // Sends a ThreadAbortException to the thread we've saved.
                execThread.Abort();
                _debugLog.Debug("execThread.Abort()");
            }
        }

        /// <summary>
        /// Clears the flag and notifies listeners; it does not restart or re-run any block.
        /// </summary>
        public void ResumeRequest()
        {
            wasPaused = false;

            Notifications.OnNotifyEvent(new NotifyEventArgs(Notification.Resume));
        }

        /// <summary>
        /// Same sequence as PauseRequest but sets wasAborted, which stays set until the next DLL
        /// execution clears it.
        /// </summary>
        public void AbortRequest()
        {
            _debugLog.Debug("---> TestSetPluginsManager.AbortRequest()");
            wasAborted = true;
            ResetTimeout();
            Notifications.OnNotifyEvent(new NotifyEventArgs(Notification.Abort));

            if (execThread != null && execThread.IsAlive)
            {
                // Sends a ThreadAbortException to the thread we've saved.
                execThread.Abort();
                _debugLog.Debug("execThread.Abort()");
            }

            _debugLog.Debug("<--- TestSetPluginsManager.AbortRequest()");
        }

        /// <summary>
        /// Sets every public instance property of the current block that carries StoppableTimeout
        /// to StoppableTimeoutStates.Disabled, converted to the property's type with
        /// Convert.ChangeType. Does nothing when no block has been created yet.
        /// </summary>
        private void ResetTimeout()
        {
            if (currentTestBlock != null)
            {
                // search for properties having the timeout attribute
                foreach (PropertyInfo p in currentTestBlock.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (p.GetCustomAttributes(typeof(StoppableTimeout), false).Length > 0)
                    {
                        p.SetValue(this.currentTestBlock, Convert.ChangeType(StoppableTimeoutStates.Disabled, p.PropertyType), null);
                    }
                }
            }
        }

        #endregion external controls

        #region plugin type - Dll specific specific impl

        /// <summary>
        /// Runs a DLL test block. A fresh instance of the block class is created on every run,
        /// parameters are copied into it (invalid values throw), the block runs, and its property
        /// values are copied back into parameters for the caller.
        /// </summary>
        private bool ExecDllTestBlock(string testSetName, string testblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely)
        // the test block runs in a separate thread so that abort and pause can stop it
        {
            Logger = logger;
            if (_debugLog.IsInfoEnabled)
                _debugLog.InfoFormat("Exec DLL Teststep: {0}.{1}", testSetName, testblockName);

            if (_debugLog.IsDebugEnabled)
                _debugLog.DebugFormat("Trying to get Teststep information: {0}.{1}", testSetName, testblockName);
            TestBlockInfo tbInfo = GetTestBlockInfo(testSetName, testblockName);
            if (_debugLog.IsInfoEnabled)
                _debugLog.InfoFormat("Execute Teststep information: {0}", tbInfo);

            if (tbInfo != null)
                currentTestBlock = (ITestBlock)Activator.CreateInstance(tbInfo.Type);

            // Parameter values are logged except for the five configuration and SUT entity keys
            // listed.
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Setting Teststep Parameters");
                foreach (KeyValuePair<string, ParameterInfo> p in parameters)
                    if (!p.Key.Equals("ConfigMeEntity") && !p.Key.Equals("ConfigSystemEntity") &&
                        !p.Key.Equals("ConfigSystemBlock") && !p.Key.Equals("SutEntity") &&
                        !p.Key.Equals("ConfigMeBlock"))
                        _debugLog.DebugFormat("Parameters[{0}] = {1}", p.Key, p.Value.Value);
            }
            SetTestBlockParameters(ref currentTestBlock, parameters);


            // Cleared here so an abort from an earlier run does not turn this run's failures into
            // an abort result.
            wasAborted = false;
            bool res = false;
            // Stays null during setup and during a remote run, so a pause or abort arriving then
            // has no thread to abort.
            execThread = null;
            Exception executionException = null;
            if (runRemotely)
            {
                // Runs on the calling thread; an exception from Exec goes straight to
                // ExecTestBlock.
                res = currentTestBlock.Exec(ref Logger);
            }
            else
            {
                _debugLog.Info("call Exec in new thread");
                ThreadStart ts = delegate
                {
                    try
                    {
                        res = currentTestBlock.Exec(ref Logger);
                    }
                    catch (Exception e)
                    {
                        _logger.Error("test block exection thread fail", e);
                        executionException = e;
                    }
                    return;
                };
                // Join blocks the caller until the worker ends, normally or through Thread.Abort,
                // so res and executionException are settled before they are read.
                execThread = new Thread(ts);
                execThread.Start();
                execThread.Join();
            }

            // Moves the worker's exception, including a ThreadAbortException caused by pause or
            // abort, onto the calling thread where ExecTestBlock's catch blocks classify it.
            if (executionException != null) //re-throw thread exceptions
                throw executionException;

            // Clears all notification subscriptions; Me puts its own handler back the next time it
            // is read. This and the copy-back are skipped when the run threw.
            Notifications.RemoveEventHandlers();
            CopyParametersFromTestBlockBackToParametrsList(ref currentTestBlock, ref parameters);

            if (_debugLog.IsDebugEnabled)
                _debugLog.DebugFormat("Test Pass: {0}", res.ToString());

            return res;
        }

        /// <summary>
        /// Writes the block's property values back into the parameters whose keys match property
        /// names, skipping properties whose type name contains "Config". Properties marked
        /// SerializedParameter are XML-serialized; others use ToString, so an int property set to 5
        /// becomes Value "5" with ValueType "System.Int32". A null property value leaves the
        /// parameter unchanged.
        /// </summary>
        private static void CopyParametersFromTestBlockBackToParametrsList(ref ITestBlock testblock, ref Parameters parameters)
        {
            foreach (KeyValuePair<string, ParameterInfo> p in parameters)
            {
                PropertyInfo pi = testblock.GetType().GetProperty(p.Key);
                if (pi != null && p.Value != null && pi.PropertyType.FullName != null && !pi.PropertyType.FullName.Contains("Config") )
                {
                    var flag = Attribute.IsDefined(pi, typeof(TestStepCommunicator.SerializedParameter));
                    object val = pi.GetValue(testblock, null);
                    if (val != null)
                    {
                        if (flag)
                        {
                            p.Value.Value = XmlUtils.MemoryStreamSerialize(val);
                        }
                        else
                        {
                            p.Value.Value = val.ToString();
                        }
                        p.Value.ValueType = pi.PropertyType.FullName;
                        }
                }

            }
        }
        #endregion test block management - Dll specific implementation

        #region test block management - Exe specific implementation
        /// <summary>
        /// Runs an external command for an XML-described block. Parameters are cloned, and the
        /// clone gets the @@-named SUT values (name, address, authentication, credentials), so
        /// those additions never reach the caller. The argument text is built and its placeholders
        /// replaced, the command runs, and the result is judged by the optional exit-code and
        /// stdout criteria.
        /// </summary>
        private bool ExecExeTestBlock(string testSetName, string testblockName, ref Parameters parameters, ref IResultLogger logger, bool runRemotely)
        {
            bool ans = true;
            ExeTestblockInfo tbInfo = GetTestBlockInfo(testSetName, testblockName) as ExeTestblockInfo;

            logger.LogAction("Start External Teststep {0}.{1}", testSetName, testblockName);

            Parameters paramclone = (Parameters)parameters.Clone();
            var sutRaw = paramclone["SutEntity"].ToSerializedObject();
            var sut = sutRaw as SystemEntity;
            // The SUT entity is required; a parameter that does not deserialize to a SystemEntity
            // stops the run here.
            if (sut == null) { throw new Exception("failed to retrieve SUT Entity from parameters"); }
            paramclone.SetParameter("@@SutName", sut.UniqueName, typeof(string), false);
            var primaryNetwork = sut.SystemBlock.OsData.HostNetworks.Default;
            // Becomes an empty string when the OS data has no default host network.
            var address = primaryNetwork?.Address ?? string.Empty;
            paramclone.SetParameter("@@Address", address, typeof(string), false);

            string authentication = sut.SystemBlock.OsData.Users.DefaultUser.Authentication.ToString();
            paramclone.SetParameter("@@Authentication", authentication, typeof(string), false);

            // Written as "True" or "False" text, since all @@ parameters are stored as strings.
            bool useKerberos = sut.SystemBlock.OsData.Users.DefaultUser.Authentication == UserInfo.AuthenticationType.KERBEROS;
            paramclone.SetParameter("@@Kerberos", useKerberos.ToString(), typeof(string), false);

            paramclone.SetParameter("@@DigestUserName", sut.SystemBlock.OsData.Users.DefaultUser.UserName, typeof(string), false);
            paramclone.SetParameter("@@DigestPassword", sut.SystemBlock.OsData.Users.DefaultUser.Password, typeof(string), false);

            string args = string.Empty;
            // With flags, the command line is the XML arguments, a space, then the generated flag
            // text; without flags, it is the arguments alone. Placeholder replacement then runs on
            // the combined text.
            if (tbInfo != null && tbInfo.Info.Flags != null && tbInfo.Info.Flags.Count > 0)
            {
                string flagstr = ExeXmlParameters.GenerateFlags(tbInfo.Info.Flags, paramclone);
                args = string.Format("{0} {1}", tbInfo.Info.Arguments, flagstr);
            }
            else if (tbInfo != null)
            {
                args = tbInfo.Info.Arguments;
            }

            args = ExeXmlParameters.ReplaceParameters(args, paramclone);
            if (_debugLog.IsInfoEnabled)
            {
                _debugLog.InfoFormat("Current Directory = {0}", Directory.GetCurrentDirectory());
                _debugLog.InfoFormat("Assembly Base Direcoty = {0}", AppDomain.CurrentDomain.BaseDirectory);
            }

            if (tbInfo != null)
            {
                // The XML path is resolved to an absolute path through AppConfig before it is
                // handed to the command runner.
                string absPath = AppConfig.GetAbsolutePath(tbInfo.Info.Path);
                string stdOut = string.Empty;
                string stdErr = string.Empty;
                bool res = false;
                execThread = null;
                Exception executionException = null;

                int exitCode;
                // ExitCode is read before the using block ends and disposes the CMD object.
                using (CMD cmd = new CMD())
                {
                    if (runRemotely)
                    {
                        res = cmd.RunCommandLine(absPath, tbInfo.Info.Command, args, tbInfo.Info.Timeout, out stdOut, out stdErr);
                    }
                    else
                    {
                        ThreadStart ts = delegate
                        {
                            try
                            {
                                res = cmd.RunCommandLine(absPath, tbInfo.Info.Command, args, tbInfo.Info.Timeout, out stdOut, out stdErr);
                            }
                            catch (Exception e)
                            {
                                _logger.Error("test block exection thread fail", e);
                                executionException = e;
                            }
                            return;
                        };
                        // Same worker-thread pattern as the DLL path, so PauseRequest and
                        // AbortRequest can abort a running command.
                        execThread = new Thread(ts);
                        execThread.Start();
                        execThread.Join();
                    }

                    if (executionException != null) //re-throw thread exceptions
                        throw executionException;

                    exitCode = cmd.ExitCode;
                }

                logger.LogResult("Done, with exitcode {0}", exitCode);
                logger.LogActionAndResult("STDOUT", stdOut);
                logger.LogActionAndResult("STDERR", stdErr);

                // The exit-code criterion passes only if the code matches and RunCommandLine
                // returned true. With neither criterion set, ans stays true whatever
                // RunCommandLine returned.
                if (tbInfo.Info.SuccessCriterion.Errorcode != null)
                {
                    logger.LogAction("Checking for Success Criterion - ErrorCode = {0}", tbInfo.Info.SuccessCriterion.Errorcode);
                    if (tbInfo.Info.SuccessCriterion.Errorcode != exitCode || !res)
                    {
                        ans = false;
                        logger.LogResult("False");
                    }
                    else
                    {
                        logger.LogResult("True");
                    }
                }

                // Regular expression
                if (tbInfo.Info.SuccessCriterion.StdoutRegexp != null)
                {
                    logger.LogAction("Checking for Success Criterion - RegExp Match \"{0}\"", tbInfo.Info.SuccessCriterion.StdoutRegexp);
                    // Regex.IsMatch succeeds on a match anywhere in stdout unless the pattern is
                    // anchored; when both criteria are set, both must pass for a true result.
                    if (!Regex.IsMatch(stdOut, tbInfo.Info.SuccessCriterion.StdoutRegexp))
                    {
                        logger.LogResult("False");
                        ans = false;
                    }
                    else
                    {
                        logger.LogResult("True");
                    }
                }
                return ans;

            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Lists every public property of the block class, with or without attributes, mapping each
        /// .NET type to a plugin parameter type and leaving Value null.
        /// </summary>
        private TestSetPluginParameterInfo[] GetDllTestBlockParameters(string testSetName, string testblockName)
        {
            List<TestSetPluginParameterInfo> res = new List<TestSetPluginParameterInfo>();

            TestBlockInfo info = GetTestBlockInfo(testSetName, testblockName);
            PropertyInfo[] properties = null;
            if (info != null)
                properties = info.Type.GetProperties();
            foreach (PropertyInfo p in properties)
            {

                TestSetPluginParameterInfo tmp = new TestSetPluginParameterInfo();

                tmp.Name = p.Name;
                tmp.Type = TestSetPluginParameterInfo.DotNetType2TestSetPluginType(p.PropertyType);
                tmp.PropertyType = p.PropertyType;
                tmp.Value = null;
                res.Add(tmp);
            }

            return res.ToArray();

        }

        /// <summary>
        /// Lists the parameter names the XML block refers to, all typed as String. SutEntity is
        /// appended when the XML does not mention it, because ExecExeTestBlock reads it for every
        /// run.
        /// </summary>
        private TestSetPluginParameterInfo[] GetExeTestBlockParameters(string testSetName, string testblockName)
        {
            List<TestSetPluginParameterInfo> ret = new List<TestSetPluginParameterInfo>();

            ExeTestblockInfo tbInfo = GetTestBlockInfo(testSetName, testblockName) as ExeTestblockInfo;
            bool managedToFindSutEntity = false;
            if (tbInfo != null)
            {
                foreach (string param in ExeXmlParameters.GetParameters(tbInfo.Info))
                {
                    TestSetPluginParameterInfo tmp = new TestSetPluginParameterInfo();
                    tmp.Name = param;
                    tmp.Type = TestSetPluginParameterType.String;
                    if (tmp.Name == "SutEntity")
                        managedToFindSutEntity = true;
                    ret.Add(tmp);
                }
            }
            if (managedToFindSutEntity == false)
            {
                var tmp = new TestSetPluginParameterInfo();
                tmp.Name = "SutEntity";
                tmp.Type = TestSetPluginParameterType.String;
                ret.Add(tmp);
            }
            return ret.ToArray();
        }


        #region Support multi-Thread
        /// <summary>
        /// Writes the abort or pause outcome to the result logger; abort takes priority when both
        /// flags are set. If the logger has an action waiting for its result, that action is closed
        /// with the message; otherwise a separate action-and-result pair is logged.
        /// </summary>
        private void LoggerWhenAbortedOrPaused(ref IResultLogger logger)
        {
            if (wasAborted)
            {
                if (!logger.WaitingAction)
                {
                    logger.LogActionAndResult("Test Aborted", "Unable to continue execution.\n Test was aborted.");
                    _debugLog.Debug("Unable to continue execution.\n Test was aborted.");
                }
                else
                {
                    logger.LogResult("Unable to continue execution.\n Test was aborted.");
                }
                return;
            }

            if (wasPaused)
            {
                if (!logger.WaitingAction)
                {
                    logger.LogActionAndResult("Test Paused", "Unable to continue execution.\n Test was paused.");
                    _debugLog.Debug("Unable to continue execution.\n Test was paused.");
                }
                else
                {
                    logger.LogResult("Unable to continue execution.\n Test was paused.");
                }
            }
        }
        #endregion

        #endregion test block management - Exe specific implementation

        #endregion Public

        public void IsAlive()
        {
        }

        #endregion methods

    }
}
