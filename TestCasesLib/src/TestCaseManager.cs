/*
 * Keeps one process-wide, ordered list of test cases: it builds them from a package file read
 * through PackagesManager, writes them back, and runs them in sequence. Load rebuilds the global
 * parameters from the package macros, then builds each case and its blocks through the factory.
 * Cases and blocks whose prerequisites rule them out are left out, and HasSomeHiddenTestItems is
 * raised. Save writes the package that PackagesManager holds, which UpdatePackageManager fills
 * from the in-memory cases. When items were hidden and nothing was edited, Save first merges into
 * the file's own content. Exec runs the cases while Abort, Pause and Resume, usually from another
 * thread, flip int flags through Interlocked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Utils.GlobalParameter;
using Intel.PeTS.TDK;
using log4net;
using PackagesManagerLib;
using Prerequisites.Core;
using Utils;
using Plugins = Intel.PeTS.TDK.Plugins;

namespace TestCasesLib
{
    public class TestCaseManager : ITestCaseManager, IDisposable
    {
        #region Data Members

        /// <summary>
        /// Created lazily by Instance; no other code path constructs the class.
        /// </summary>
        private static TestCaseManager _singleton;
        private List<ITestCase> _testcases;
        /// <summary>
        /// Guards every read and write of _testcases except moveTestcase and ToString.
        /// </summary>
        private object _testcasesLock;
        /// <summary>
        /// Starts as CONTINUE_TC_ON_FAILURE and is replaced by the package's value during Load when
        /// checkPackageFailureBehavior is true.
        /// </summary>
        private TestItemFailureBehavior _pacakgeFailureBehavior;
        private object _pacakgeFailureBehaviorLock;
        private readonly ITestCasesFactory _factory;
        /// <summary>
        /// Package-level parameters; Load replaces this with a clone of the parameters it read from
        /// the package.
        /// </summary>
        private Parameters _packageParameters;
        private object _packageParametersLock;

        private static object _lock = new object();
        private readonly static ILog _debugLog = LogManager.GetLogger(typeof(ITestCaseManager));

        /// <summary>
        /// Gate between test cases: Exec waits on it while _pauseRunning is TRUE, and Resume or
        /// Abort sets it. Being auto-reset, each Set releases one wait and the event then closes
        /// again.
        /// </summary>
        private AutoResetEvent _pauseEvent;
        /// <summary>
        /// The case Exec is running. Abort, Pause and Resume read it to forward their call. It is
        /// null outside a run because Reset and the end of Exec clear it.
        /// </summary>
        private ITestCase _currentTestCase;
        /// <summary>
        /// Raised when a case fails with STOP_TP_ON_FAILURE; the remaining enabled cases of that
        /// run are then only marked as not run.
        /// </summary>
        private int _stopFailureRunning;
        /// <summary>
        /// Stays TRUE from Pause until Resume or Abort. Reset does not clear it.
        /// </summary>
        private int _pauseRunning;
        /// <summary>
        /// Raised by Abort; checked by Exec before each enabled case and cleared at the end of Exec
        /// and in Reset.
        /// </summary>
        private int _abortRunning;
        /// <summary>
        /// The flags are ints so Interlocked can read and swap them atomically; these two constants
        /// stand for false and true.
        /// </summary>
        private const int FALSE = 0;
        private const int TRUE  = 1;

        #endregion Data Members

        #region Contractor

        /// <summary>
        /// EventUtils must exist before the factory is built, because the factory receives it.
        /// </summary>
        private TestCaseManager()
        {
            _testcases = new List<ITestCase>();
            _testcasesLock = new Object();
            EventUtils = new Plugins.EventUtils();
            _factory = new TestCasesFactory(EventUtils);
            _pacakgeFailureBehaviorLock = new object();
            _pacakgeFailureBehavior = TestItemFailureBehavior.CONTINUE_TC_ON_FAILURE;
            _packageParameters = new Parameters();
            _packageParametersLock = new Object();
            CurrentPacakgeFileName = null;
            // Created unsignaled, so a wait in Exec blocks until Resume or Abort sets it.
            _pauseEvent = new AutoResetEvent(false);
        }
        #endregion

        #region Singleton

        /// <summary>
        /// Double-checked locking: the second null test inside the lock stops two threads that both
        /// saw null from each creating an instance.
        /// </summary>
        public static TestCaseManager Instance
        {
            get
            {
                if (_singleton == null)
                {
                    lock (_lock)
                    {
                        if (_singleton == null)
                        {
                            _singleton = new TestCaseManager();
                        }
                    }
                }

                return _singleton;
            }
        }
        #endregion //Singleton

        #region Properties

        public ITestCasesFactory Factory
        {
            get
            {
                return _factory;
            }
        }

        /// <summary>
        /// Returns a copy made under the lock. Callers can iterate it while other threads add or
        /// remove cases, and changing the array does not change the list.
        /// </summary>
        public ITestCase[] TestCases
        {
            get
            {
                ITestCase[] tcArr;
                lock (_testcasesLock)
                {
                    tcArr = _testcases.ToArray();
                }
                return tcArr;
            }
        }

        public TestItemFailureBehavior PacakgeFailureBehavior
        {
            get
            {
                lock (_pacakgeFailureBehaviorLock)
                {
                    return _pacakgeFailureBehavior;
                }
            }
            set
            {
                lock (_pacakgeFailureBehaviorLock)
                {
                    _pacakgeFailureBehavior = value;
                }
            }
        }

        /// <summary>
        /// The lock covers only swapping the reference; changes made to the returned object are not
        /// guarded by it.
        /// </summary>
        public Parameters PackageParameters
        {
            get
            {
                lock (_packageParametersLock)
                {
                    return _packageParameters;
                }
            }
            set
            {
                lock (_packageParametersLock)
                {
                    _packageParameters = value;
                }
            }
        }

        public string CurrentPacakgeFileName { get; private set; }

        public string CurrentPacakgeLogDirectory { get; set; }

        /// <summary>
        /// Forwards to the case held in _currentTestCase, which Reset and the end of Exec set back
        /// to null.
        /// </summary>
        public ILogicTestBlock CurrentTestBlock
        {
            get
            {
                return _currentTestCase.CurrentTestBlock;
            }
        }

        public Plugins.IEventUtils EventUtils { get; set; }

        public List<int> SubTestIndex { get; set; }

        public List<int> SubTestIndexCLI { get; set; }

        /// <summary>
        /// Filled by PrepareSubtestIndex: maps the index of each running step to the number of
        /// non-running steps before it. Both Prepare methods replace it with a new dictionary.
        /// </summary>
        private Dictionary<int, int> _StepsWithSkipped = new Dictionary<int, int>();

        public Dictionary<int, int> StepsWithSkipped
        {
            get
            {
                return _StepsWithSkipped;
            }
            set
            {
                _StepsWithSkipped = value;
            }
        }

        /// <summary>
        /// These four outcome flags are computed at the end of Exec from the status of every case.
        /// </summary>
        public Boolean IsAllPass { get; set; }

        public Boolean IsAborted { get; set; }

        public Boolean IsAllFail { get; set; }

        public Boolean IsPartiallyFail { get; set; }

        #endregion Properties

        #region Public Members

        /// <summary>
        /// A null case is rejected; names are not checked for duplicates here, because Load does
        /// that itself through ContainsTestCase.
        /// </summary>
        public void AddTestCase(ITestCase testcase)
        {
            if (testcase == null)
            {
                throw new Exception("Can't add Null/Empty Testcase");
            }

            lock (_testcasesLock)
            {
                _testcases.Add(testcase);
            }
        }

        /// <summary>
        /// Lookup and removal each take the lock separately. A missing case makes
        /// _removeTestcaseFromList throw, and Guid.Empty makes GetTestCase throw first.
        /// </summary>
        public void RemoveTestCase(Guid uuid)
        {
            _removeTestcaseFromList(GetTestCase(uuid));
        }

        public void RemoveTestCase(string name)
        {
            _removeTestcaseFromList(GetTestCase(name));
        }

        /// <summary>
        /// Guid.Empty throws; otherwise this returns the first case with that Uuid, or null.
        /// </summary>
        public ITestCase GetTestCase(Guid uuid)
        {
            if (uuid == Guid.Empty)
            {
                throw new Exception("Can't Get Testcase");
            }

            ITestCase tc;
            lock (_testcasesLock)
            {
                tc = _testcases.Find(obj => obj.Uuid.Equals(uuid));
            }

            return tc;
        }

        /// <summary>
        /// Null or empty names throw; the match is a case-sensitive Equals on Name, and null is
        /// returned when nothing matches.
        /// </summary>
        public ITestCase GetTestCase(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new Exception("Can't Get Testcase");
            }

            ITestCase tc;
            lock (_testcasesLock)
            {
                tc = _testcases.Find(obj => obj.Name.Equals(name));
            }            

            return tc;
        }

        /// <summary>
        /// Reset runs inside the lock and reads TestCases, which takes the same lock again. The
        /// lock is re-entrant for the same thread, so this does not deadlock.
        /// </summary>
        public void Clear()
        {
            lock (_testcasesLock)
            {
                _testcases.Clear();

                CurrentPacakgeFileName = null;
                CurrentPacakgeLogDirectory = null;
                Reset();
            }
        }

        public static bool IsValidPackage(string file)
        {
            return PackagesManager.IsValid(file);
        }

        /// <summary>
        /// Raised by Load when any case or block was left out. Save combines it with
        /// HasEditedTestItems to choose the merge path.
        /// </summary>
        public bool HasSomeHiddenTestItems { get; private set; }
        /// <summary>
        /// Cleared by Save; raised by callers when they change the loaded items.
        /// </summary>
        public bool HasEditedTestItems { get; set; }


        /// <summary>
        /// Clears this manager first, then the global parameters and the PackagesManager state. The
        /// name is only recorded; no file is written here.
        /// </summary>
        public void CreateEmptyPackage(string packageName)
        {
            Clear();

            GlobalParameterManager.Instance.Clear();
            PackagesManager.Instance.Dispose();
            CurrentPacakgeFileName = packageName;
        }

        /// <summary>
        /// The order matters: PackagesManager loads the file, global parameters are rebuilt from
        /// its macros, and only then is the case list cleared and rebuilt. An exception part way
        /// through leaves CurrentPacakgeFileName unchanged.
        /// </summary>
        public void Load( string filename
                        , List<PrerequisitAttribute> supportedPrerequisites = null
                        , bool checkPrerequisits = true
                        , bool checkPackageFailureBehavior = true)
        {
            // Reset so that the flag reflects only the package now being loaded.
            HasSomeHiddenTestItems = false;
            PackagesManager pm = PackagesManager.Instance;
            pm.Load(filename);
            var package = pm.Package;

            // load global parameters
            GlobalParameterManager gm = GlobalParameterManager.Instance;
            // Each macro value passes through UpdateString before it is added. Macros for which
            // UpdateString returns null are not added.
            gm.Clear();
            foreach( var item in package.Macros )
            {
                string value = gm.UpdateString(item.Value);
                if (value != null)
                {
                    gm.AddGlobalParameter(item.Name, value, item.Type, item.Description);
                }
            }

            // Create Package;
            Clear();
            // When false, the current package failure behaviour is kept instead of the file's.
            if (checkPackageFailureBehavior)
            {
                PacakgeFailureBehavior = package.FailureBehavior;
            }
            // Package parameters are stored as non-object string parameters.
            Parameters param = new Parameters();
            foreach (var p in package.PackageParameters)
            {
                param.SetParameter(p.Name, p.Value, typeof(string), false);
            }
            PackageParameters = (Parameters)param.Clone();
            // Let's not expand package level macros
            for (int ti = 0; ti < package.TestCases.Count; ti++)
            {                
                // ID is the 1-based position in the package and counts hidden cases. With three
                // cases where the second is hidden, the loaded cases get IDs 1 and 3.
                PackagesManagerLib.TestCase tc = package.TestCases[ti];
                // Cases with an empty name are skipped without an error.
                if (!string.IsNullOrEmpty(tc.Name))
                {
                    // Only cases already added are compared, so a name repeated after a hidden
                    // case with that name is accepted.
                    if (ContainsTestCase(tc.Name))
                    {
                        throw new Exception(String.Format("Duplicate Test \"{0}\"", tc.Name));
                    }

                    //Check the supported prerequiste
                    if (!CheckPrerequistsForTestItem(supportedPrerequisites, tc.Prerequisites, checkPrerequisits))
                    {
                        HasSomeHiddenTestItems = true;
                        continue;
                    }

                    // Each case records the full package file name it came from.
                    ITestCase testCase = Factory.CreateTestCase(tc.Name, tc.Description);
                    testCase.PackageName = filename;
                    testCase.ID = ti + 1;

                    //  loop & failure behavior & condition & RunTest
                    testCase.LoopCounter      = (tc.Loop > 0) ? tc.Loop : 1;
                    testCase.FailureBehavior  = tc.FailureBehavior;
                    // An empty condition is stored as null.
                    testCase.Condition = string.IsNullOrEmpty(tc.Condition) ? null : tc.Condition;
                    testCase.RunTest          = tc.RunTest;
                    testCase.FullyManual      = tc.FullyManual;
                    // prerequisits
                    testCase.PrerequisitesRaw = tc.PrerequisitesRaw;
                    // use wireless address
                    testCase.UseWirelessAddress = tc.UseWirelessAddress;

                    foreach (Parameter p in tc.Parameters)
                    {
                        testCase.SetParameter(p.Name, p.Value, typeof(string), false);
                    }
                    
                    // State carried across the blocks of one case. previce_sub_test_name holds the
                    // last subtest name seen and is not cleared at the subtest's end block.
                    // running_some_steps_of_subtest records whether the start block passed its
                    // prerequisites. skip_rest_of_subtest_steps records whether the look-ahead
                    // found a failing inner step.
                    string previce_sub_test_name = String.Empty;
                    bool running_some_steps_of_subtest = false;
                    bool skip_rest_of_subtest_steps = false;
                    for (int ci = 0; ci < tc.TestBlocks.Count; ci++)
                    {
                        TestBlock tb = tc.TestBlocks[ci];
                        ILogicTestBlock block = null;
                        var IsHiddenTestItems = false;
                        //Check if the current block is subtest start block
                        if ((!string.IsNullOrWhiteSpace(tb.SubTestName)) && (!tb.SubTestName.Equals(previce_sub_test_name)))
                        {

                            skip_rest_of_subtest_steps = false;
                            previce_sub_test_name = tb.SubTestName;

                            //Search in next steps for subtest end block that not match the supported criteria 
                            // if found such not match block , the sub test block need to be hidden also
                            for (int next_block_index = ci + 1; next_block_index < tc.TestBlocks.Count; next_block_index++)
                            {
                                //Means , we accessed the SubtestEndBlock , without any steps executed inside subtest
                                if (!string.IsNullOrEmpty(tc.TestBlocks[next_block_index].SubTestName))
                                {
                                    break;
                                }

                                //Check if current subtest block need to be hided
                                if (!CheckPrerequistsForTestItem(supportedPrerequisites, tc.TestBlocks[next_block_index].Prerequisites,checkPrerequisits))
                                {
                                    skip_rest_of_subtest_steps = true;
                                    HasSomeHiddenTestItems = true;
                                    break;
                                }
                            }

                            //check about supported prerequisits for current block
                            running_some_steps_of_subtest = tb.Prerequisites.Count == 0 || CheckPrerequistsForTestItem(supportedPrerequisites, tb.Prerequisites, checkPrerequisits);
                            IsHiddenTestItems = !running_some_steps_of_subtest;
                            if (IsHiddenTestItems)
                            {
                                HasSomeHiddenTestItems = true;
                            }
                        }
                        else
                        {
                            // For unnamed steps once any subtest has been seen: if the start block
                            // was hidden, every such step is hidden. If the start was visible and
                            // no inner step failed, the step is visible without checking its own
                            // prerequisites. If the start was visible but an inner step failed,
                            // each step falls to the last branch and is judged on its own
                            // prerequisites.
                            if ((!string.IsNullOrWhiteSpace(previce_sub_test_name)) && (string.IsNullOrWhiteSpace(tb.SubTestName)) &&(skip_rest_of_subtest_steps) && (!running_some_steps_of_subtest))
                            {
                                IsHiddenTestItems = true;
                                HasSomeHiddenTestItems = true;
                            }
                            else if (!string.IsNullOrWhiteSpace(previce_sub_test_name) &&
                                    (string.IsNullOrWhiteSpace(tb.SubTestName)) &&
                                    (!skip_rest_of_subtest_steps))
                            {
                                // The start-block result also governs unnamed steps after the end
                                // block, until the next start block. Example: after a hidden
                                // subtest start, a later plain step with no prerequisites is also
                                // hidden.
                                IsHiddenTestItems = !(running_some_steps_of_subtest);
                                if (IsHiddenTestItems)
                                {
                                    HasSomeHiddenTestItems = true;
                                }
                            }
                            else if (tb.Prerequisites.Count > 0)
                            {
                                IsHiddenTestItems = !CheckPrerequistsForTestItem(supportedPrerequisites, tb.Prerequisites, checkPrerequisits);
                                if (IsHiddenTestItems)
                                {
                                    HasSomeHiddenTestItems = true;
                                }
                            }
                        }
                        // Hidden blocks are not created at all. Visible ones keep ID = position +
                        // 1, so the IDs keep gaps where blocks were hidden.
                        if (!IsHiddenTestItems)
                        {
                            if (tb.UseLocalAgent)
                            {
                                block = Factory.CreateLogicTestBlockWithLocalAgent(tb.TestSetPlugin, tb.Name, null, tb.Mandatory);
                            }
                            else
                            {
                                block = Factory.CreateLogicTestBlock(tb.TestSetPlugin, tb.Name, tb.Mandatory);
                            }

                            block.ID = ci + 1;
                            block.SaveAllParametersForNextSteps = tb.SaveAllParametersForNextSteps;
                            block.ConditionSkipBehavior = tb.ConditionSkipBehavior;
                            block.Inverted = tb.Inverted;
                            block.Description = tb.Description;
                            block.FailureBehavior = tb.FailureBehavior;
                            block.Condition = (string.IsNullOrEmpty(tb.Condition)) ? null : tb.Condition;
                            block.TestStepType = tb.TestStepType;
                            block.RunTest = tb.RunTest;
                            block.SubTestName = tb.SubTestName;
                            block.ExecuteInLocalUserSession = tb.ExecuteInLocalUserSession;
                            // prerequisits
                            block.PrerequisitesRaw = tb.PrerequisitesRaw;

                            foreach (Parameter p in tb.Parameters)
                            {
                                // Object parameters are passed as their serialized XML with the
                                // object flag set; all others are passed as their plain value.
                                var isObject = p.Type == ParameterValueTypes.OBJ;
                                block.SetParameter(p.Name, isObject ? p.SerializedObjectAsXml : p.Value, isObject);
                            }
                            testCase.AddTestBlock(block);
                        }
                        else if (!HasSomeHiddenTestItems)
                        {
                            HasSomeHiddenTestItems = true;
                        }
                    }

                    // The case is added even when all its blocks were hidden.
                    AddTestCase(testCase);
                }
            }
            // Recorded only after every case was built without an exception.
            CurrentPacakgeFileName = filename;
        }       
        
        
        //Check if given test element can be executed by POR.
        private static bool CheckPrerequistsForTestItem(List<PrerequisitAttribute> supportedPrerequisites, List<string> testItemPrerequisits, bool checkPrerequists)
        {
            // A true result keeps the item visible. Turning checking off keeps every item visible.
            if (!checkPrerequists)
            {
                return true;
            }
            bool shouldBeHidden = false;
            // Prerequisites are read in order. The first one whose name appears in
            // supportedPrerequisites decides: a plain name hides the item and a "!name" keeps it
            // visible. If none match, the item is hidden only when some "!name" was seen. With
            // {A}: [A] hides, [!A] shows, [B] shows, [!B] hides, [!B, !A] shows.
            foreach (string prerequest in testItemPrerequisits)
            {
                bool reverse = false;
                string prerequestName = prerequest;
                if (((prerequest.Trim().Length > 0)) && (prerequest[0] == '!'))
                {
                    reverse = true;
                    prerequestName = prerequest.Substring(1, prerequest.Length - 1);
                }

                //Empty list of supported prerequisit keeps the item visible
                if ((supportedPrerequisites == null) || (supportedPrerequisites.Count == 0))
                {
                    shouldBeHidden = false;
                    break;
                }

                //handle normal case , test item need to be executed by POR of some prerequist
                if (supportedPrerequisites.Any(s => s.Name.Equals(prerequestName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (reverse)
                    {
                        // We got true test element , but the prerequist is negative , means that POR must loss that prerequist
                        shouldBeHidden = false;
                        break;
                    }
                    shouldBeHidden = true;
                    break;
                }
                // No break here, so a later prerequisite that is in the list can still set the
                // result.
                if (reverse)
                {
                    //We got the prereq as negative , and the POR not supporting that prereq , so should run the item
                    shouldBeHidden = true;
                }
            }
            return !shouldBeHidden;
        }

        /// <summary>
        /// Rebuilds the package held by PackagesManager from the in-memory state; Save writes that
        /// package, so this must run before a normal save. The package parameters are saved before
        /// Clear and put back after it.
        /// </summary>
        public void UpdatePackageManager(string filename, bool overwrite)
        {
            if (PackagesManager.Instance.Package == null)
            {
                PackagesManager.Instance.CreatePackage();
            }

            List<Parameter> packageParam = PackagesManager.Instance.Package.PackageParameters;

            PackagesManager.Instance.Clear();
            PackagesManager.Instance.Package.PackageParameters = packageParam;

            // Update global parameters
            List<Parameter> globalParams = new List<Parameter>();
            // Every current global parameter becomes a macro with its value, description and type.
            foreach (string gpName in Utils.GlobalParameter.GlobalParameterManager.Instance.Names)
            {
                Parameter param = new Parameter()
                {
                    Name = gpName,
                    Value = Utils.GlobalParameter.GlobalParameterManager.Instance[gpName],
                    Description = Utils.GlobalParameter.GlobalParameterManager.Instance.GetDescriptionByName(gpName),
                    Type        = Utils.GlobalParameter.GlobalParameterManager.Instance.getTypeByName(gpName)
                };
                globalParams.Add(param);
            }
            PackagesManager.Instance.Package.Macros = globalParams;

            // Update package failure behavior
            PackagesManager.Instance.Package.FailureBehavior = PacakgeFailureBehavior;

            // Update test cases
            List<PackagesManagerLib.TestCase> testCases = new List<PackagesManagerLib.TestCase>();
            // Works on a snapshot of the cases, in list order.
            foreach (ITestCase testcase in Instance.TestCases)
            {
                PackagesManagerLib.TestCase tmpTc = new PackagesManagerLib.TestCase
                {
                    Name            = testcase.Name,
                    Description     = testcase.Description,
                    Loop            = testcase.LoopCounter,
                    FailureBehavior = testcase.FailureBehavior,
                    RunTest         = testcase.RunTest,
                    FullyManual     = testcase.FullyManual,
                    Condition       = testcase.Condition,
                    PrerequisitesRaw = testcase.PrerequisitesRaw,
                    UseWirelessAddress = testcase.UseWirelessAddress
                };

                // Macros (parameters)
                List<Parameter> parameters = new List<Parameter>();
                foreach (KeyValuePair<string, ParameterInfo> item in testcase.GetParameters())
                {
                    // Parameters with null or empty values are not written. When none remain, the
                    // case's Parameters is left as the new object sets it.
                    if (!string.IsNullOrEmpty(item.Value.Value))
                        parameters.Add(new Parameter { Name = item.Key, Value = item.Value.Value });
                }
                if (parameters.Count > 0)
                {
                    tmpTc.Parameters = parameters;
                }

                // Testblocks
                List<TestBlock> testBlocks = new List<TestBlock>();
                foreach (ILogicTestBlock testblock in testcase.TestBlocks)
                {
                    TestBlock tmpTb = new TestBlock
                    {
                        Name = testblock.Name,                        
                        TestSetPlugin               = testblock.TestSetPlugin,
                        Description                 = testblock.Description,
                        Mandatory                   = testblock.isMandatory,
                        UseLocalAgent               = testblock.UseLocalAgent,
                        Inverted                    = testblock.Inverted,
                        FailureBehavior             = testblock.FailureBehavior,
                        TestStepType                = testblock.TestStepType,
                        RunTest                     = testblock.RunTest,
                        SubTestName                 = testblock.SubTestName,
                        ExecuteInLocalUserSession   = testblock.ExecuteInLocalUserSession,
                        Condition                   = testblock.Condition,
                        SaveAllParametersForNextSteps = testblock.SaveAllParametersForNextSteps,
                        ConditionSkipBehavior = testblock.ConditionSkipBehavior,
                        PrerequisitesRaw = testblock.PrerequisitesRaw
                    };

                    List<Parameter> param = new List<Parameter>();
                    foreach (var item in testblock.GetParameters())
                    {
                        // Values flagged as serialized are written as OBJ parameters holding the
                        // serialized object; the others are written as plain values. Empty values
                        // are dropped, as for case parameters.
                        if (!string.IsNullOrEmpty(item.Value.Value))
                        {
                            Parameter p = (!item.Value.ValueSerialized) ?
                                            new Parameter { Name = item.Key, Value = item.Value.Value } :
                                            new Parameter { Name = item.Key, SerializedObject = item.Value.ToSerializedObject(), Type = ParameterValueTypes.OBJ };

                            param.Add(p);
                        }
                    }
                    if (param.Count > 0) tmpTb.Parameters = param;
                    testBlocks.Add(tmpTb);
                }
                if (testBlocks.Count > 0) tmpTc.TestBlocks = testBlocks;

                testCases.Add(tmpTc);
            }

            PackagesManager.Instance.Package.TestCases = testCases;
        }

        /// <summary>
        /// Without hidden items, or after an edit, the PackagesManager package is saved with the
        /// caller's overwrite choice. Otherwise the file at filename is read back and merged, and
        /// the result is written with overwrite forced to true. In both paths saveAsFileName, when
        /// given, replaces only the target, not the file read.
        /// </summary>
        public void Save(string filename, bool overwrite, string saveAsFileName = "")
        {
            if ((HasSomeHiddenTestItems) && (!HasEditedTestItems))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Package));
                Package pkg;

                // The package file must already exist, because FileMode.Open is used.
                using (FileStream stream = new FileStream(filename, FileMode.Open))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With a null XmlResolver, the reader does not fetch external resources named
                    // in the document.
                    settings.XmlResolver = null;
                    using (XmlReader XReader = XmlReader.Create(stream, settings))
                    {
                        pkg = (Package)serializer.Deserialize(XReader);
                    }
                }
                // remove all visiable test items not available to the test runner and add them back to the package level
                EditPkgInCaseHiddenTestItems(pkg, PackagesManager.Instance.Package);

                if (!string.IsNullOrEmpty(saveAsFileName))
                {
                    filename = saveAsFileName;
                }
                // save the combined package file
                PackagesManager.Instance.Save(filename, true, pkg);
            }
            else
            {
                if (!string.IsNullOrEmpty(saveAsFileName))
                {
                    filename = saveAsFileName;
                }
                // save the current profile as Xml file
                PackagesManager.Instance.Save(filename, overwrite);
            }
            // After either path the edit flag is cleared, and the saved name becomes the current
            // package.
            HasEditedTestItems = false;
            CurrentPacakgeFileName = filename;
        }

        
        /// <summary>
        /// Copies the package-level settings from the in-memory package into the one read from
        /// disk. Each in-memory case is matched to a file case by Name. Cases not found in the file
        /// are not carried over, and file cases with no in-memory match stay as they were read.
        /// </summary>
        private static void EditPkgInCaseHiddenTestItems(Package originalPkg, Package pkg)
        {
            originalPkg.Macros = pkg.Macros;
            originalPkg.PackageParameters = pkg.PackageParameters;
            originalPkg.FailureBehavior = pkg.FailureBehavior;

            for (int tcPkgIndex = 0; tcPkgIndex < pkg.TestCases.Count; tcPkgIndex++)
            {
                int tcOriginalPkgIndex = originalPkg.TestCases.FindIndex(item => item.Name == pkg.TestCases[tcPkgIndex].Name);
                if (tcOriginalPkgIndex > -1)
                {
                    List<TestBlock> orginalPkgTCTestBlocks = new List<TestBlock>();
                    List<TestBlock> tempPkgTCTestBlocks = new List<TestBlock>();
                    orginalPkgTCTestBlocks = originalPkg.TestCases[tcOriginalPkgIndex].TestBlocks;
                    tempPkgTCTestBlocks = pkg.TestCases[tcPkgIndex].TestBlocks;
                    // The matched file case is replaced by the in-memory one, but keeps the file's
                    // block list.
                    originalPkg.TestCases[tcOriginalPkgIndex] = pkg.TestCases[tcPkgIndex];
                    originalPkg.TestCases[tcOriginalPkgIndex].TestBlocks = orginalPkgTCTestBlocks;
                    // With equal block counts, the in-memory blocks are used as they are.
                    // Otherwise each in-memory block, taken from the front of tempPkgTCTestBlocks,
                    // is matched to the first file block with the same Name and Description, and
                    // blocks with no match are dropped.
                    if (orginalPkgTCTestBlocks.Count != tempPkgTCTestBlocks.Count)
                    {
                        while (tempPkgTCTestBlocks.Count > 0)
                        {
                            int indexToReplace = orginalPkgTCTestBlocks.FindIndex(item => ((item.Name == tempPkgTCTestBlocks[0].Name) && (item.Description == tempPkgTCTestBlocks[0].Description)));
                            if (indexToReplace > -1)
                            {
                                originalPkg.TestCases[tcOriginalPkgIndex].TestBlocks[indexToReplace] = tempPkgTCTestBlocks[0];
                                tempPkgTCTestBlocks.RemoveAt(0);
                                orginalPkgTCTestBlocks[indexToReplace] = new TestBlock();
                            }
                            else
                            {
                                tempPkgTCTestBlocks.RemoveAt(0);
                            }
                        }
                    }
                    else
                    {
                        originalPkg.TestCases[tcOriginalPkgIndex].TestBlocks = tempPkgTCTestBlocks;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the exception for an empty name into false.
        /// </summary>
        public bool ContainsTestCase(string name)
        {
            bool contains = false;
            try
            {
                if (GetTestCase(name) != null)
                {
                    contains = true;
                }
            }
            catch
            {
                contains = false;
            }
            return contains;
        }

        /// <summary>
        /// Turns the exception for Guid.Empty into false.
        /// </summary>
        public bool ContainsTestCase(Guid uuid)
        {
            bool contains = false;
            try
            {
                if (GetTestCase(uuid) != null)
                {
                    contains = true;
                }
            }
            catch
            {
                contains = false;
            }
            return contains;
        }

        /// <summary>
        /// The index counts positions after the case is removed. With [A, B, C], Move("A", 2) gives
        /// [B, C, A].
        /// </summary>
        public void Move(string name, int index)
        {
            moveTestcase(index, GetTestCase(name));
        }

        public void Move(Guid uuid, int index)
        {
            moveTestcase(index, GetTestCase(uuid));
        }

        public ConfigRepository ConfigRep
        {
            get { return ConfigRepository.Instance; }
        }

        /// <summary>
        /// Runs every case, manual ones included.
        /// </summary>
        public void Exec()
        {
            Exec(false);
        }

        public void Exec(bool skipManualTests)
        {
            // Reset clears the previous statuses and the stop and abort flags, and unsignals the
            // pause event so a stale Resume cannot skip a wait. It leaves _pauseRunning as it is,
            // so a Pause issued before Exec makes the first enabled case wait.
            this.Reset();

            this.EventUtils.OnPackageStart(this, new Plugins.PackageStartEventArgs(CurrentPacakgeFileName));

            // TestCases is read once here, so cases added during the run are not executed.
            var testCases = (skipManualTests)? TestCases.Where(s => !s.Manual) : TestCases;
            foreach (ITestCase tc in testCases)
            {
                //Clean old data
                TestStepCommunicator.Me.Clear();

                //Get details of System
                SystemEntity se = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE) as SystemEntity;

                //Save system info to thread context
                TestStepCommunicator.Me["SutIPAddress", "SutInformation"] =
                    new TestStepCommunicator.FieldInfo(se != null ? se.SystemBlock.OsData.HostNetworks.Default.Address : "Not Exists!", typeof(string));
                TestStepCommunicator.Me["SutUserName", "SutInformation"] =
                    new TestStepCommunicator.FieldInfo(se != null ? se.SystemBlock.OsData.Users.DefaultUser.UserName : "Not Exists!", typeof(string));
                TestStepCommunicator.Me["SutPassword", "SutInformation"] =
                    new TestStepCommunicator.FieldInfo(se != null ? se.SystemBlock.OsData.Users.DefaultUser.Password : "Not Exists!", typeof(string));

                Interlocked.Exchange(ref _currentTestCase, tc);
                if (tc.RunTest)
                {
                    // CompareExchange with TRUE as both the new and the compared value only writes
                    // when the flag is already TRUE. It therefore acts as an atomic read, and the
                    // same pattern is used for the other flags. A pause takes effect here, before
                    // the next case starts.
                    if (Interlocked.CompareExchange(ref _pauseRunning, TRUE, TRUE) == TRUE)
                    {
                        _debugLog.Debug("Pausing, Waiting for resume signal");
                        _pauseEvent.WaitOne();
                    }

                    // After a stop-on-failure or an abort, the remaining enabled cases are only
                    // given a not-run status by _getNotRunTestStatus.
                    if (Interlocked.CompareExchange(ref _stopFailureRunning, TRUE, TRUE) == TRUE)
                    {
                        tc.ExecEmptyTestCase(_getNotRunTestStatus(tc, Status.NOTRUN_FAILURE));
                    }
                    else if (Interlocked.CompareExchange(ref _abortRunning, TRUE, TRUE) == TRUE)
                    {
                        tc.ExecEmptyTestCase(_getNotRunTestStatus(tc, Status.NOTRUN_FAILURE));
                    }
                    else
                    {
                        // A case with no enabled block is not executed, but its IsPass is still
                        // checked below.
                        if (tc.TestBlocks.Any(r => r.RunTest))
                        //Execute the test case
                            tc.Exec();

                        // Only a failed case whose actual failure behaviour is STOP_TP_ON_FAILURE
                        // stops the rest of the run.
                        if (!tc.IsPass && tc.ActualFailureBehavior == TestItemFailureBehavior.STOP_TP_ON_FAILURE)
                        {
                            Interlocked.Exchange(ref _stopFailureRunning, TRUE);
                        }
                    }
                }
                else
                {
                    tc.ExecEmptyTestCase(Status.NOTRUN_DISABLED);
                }
            }

            // Computed over all cases, including manual ones left out by skipManualTests;
            // NOTRUN_FAILURE cases count as neither pass nor fail. For pass, fail and
            // NOTRUN_FAILURE: IsAllPass false, IsAllFail false, IsPartiallyFail true.
            // IsPartiallyFail is always the opposite of IsAllPass. With no cases, IsAllPass and
            // IsAllFail are both true.
            IsAborted = Instance.TestCases.Any(r => r.CurrentStatus == Status.ABORT);
            IsAllPass = !Instance.TestCases.Any(r => !r.IsPass && r.CurrentStatus != Status.NOTRUN_FAILURE);
            IsAllFail = !Instance.TestCases.Any(r => r.IsPass && r.CurrentStatus != Status.NOTRUN_FAILURE);
            IsPartiallyFail = Instance.TestCases.Any(r => !r.IsPass && r.CurrentStatus != Status.NOTRUN_FAILURE);

            // The pause flag is not cleared here; it stays until Resume or Abort.
            Interlocked.Exchange(ref _currentTestCase, null);
            Interlocked.Exchange(ref _stopFailureRunning, FALSE);
            Interlocked.Exchange(ref _abortRunning, FALSE);

            this.EventUtils.OnPackageEnd(this, new Plugins.PackageEndEventArgs(CurrentPacakgeFileName));
        }

        public void Abort()
        {
            _debugLog.Debug("---> TestCaseManager.Abort()");
            // Raised before the current case is touched, so Exec's next check marks the remaining
            // cases as not run.
            Interlocked.Exchange(ref _abortRunning, TRUE);

            // Read into a local once, because Exec may clear the field at any moment.
            ITestCase tc = _currentTestCase;
            _debugLog.DebugFormat("Abort CurrentTestCase = {0}", tc);
            // If Exec is paused, clearing the flag and setting the event lets its wait return. The
            // abort check that follows then handles the remaining cases.
            if (Interlocked.CompareExchange(ref _pauseRunning, FALSE, TRUE) == TRUE)
            {
                Interlocked.Exchange(ref _pauseRunning, FALSE);
                _pauseEvent.Set();
            }
            if (tc != null)
            {
                tc.Abort();
            }
            _debugLog.Debug("<--- TestCaseManager.Abort()");
        }

        public void Pause()
        {
            _debugLog.Debug("---> TestCaseManager.Pause()");
            // Forwards the pause to the running case. Exec itself blocks before the next case
            // starts.
            Interlocked.Exchange(ref _pauseRunning, TRUE);

            ITestCase tc = _currentTestCase;
            _debugLog.DebugFormat("Pause CurrentTestCase = {0}", tc);
            if (tc != null)
            {
                tc.Pause();
            }
            _debugLog.Debug("<--- TestCaseManager.Pause()");
        }

        public void Resume()
        {
            _debugLog.Debug("---> TestCaseManager.Resume()");
            ITestCase tc = _currentTestCase;
            _debugLog.DebugFormat("Resume CurrentTestCase = {0}", tc);

            // The event is set even when Exec is not waiting. The signal then stays until the next
            // wait or the Reset at the start of Exec.
            Interlocked.Exchange(ref _pauseRunning, FALSE);
            _pauseEvent.Set();

            if (tc != null)
            {
                tc.Resume();
            }
            _debugLog.Debug("<--- TestCaseManager.Resume()");
        }

        /// <summary>
        /// Resets every case and clears the current case and the stop and abort flags, plus
        /// StoppableTB.AbortPending, then unsignals the pause event.
        /// </summary>
        public void Reset()
        {
            _debugLog.Debug("---> TestCaseManager.Reset()");

            foreach (ITestCase tc in this.TestCases)
            {
                tc.Reset();
            }

            Interlocked.Exchange(ref _currentTestCase, null);
            Interlocked.Exchange(ref _stopFailureRunning, FALSE);
            Interlocked.Exchange(ref _abortRunning, FALSE);
            StoppableTB.AbortPending = false;

            _pauseEvent.Reset();

            _debugLog.Debug("<--- TestCaseManager.Reset()");
        }

        /// <summary>
        /// StepsWithSkipped maps each running step to the count of non-running steps before it.
        /// SubTestIndex lists group starts in numbering that leaves out non-running steps. A start
        /// is each running named step, or the first running plain step while not accumulating. For
        /// run/plain, run/"S", run/plain, run/"S", skipped/plain, run/plain this gives
        /// StepsWithSkipped {0:0, 1:0, 2:0, 3:0, 5:1} and SubTestIndex [0, 1, 3], then [1, 3].
        /// </summary>
        public void PrepareSubtestIndex(IEnumerable<ILogicTestBlock> items)
        {
            List<ILogicTestBlock> logicItems = new List<ILogicTestBlock>(items);
            SubTestIndex = new List<int>();
            var accumulate = false;
            int stepIndexFix = 0;
            StepsWithSkipped = new Dictionary<int, int>();
            for (int i = 0; i < logicItems.Count; i++)
            {
                if (logicItems[i].RunTest)
                {
                    StepsWithSkipped.Add(i, stepIndexFix);
                }
                else
                if (!logicItems[i].RunTest)
                {
                    stepIndexFix++;
                }

                // A named running step always adds an entry, even while accumulating, so both
                // start and end blocks are recorded.
                if (!string.IsNullOrEmpty(logicItems[i].SubTestName) && logicItems[i].RunTest)
                {
                    accumulate = true;
                    SubTestIndex.Add(i - stepIndexFix);
                }
                else if (!string.IsNullOrEmpty(logicItems[i].SubTestName) && !logicItems[i].RunTest)
                {
                    //If last step was the end of subtest step, and current is empty
                    //means that for some reason the subtest is off , so we stop accumulatin                    
                    accumulate = false;
                }
                else if (!accumulate && string.IsNullOrEmpty(logicItems[i].SubTestName) && logicItems[i].RunTest)
                {
                    //if its relegular step running , and we did not 
                    //accumilated yet , so should add this one as start of new test case...
                    accumulate = true;
                    SubTestIndex.Add(i - stepIndexFix);
                }
            }
            //remove the first index because is 0 ,.. 
            if (SubTestIndex.Count > 0)
            {
                SubTestIndex.RemoveAt(0);
            }
        }

        /// <summary>
        /// Records the raw index of every named block, whether it runs or not, and leaves
        /// StepsWithSkipped empty.
        /// </summary>
        public void PrepareSubtestIndexCLI(IEnumerable<ILogicTestBlock> items)
        {
            List<ILogicTestBlock> logicItems = new List<ILogicTestBlock>(items);
            SubTestIndexCLI = new List<int>();
            StepsWithSkipped = new Dictionary<int, int>();
            for (int i = 0; i < logicItems.Count; i++)
            {
                if (!string.IsNullOrEmpty(logicItems[i].SubTestName))
                {
                    SubTestIndexCLI.Add(i);
                }                
            }
        }


        public override string ToString()
        {
            return String.Format("TestCase Count = {0}", _testcases.Count);
        }
        #endregion //Public Members

        #region Private Members

        /// <summary>
        /// A fully manual case always gets NOTRUN_FULLYMANUAL. Otherwise a DISABLED or CONDITION
        /// status the case already has is kept, and any other status becomes defaultStatus. For
        /// example, a non-manual case in CONDITION stays CONDITION.
        /// </summary>
        private Status _getNotRunTestStatus(ITestCase test, Status defaultStatus)
        {
            if (!test.FullyManual)
            {
                if (test.CurrentStatus == Status.NOTRUN_DISABLED)
                    return Status.NOTRUN_DISABLED;

                if (test.CurrentStatus == Status.CONDITION)
                    return Status.CONDITION;

                return defaultStatus;
            }

            return Status.NOTRUN_FULLYMANUAL;
        }

        /// <summary>
        /// A null here means the lookup found no matching case.
        /// </summary>
        private void _removeTestcaseFromList(ITestCase tc)
        {
            if (tc == null)
            {
                throw new Exception("Can't find given testcase in the repository");
            }

            lock (_testcasesLock)
            {
                _testcases.Remove(tc);
            }
        }

        private void moveTestcase(int index, ITestCase tc)
        {
            if (tc == null)
            {
                throw new Exception("Can't Find Testcase to move");
            }
            _testcases.Remove(tc);
            _testcases.Insert(index, tc);
        }

        #region IDisposable Impl
        /// <summary>
        /// Dispose() calls Dispose(true)
        /// </summary>
        public void Dispose()
        {
            // The bulk of the clean-up code is implemented in Dispose(bool)
            Dispose(true);
            // Managed cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer for TestCaseManager
        /// </summary>
        ~TestCaseManager()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// Does the actual work of cleaning up the Disposable class
        /// </summary>
        /// <param name="disposing">true, if called from Dispose(); false, if invoked inside the Finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // If disposing equals true, dispose managed resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_pauseEvent != null)
                    {
                        // Only the pause event is released, and only on the Dispose path; the
                        // finalizer path just records that disposal happened.
                        _pauseEvent.Dispose();
                        _pauseEvent = null;
                    }
                }

                // Note disposing has been done.
                disposed = true;

            }
        }

        // Track whether Dispose has been called.
        private bool disposed = false;
        #endregion IDisposable Impl
        #endregion Private Members
    }
}
