/*
 * Runs the tool's command-line mode. Run parses the switches registered in InitCLIParams and then
 * does one of two things. It handles one informational request (help, version, SUT listing,
 * settings, connectivity, import), or it loads a package and runs a test, a subtest or every test
 * against the SUT named by -sutselect, then maps the outcome to a CLIExitCode. A package run goes
 * through CheckPackage, LoadConfigXmlFile and RunTests. RunTests starts the power provider, hooks
 * the test event handlers, creates the report and writes the optional spreadsheet and HTML logs.
 * Execute is a separate public path that runs a whole package taken from the raw -package argument
 * and records PackageStatus. These methods share the _report field, the repeat and
 * failure-behavior overrides, and the selected SUT in the process-wide ConfigRepository; the
 * report must exist before any test runs, because the handlers write into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Intel.PeTS.TDK;
using Utils;
using System.IO;
using System.Windows.Forms;
using Power;
using Prerequisites.Core;
using ConfigTxe.DataStructures.Entities;
using ConfigMe.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Amt;
using PetsPowerDataStructure;
using SPC;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.ConfigEngine;
using RemoteUtils;
using System.Reflection;
using ConfigCore.DataStructure.Info;
using System.Security.AccessControl;
using APSCommon;
using ExtensionLib;
using Intel.PeTS.TDK.Plugins;
using PackagesManagerLib;
using ReportPluginInterface;
using Utils.Configuration;
using Reports;
using Reports.Structs;
using Utils.MeInfo;
using TestCasesLib;

namespace CommandLineInterface
{
    /// <summary>
    /// One instance serves one command line: the constructor stores the arguments and Run or
    /// Execute does the work. _report and the override flags belong to the instance, while the
    /// repository, the test manager and the power refresh timer are process-wide.
    /// </summary>
    public class CommandLine
    {
        /// <summary>
        /// Messages that ImportSUT writes when an import fails, picked by how the exception message
        /// starts.
        /// </summary>
        private const string ERROR_FILE_NOT_FOUND = "File not found";
        private const string ERROR_LOAD_FILE = "Unable to load SUTs file. Create a new SUT file.";
        private const string ERROR_LOAD_FILE_TOO_MANY_SUTS = "The maximum number of SUTs can be in the file is 10.";
        /// <summary>
        /// Switch names without their leading '-' or '/'. InitCLIParams registers them and Run
        /// tests them with Params.Selected, while the PackageFile property matches the raw -package
        /// or /package form itself.
        /// </summary>
        private const string PACKAGE_FILE = "package";
        private const string PRINT_TESTCASES = "tests";
        private const string PRINT_TESTBLOCKS_IN_TESTCASE = "teststeps";
        private const string RUN_TESTCASE = "runtest";
        private const string RUN_SUBTEST = "runsubtest";
        private const string TESTCASE = "testcase";
        private const string HTML_LOG = "htmllog";
        private const string SPREADSHEET_LOG = "spreadsheet";
        private const string LOGS_PATH = "logspath";
        private const string RUN_ALL_TESTCASES = "run";
        private const string PRINT_TESTBLOCKS_IN_TESTSET = "allteststeps";
        private const string HELP = "help";
        private const string QUESTION_MARK = "?";
        private const string VERSION = "version";
        private const string SUTSETTINGS = "sutsettings";
        private const string SUTS = "suts";
        private const string ENABLE = "enable";
        private const string DISABLE = "disable";
        private const string SUT_SELECT = "sutselect";
        private const string FAILURE_BEHAVIOUR = "failurebehavior";

        // Additional SUT entity related
        private const string SUTINFO = "sutinfo";
        private const string TESTCONNECTIVITY = "testconn";
        private const string TESTMECONNECTIVITY = "testmeconn";
        private const string GETDEEPSX = "getdeepsx";
        private const string SUTIMPORT = "sutimport";

        /// <summary>
        /// Its value is read as an unsigned count; see ParseInt.
        /// </summary>
        private const string REPEAT = "repeat";

        /// <summary>
        /// Result returned by Run: CodePassed when the request succeeded or every test that ran
        /// passed, CodeFailed when a run or a connectivity check finished with a failure, and
        /// CodeError for bad arguments, unknown SUTs or tests, and caught exceptions.
        /// </summary>
        public enum CLIExitCode
        {
            CodePassed = 0,
            CodeFailed = 1,
            CodeError = 2
        }
        /// <summary>
        /// Outcome that Execute stores in PackageStatus; Aborted is checked first, then all-pass,
        /// all-fail and skipped, and PartiallyFailed takes every remaining mix.
        /// </summary>
        public enum PackStatus
        {
            Passed = 0,
            Failed = 1,
            PartiallyFailed = 2,
            Skipped = 3,
            Aborted = 4,
            None = 5
        }

        /// <summary>
        /// Path of the SUTs file that ImportSUT writes the repository back to after an import.
        /// </summary>
        private readonly string _fileName = AppConfig.SutsFile;

        /// <summary>
        /// Shortcut to the process-wide repository singleton that holds every SUT entity and the
        /// currently selected one.
        /// </summary>
        private static ConfigRepository ConfigRepository
        {
            get { return ConfigRepository.Instance; }
        }

        /// <summary>
        /// The argv given to the constructor; InitCLIParams parses it, and PackageFile and
        /// PackagesResult index into it directly.
        /// </summary>
        private string[] Arguments
        {
            get;
            set;
        }
        private CmdLineArguments[] CMDArguments
        {
            get;
            set;
        }

        /// <summary>
        /// Read by Execute and CreateEmptyLogForPacakge; it looks at the raw array, not the parsed
        /// CmdLineArguments, so it works on paths where InitCLIParams never ran, such as Execute.
        /// </summary>
        private string PackageFile
        {
            // The value that follows -package among the raw arguments.
            get { return this.Arguments[Array.FindIndex(this.Arguments, a => a == "-" + PACKAGE_FILE || a == "/" + PACKAGE_FILE) + 1]; }
        }
        /// <summary>
        /// Execute uses the raw argument at index 6 as the output folder for the spreadsheet
        /// results, so that caller has to place the value at exactly that position.
        /// </summary>
        private string PackagesResult
        {
            get { return this.Arguments[6]; }
        }
        /// <summary>
        /// Collects the progress text Execute writes for a package run (package name, start and end
        /// times, result line); Execute copies it into _verboseLog at the end.
        /// </summary>
        public StringBuilder verboseLoggingBuilder = new StringBuilder();
        private string _verboseLog = string.Empty;

        private string _xmlInputFilename;

        /// <summary>
        /// Overrides that Run fills from -repeat and -failurebehavior. Each Determined flag tells
        /// RunTestCase and RunAllTestCases whether the matching value applies, because the default
        /// uint and enum values could not be told apart from an explicit choice.
        /// </summary>
        private uint RepeatTest;
        private TestItemFailureBehavior FailureBehaviour;
        private bool RepeatTestDetermined;
        private bool FailureBehaviourDetermined;
        /// <summary>
        /// Report for the current run, built by CreateReport; the step and test end handlers and
        /// RunTestCase all write into it.
        /// </summary>
        IReport _report;
        /// <summary>
        /// Parses a -failurebehavior value by enum member name. Enum.Parse is case sensitive and
        /// throws on an unknown name, which Run catches to print the list of accepted names.
        /// </summary>
        private static TestItemFailureBehavior ParseFailureBehaviour(string failureBehaviour)
        {
            return (TestItemFailureBehavior)Enum.Parse(typeof(TestItemFailureBehavior), failureBehaviour);
        }
        /// <summary>
        /// Reads -repeat as an unsigned count; text, negative numbers and values above
        /// uint.MaxValue fail and leave num at 0.
        /// </summary>
        private static bool ParseInt(string text, out uint num)
        {
            return uint.TryParse(text, out num);
        }

        /// <summary>
        /// Registers the test-set plugins from the configured plugin folder at construction, so the
        /// -allteststeps listing and the step parameter lookups have plugins to query before Run is
        /// called.
        /// </summary>
        public CommandLine(String[] args)
        {
            this.Arguments = args;
            _xmlInputFilename = String.Empty;
            TestSetPluginsInterface.TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
        }

        /// <summary>
        /// StepEnd handler: saves the finished step into the current report. The cast uses 'as', so
        /// a step that is not an ILogicTestBlock arrives as null.
        /// </summary>
        private void OnTestStepEnd(Object arg1, Intel.PeTS.TDK.Plugins.StepEndEventArgs arg2)
        {
            _report.SaveTestStepReport(arg2.Step as ILogicTestBlock);
        }

        /// <summary>
        /// Subscribed and unsubscribed together with the other three handlers; it has no body.
        /// </summary>
        private void OnTestStepStart(Object arg1, Intel.PeTS.TDK.Plugins.StepStartEventArgs arg2)
        {
        }

        /// <summary>
        /// TestStart handler; it reads the test and takes no further action.
        /// </summary>
        private void OnTestCaseStarted(Object arg1, Intel.PeTS.TDK.Plugins.TestStartEventArgs args)
        {
            ITestCase test = args.Test;
        }

        /// <summary>
        /// TestEnd handler: a test whose status is Manual leaves the report untouched. Every other
        /// ending, including a null test, updates both the test-case report and the main report.
        /// </summary>
        private void OnTestCaseEnded(Object arg1, Intel.PeTS.TDK.Plugins.TestEndEventArgs args)
        {
            ITestCase test = args.Test;

            if (test != null)
            {
                if(test.CurrentStatus == Intel.PeTS.TDK.Status.Manual)
                {
                    return;
                }
            }
            UpdateReportLogFile(test);
        }

        /// <summary>
        /// Writes the test-case report and then rewrites the main report, once for every test that
        /// ends.
        /// </summary>
        private void UpdateReportLogFile(ITestCase testCase)
        {
            _report.SaveTestCaseReport(testCase);
            _report.SaveMainReport();
        }

        /// <summary>
        /// Returns the USAGE text, which Run prints for -help and -?, and again after a
        /// CmdLineArguments parse error.
        /// </summary>
        private static string Help()
        {
            return USAGE;
        }

        /// <summary>
        /// Prints the product version of the running application as Windows Forms reports it.
        /// </summary>
        private static void Version()
        {
            System.Console.WriteLine(" Version: {0}", Application.ProductVersion);
        }

        /// <summary>
        /// Prints a header naming the test, then the name and description of every step in the
        /// order TestBlocks returns them; used for -teststeps.
        /// </summary>
        private static void TestBlocksInTestCase(ITestCase tc)
        {
            ILogicTestBlock[] tblist = tc.TestBlocks;

            WriteName(String.Format("Test steps list in test {0}: ", tc.Name));
            WriteName("===============================================================");

            System.Console.WriteLine();
            foreach (ILogicTestBlock tb in tblist)
            {
                TestBlockParametersFromTC(tb);
            }
        }

        /// <summary>
        /// Formats one step: its full name as a sub-heading, then its description and a blank line.
        /// </summary>
        private static void TestBlockParametersFromTC(ILogicTestBlock tb)
        {
            WriteSubName(String.Format("Name: {0}", tb.Fullname));
            System.Console.WriteLine("Description: {0}", tb.Description);
            System.Console.WriteLine();
        }

        /// <summary>
        /// Loads _xmlInputFilename. When a SUT is given, PrerequisitesManager is initialized for it
        /// and its supported prerequisites go to the loader, which lets the package be filtered for
        /// that SUT; Run then warns when items were hidden. Without a SUT the package loads with no
        /// prerequisite list.
        /// </summary>
        private void LoadConfigXmlFile(SystemEntity systemEntity)
        {
            if (systemEntity != null)
            {
                PrerequisitesManager.Initialize(systemEntity);
                List<PrerequisitAttribute> supportedPrerequisite = PrerequisitesManager.Instance.SupportedPrerequisites;
                LoadPackage(_xmlInputFilename, supportedPrerequisite);
            }
            else
            {
                LoadPackage(_xmlInputFilename);
            }
        }
        /// <summary>
        /// Lists every loaded test with its name, a manual marker when it applies, and its
        /// description; used for -tests.
        /// </summary>
        public static void LoadedTestCasesList()
        {
            WriteName(" Tests list:");
            WriteName(" ===========");

            foreach (ITestCase tc in TestCaseManager.Instance.TestCases)
            {
                WriteSubName(string.Format("   {0}: ", tc.Name));

                if (tc.Manual)
                {
                    System.Console.WriteLine(@"  (Manual test)");
                }

                System.Console.WriteLine(string.Format("   {0}", tc.Description));
                System.Console.WriteLine();
            }

            System.Console.WriteLine();
        }

        /// <summary>
        /// Loads the package into the TestCaseManager singleton and throws when it yields no tests.
        /// The message is printed in red first, and Run's general catch prints it again with an
        /// error prefix and returns CodeError.
        /// </summary>
        private static bool LoadPackage(string filename, List<PrerequisitAttribute> supportedPrerequisites = null)
        {
            TestCaseManager.Instance.Load(filename, supportedPrerequisites, true, true);

            if (TestCaseManager.Instance.TestCases.Length == 0)
            {
                string str = string.Format("The package file {0} is empty, please use a valid package file.", filename);
                WriteFailure(str);

                throw new Exception(str);
            }
            return true;
        }

        /// <summary>
        /// Runs the tests in order and returns true only when no executed test returned false. A
        /// null or empty array returns true, and skipped or manual tests count as passing because
        /// RunTestCase returns true for them.
        /// </summary>
        public bool RunAllTestCases(ITestCase[] tcs)
        {
            int index = 0;
            List<bool> passedList = new List<bool>();
            if (tcs != null)
            {
                foreach (ITestCase tc in tcs)
                {
                    // With -failurebehavior Stop, the loop ends before the next test as soon as
                    // any earlier test has failed. Example: results true then false mean the third
                    // test is never started.
                    if (FailureBehaviourDetermined && FailureBehaviour == TestItemFailureBehavior.Stop && passedList.Count > 0)
                    {
                        if (passedList.Any(x => x == false) && (index != tcs.Length))
                        {
                            System.Console.WriteLine("\nWill not continue running tests since failure behavior is Stop");
                            break;
                        }
                    }
                    var res = RunTestCase(tc, false);
                    passedList.Add(res);
                    index++;
                }
            }
            return passedList.Any(x => x == false) == false;

        }

        /// <summary>
        /// Runs one test and prints its outcome. Manual tests, tests with no selected step, and
        /// unselected tests (unless runIfTestNotSelected is set) return true without running, so
        /// they never make a run fail.
        /// </summary>
        private bool RunTestCase(ITestCase tc, bool runIfTestNotSelected = false)
        {
            Console.Write("Running test : " + tc.Name);

            if (tc.Manual)
            {
                Console.Write(" - ");
                Console.WriteLine(@"Manual test case - (use the GUI for running manual tests)");
                return true;
            }

            if (!tc.RunTest && !runIfTestNotSelected)
            {
                Console.Write(" - ");
                Console.WriteLine(@"Test not selected to run (Skipped)");
                return true;
            }
            else if (!tc.RunTest && runIfTestNotSelected)
            {
                // Single-test and subtest runs pass true here, so a test deselected in the package
                // is switched on rather than skipped.
                tc.RunTest = true;
            }
            // Checked after the forced selection above; for a subtest run it sees the steps that
            // RunTests has already deselected.
            if (!tc.TestBlocks.Any(x => x.RunTest))
            {
                Console.Write(" - ");
                Console.WriteLine(@"There is no selected test step in test case (Skipped)");
                return true;
            }

            // -repeat sets the loop count of this test, overriding the count stored in the
            // package.
            if (RepeatTestDetermined)
            {
                tc.LoopCounter = RepeatTest;
            }
            if (FailureBehaviourDetermined)
            {
                tc.FailureBehavior = FailureBehaviour;
            }
            else if (RepeatTestDetermined) // In the event that only Repeat Test is disclosed, force failure behavior to next iteration
            {
                tc.FailureBehavior = TestItemFailureBehavior.NextIteration;
            }

            // Exec runs the test with the overrides above; its boolean result is both printed and
            // returned.
            bool didPass = tc.Exec();

            Console.Write(" - ");

            // Report the result to the console.
            if (didPass)
            {
                WriteSuccess("Succeeded");
            }
            else
            {
                WriteFailure("Failed");
            }

            // Update the result in the report util.
            if (_report != null)
            {
                // Skipped when no report exists, for example when RunAllTestCases is called before
                // CreateReport has run.
                _report.SaveTestCaseReport(tc);
            }

            return didPass;
        }

        /// <summary>
        /// Kept in a static field and created at most once per process, so later runs in the same
        /// process reuse the running timer.
        /// </summary>
        private static System.Threading.Timer _powerRefresh;

        /// <summary>
        /// Configures the power provider from the SUT's APS block. It returns false, after printing
        /// why, when the device did not initialize or the call threw, and RunTests then stops with
        /// CodeError.
        /// </summary>
        private static bool InitPowerProvider(SystemEntity sut)
        {
            try
            {
                PetsPowerProvider.UpdateAndConfigPowerProvider(sut.DeviceBlock.Aps, false);

                if (PetsPowerProvider.APSInitialized == false)
                {
                    WriteFailure("\nIntel(R) APS failed to initialize. Please check the connection between the console and the APS device.");

                    return false;
                }

                // The box's driver re-reads the box only for the main window's status bar, which
                // asks every second; the command line has none, so it asks as often while it runs.
                if (_powerRefresh == null && PetsPowerProvider.CurrentProvider is Power.ApsPowerProvider.ApsPowerProvider)
                    _powerRefresh = new System.Threading.Timer(_ => Power.ApsPowerProvider.ApsPowerProvider.UpdateSystemSignals(), null, 1000, 1000);
                return true;

            }
            catch (Exception ex)
            {
                WriteFailure("\nInitializing the current SUT power provider failed.\n" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds the -allteststeps text: a header, then the name, description and parameter names
        /// of every test block the loaded plugins report.
        /// </summary>
        private static string TestBlocksFromTestSetPlugins()
        {
            StringBuilder stringBuilder = new StringBuilder();
            String[] TestBlocksList = TestSetPluginsInterface.TestSetPluginsManager.Me.GetAllTestBlocks();
            stringBuilder.Append("\r\nAll Teststeps in Testset : \r\n");
            stringBuilder.Append("============================");
            foreach (string tbFullName in TestBlocksList)
            {
                stringBuilder.Append(TestBlockParameters(tbFullName));
            }
            stringBuilder.AppendLine("");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Formats one plugin test block. When the block info is missing, the null-conditional
        /// leaves the description empty; each parameter name goes on its own tab-indented line.
        /// </summary>
        private static string TestBlockParameters(string tbFullName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            TestSetPluginsInterface.TestSetPluginsManager tsp = TestSetPluginsInterface.TestSetPluginsManager.Me;
            TestSetPluginsInterface.TestBlockInfo tsInfo = tsp.GetTestBlockInfo(tbFullName);

            TestSetPluginsInterface.TestSetPluginParameterInfo[] pl = tsp.GetTestBlockParameters(tbFullName);
            stringBuilder.AppendLine();

            stringBuilder.AppendFormat("Name: {0}\r\n", tbFullName);
            stringBuilder.AppendFormat("Description: {0}\r\n", tsInfo?.Description);

            stringBuilder.AppendLine("Parameters: ");

            foreach (TestSetPluginsInterface.TestSetPluginParameterInfo p in pl)
            {
                stringBuilder.AppendFormat("\t{0}\r\n", p.Name);
            }
          
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Registers every accepted switch and then parses the raw arguments. The second AddArg
        /// argument is true for exactly the switches whose value Run later reads through
        /// Params[...], such as package, sutselect and repeat, and false for plain flags such as
        /// tests, run and htmllog.
        /// </summary>
        private void InitCLIParams(CmdLineArguments Params)
        {
            Params.AddArg(CommandLine.PACKAGE_FILE, true, false);
            Params.AddArg(CommandLine.PRINT_TESTCASES, false, false);
            Params.AddArg(CommandLine.PRINT_TESTBLOCKS_IN_TESTCASE, true, false);
            Params.AddArg(CommandLine.RUN_TESTCASE, true, false);
            Params.AddArg(CommandLine.RUN_SUBTEST, true, false);
            Params.AddArg(CommandLine.TESTCASE, true, false);
            Params.AddArg(CommandLine.HELP, false, false);
            Params.AddArg(CommandLine.QUESTION_MARK, false, false);
            Params.AddArg(CommandLine.VERSION, false, false);
            Params.AddArg(CommandLine.ENABLE, true, false);
            Params.AddArg(CommandLine.DISABLE, true, false);
            Params.AddArg(CommandLine.RUN_ALL_TESTCASES, false, false);
            Params.AddArg(CommandLine.PRINT_TESTBLOCKS_IN_TESTSET, false, false);
            Params.AddArg(CommandLine.SUTSETTINGS, false, false);
            Params.AddArg(CommandLine.SUTS, false, false);
            Params.AddArg(CommandLine.SUT_SELECT, true, false);
            Params.AddArg(CommandLine.LOGS_PATH, true, false);
            Params.AddArg(CommandLine.SUTINFO, false, false);
            Params.AddArg(CommandLine.HTML_LOG, false, false);
            Params.AddArg(CommandLine.SPREADSHEET_LOG, false, false);
            Params.AddArg(CommandLine.TESTCONNECTIVITY, false, false);
            Params.AddArg(CommandLine.TESTMECONNECTIVITY, false, false);
            Params.AddArg(CommandLine.GETDEEPSX, false, false);
            Params.AddArg(CommandLine.SUTIMPORT, true, false);
            Params.AddArg(CommandLine.REPEAT, true, false);
            Params.AddArg(CommandLine.FAILURE_BEHAVIOUR, true, false);
            // A CmdLineArguments.Exception raised while parsing reaches Run's catch, which prints
            // it together with the usage text.
            Params.Parse(this.Arguments);
        }

        /// <summary>
        /// Splits text like "a = 1; b = 2" on ';' and then on '=', trimming each side, into string
        /// parameters a="1" and b="2". An item with no '=' or that starts with '=' throws, and that
        /// includes the empty item a trailing ';' produces. Only the text between the first and
        /// second '=' becomes the value.
        /// </summary>
        private Parameters ParseMuliParamString(string muliParam)
        {
            Parameters parameters = new Parameters();
            string[] eachArg = muliParam.Split(new char[] { ';' });
            foreach (string arg in eachArg)
            {
                string invalidParamString = "The multi-arguments value is invalid\r\nMulti-arguments Usage:\r\n\t \"arg1 = value1; arg2 = value2; ... argN = valueN\" ";
                if (arg.IndexOf('=') < 1)
                {
                    throw new Exception(invalidParamString);
                }
                string[] valueByArg = arg.Split(new char[] { '=' }, StringSplitOptions.None);
                string key = valueByArg[0].Trim();
                string value = valueByArg[1].Trim();
                parameters.SetParameter(key, value, typeof(string), false);
            }
            return parameters;

        }

        /// <summary>
        /// Writes one line in green and resets the console to gray afterwards. The writers below
        /// work the same way in other colors: red for failures, yellow for warnings, dark cyan for
        /// names and dark yellow for sub-names.
        /// </summary>
        private static void WriteSuccess(string str)
        {
            lock ((new object()))
            {
                System.Console.ForegroundColor = ConsoleColor.Green;
                System.Console.WriteLine(str);
                System.Console.ForegroundColor = ConsoleColor.Gray;
            }
        }
        private static void WriteFailure(string str)
        {
            lock ((new object()))
            {
                System.Console.ForegroundColor = ConsoleColor.Red;
                System.Console.WriteLine(str);
                System.Console.ForegroundColor = ConsoleColor.Gray;
            }
        }
        private static void WriteWarning(string str)
        {
            lock ((new object()))
            {
                System.Console.ForegroundColor = ConsoleColor.Yellow;
                System.Console.WriteLine(str);
                System.Console.ForegroundColor = ConsoleColor.Gray;
            }
        }
        private static void WriteName(string str)
        {
            lock ((new object()))
            {
                System.Console.ForegroundColor = ConsoleColor.DarkCyan;
                System.Console.WriteLine(str);
                System.Console.ForegroundColor = ConsoleColor.Gray;
            }
        }
        private static void WriteSubName(string str)
        {
            lock ((new object()))
            {
                System.Console.ForegroundColor = ConsoleColor.DarkYellow;
                System.Console.WriteLine(str);
                System.Console.ForegroundColor = ConsoleColor.Gray;
            }
        }


        /// <summary>
        /// Prints a header for the step straight to the console, then returns its parameter names
        /// one per line; the SutEntity parameter is shown upper-cased as SUTENTITY.
        /// </summary>
        private string TestBlockParametersFromTestSetPlugin(string tbFullName)
        {
            TestSetPluginsInterface.TestSetPluginParameterInfo[] pl = TestSetPluginsInterface.TestSetPluginsManager.Me.GetTestBlockParameters(tbFullName);

            System.Console.WriteLine(@"Parameters list of test step {0} : ", tbFullName);
            System.Console.WriteLine(@"===========================================");
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < pl.Length; i++)
            {
                TestSetPluginsInterface.TestSetPluginParameterInfo p = pl[i];
                string paramInfoName = String.Copy(p.Name);
                if (p.Name.Equals("SutEntity"))
                {
                    paramInfoName = paramInfoName.ToUpper();
                }
                stringBuilder.AppendFormat(" {0}\r\n", paramInfoName);
            }
            stringBuilder.AppendLine();
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Lists every entity in the repository. Each entity with a non-empty UniqueName gets its
        /// name printed, and platform, SKU and network details follow only for entities that are
        /// both a SystemEntity and a MeEntity. The empty-file message appears only when the
        /// repository holds no entities at all.
        /// </summary>
        private static void SutsList()
        {
            WriteSubName(" SUTs List:");
            WriteSubName(" =========");
            for (int i = 0; i < ConfigRepository.AllEntities.Count; i++)
            {
                System.Console.WriteLine();
                string name = ConfigRepository.AllEntities[i].UniqueName;

                if (!string.IsNullOrEmpty(name))
                {
                    System.Console.WriteLine(string.Format("   Name: {0}", name));

                    SystemEntity entity = ConfigRepository.AllEntities[i] as SystemEntity;

                    if (entity != null)
                    {
                        MeEntity meEntity = ConfigRepository.AllEntities[i] as MeEntity;

                        if (meEntity != null)
                        {
                            System.Console.WriteLine("   Platform Version: {0}", entity.SystemBlock.PlatformData.Platform);
                            System.Console.WriteLine("   Platform Type: {0}", entity.SystemBlock.PlatformData.PlatformType);
                            // Platform sizes other than Consumer and Corporate print no SKU line.
                            if (meEntity.MeBlock.MEPlatformSize == PlatformSize.Consumer)
                            {
                                System.Console.WriteLine("   SKU: Consumer");
                            }
                            else if (meEntity.MeBlock.MEPlatformSize == PlatformSize.Corporate)
                            {
                                System.Console.WriteLine("   SKU: Corporate");
                            }


                            System.Console.WriteLine("   Network Interface: {0}", entity.SystemBlock.NetworkSkuData.SupportedNetworkInterface);

                            System.Console.WriteLine();
                            System.Console.WriteLine("   =============");
                        }
                    }
                }
            }
            if (ConfigRepository.AllEntities.Count == 0)
            {
                System.Console.WriteLine("The SUT file is empty");
            }
            System.Console.WriteLine();
        }

        /// <summary>
        /// Prints the -sutsettings view of one SUT and returns CodePassed, or CodeError when the
        /// SUT is null. The ME section appears only for a Corporate MeEntity. Run also calls this
        /// during a package run with -sutselect and ignores the result there.
        /// </summary>
        private static CLIExitCode SutParamsList(SystemEntity systemEntity)
        {
            if (systemEntity == null)
            {
                WriteFailure("The SUT was not found. make sure you enter a case sensitive SUT name\r\n (as shown while using -suts argument)");
                return CLIExitCode.CodeError;
            }

            MeEntity meEntity = systemEntity as MeEntity;

            WriteSubName(" SUT Overview:");
            WriteSubName(" ============");
            System.Console.WriteLine("   Name: {0}", systemEntity.UniqueName);
            System.Console.WriteLine("   Platform Version: {0}", systemEntity.SystemBlock.PlatformData.Platform);
            System.Console.WriteLine("   Platform Type: {0}", systemEntity.SystemBlock.PlatformData.PlatformType);
            if (meEntity != null && meEntity.MeBlock.MEPlatformSize == PlatformSize.Consumer)
            {
                System.Console.WriteLine("   SKU: Consumer");
            }
            else if (meEntity != null && meEntity.MeBlock.MEPlatformSize == PlatformSize.Corporate)
            {
                System.Console.WriteLine("   SKU: Corporate");
            }
            System.Console.WriteLine("   Network Interface: {0}", systemEntity.SystemBlock.NetworkSkuData.SupportedNetworkInterface);
            System.Console.WriteLine();

            WriteSubName(" Host Settings:");
            WriteSubName(" =============");

            // Host user, IP and MAC are printed only when the host has a default user; the address
            // lines use null-conditionals, so a missing default network prints empty values.
            if (systemEntity.SystemBlock.OsData.Users.HasDefaultUser)
            {
                System.Console.WriteLine("   User name: {0}", systemEntity.SystemBlock.OsData.Users.DefaultUser.UserName);
                System.Console.WriteLine("   IP Address: {0}", systemEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address);
                System.Console.WriteLine("   MAC Address: {0}", systemEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.MacAddress);
            }
            // WLAN lines appear only when a wireless host network is configured.
            if (systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
            {
                System.Console.WriteLine("   WLAN IP Address: {0}", systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address);
                System.Console.WriteLine("   WLAN MAC Address: {0}", systemEntity.SystemBlock.OsData.HostNetworks.Wireless.MacAddress);
            }
            System.Console.WriteLine("   Port Number: {0}", systemEntity.ApplicationToolsBlock.Agent.CommunicationPort);

            if (meEntity != null && meEntity.MeBlock.MEPlatformSize == PlatformSize.Corporate)
            {
                System.Console.WriteLine();

                WriteSubName(" ME Settings:");
                WriteSubName(" ===========");

                // The ME user and address lines use the same host default-user test as the host
                // section, and the ME WLAN line uses the host wireless test.
                if (systemEntity.SystemBlock.OsData.Users.HasDefaultUser)
                {
                    System.Console.WriteLine("   User name: {0}", meEntity.MeBlock.MeUsers.DefaultUser.UserName);
                    System.Console.WriteLine("   ME IP Address: {0}", meEntity?.MeBlock?.Networks?.Default?.Address);
                }
                if (systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
                {
                    System.Console.WriteLine("ME WLAN IP Address: {0}", meEntity.MeBlock.Networks.Wireless.Address);
                }
            }

            System.Console.WriteLine();

            WriteSubName(" Power Settings:");
            WriteSubName(" ==============");
            System.Console.WriteLine("   Low Power Enabled: {0}", systemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled);
            System.Console.WriteLine("   Low Power Policy In Bios: {0}", systemEntity.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios);
            System.Console.WriteLine("   Low Power Source Policy: {0}", systemEntity.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy);
            System.Console.WriteLine();

            WriteSubName(" APS Settings:");
            WriteSubName(" ==============");
            // Only automated provider types are named; any other type is reported as a manual
            // provider, which the command line does not drive.
            if (PowerProviderHelper.IsAutomatedPowerProvider(systemEntity.DeviceBlock.Aps.ProviderType))
            {
                System.Console.WriteLine("   Provider: {0}", systemEntity.DeviceBlock.Aps.ProviderType);
            }
            else
            {
                System.Console.WriteLine("   Manual power provider (Not supported in CMD).");
            }
            System.Console.WriteLine();

            WriteSubName(" Feature Selection:");
            WriteSubName(" =================");

            // Lists the prerequisite name of each feature selected for this SUT.
            foreach (FeatureInfo feature in systemEntity.SystemBlock.FeatureSelected)
            {
                System.Console.WriteLine(string.Format("   {0}", feature.PrerequisitName));
            }

            return CLIExitCode.CodePassed;
        }

        public string VerboseLog
        {
            get
            {
                return this._verboseLog;
            }
        }
        /// <summary>
        /// Set by Execute: marked Skipped before the run when nothing is runnable, then overwritten
        /// by the result checks after it.
        /// </summary>
        public PackStatus PackageStatus { get; set; }
        /// <summary>
        /// Directory name of the last report, set by Execute and RunTests after the report is
        /// closed.
        /// </summary>
        public string PackageReportName { get; set; }
        /// <summary>
        /// True when Execute found every test manual or unselected; report creation and execution
        /// are then skipped.
        /// </summary>
        private bool IsSkipped { get; set; }
        /// <summary>
        /// Executes the package and creates the log files.
        /// </summary>
        /// <returns></returns>
        public bool Execute()
        {
            // Execute runs a whole package independently of Run. It re-registers plugins, resets
            // the test manager, hooks the event handlers, loads the -package file without a
            // prerequisite filter and runs every test through TestCaseManager.Exec. It returns
            // false right away for an invalid package, before any status is set.
            TestSetPluginsInterface.TestSetPluginsManager.Me.AddTestSetPlugins(Utils.Configuration.AppConfig.PluginsDir);

            _verboseLog = string.Empty;
            TestCaseManager.Instance.Reset();
            // The handlers are added here and removed near the end of the method, around the
            // package execution.
            TestCaseManager.Instance.EventUtils.TestStart += OnTestCaseStarted;
            TestCaseManager.Instance.EventUtils.TestEnd += OnTestCaseEnded;
            TestCaseManager.Instance.EventUtils.StepStart += OnTestStepStart;
            TestCaseManager.Instance.EventUtils.StepEnd += OnTestStepEnd;

            string packageFile = this.PackageFile;

            if (TestCaseManager.IsValidPackage(packageFile))
            {
                TestCaseManager.Instance.Load(packageFile, null, true, true);
            }
            else
            {
                return false;
            }

            // Check if the full package was skipped.
            int skippedtests = 0;
            // A test counts as skipped when it is manual or not selected; when that holds for
            // every test, the package is marked Skipped and nothing runs. A package with zero
            // tests also matches, since 0 equals 0.
            foreach (ITestCase singleTest in TestCaseManager.Instance.TestCases)
            {
                if (singleTest.Manual) // If the test is a manual test - skip
                {
                    skippedtests++;
                    continue;
                }
                if (!singleTest.RunTest) // If the test is not selected for running - skip
                {
                    skippedtests++;
                    continue;
                }
            }
            if (skippedtests == TestCaseManager.Instance.TestCases.Length)
            {
                PackageStatus = PackStatus.Skipped;
                IsSkipped = true;
            }
            else { IsSkipped = false; }

            verboseLoggingBuilder.AppendLine(@"Started executing package ");
            verboseLoggingBuilder.AppendLine(packageFile);

            if (!IsSkipped)
            {

                // The report has to exist before Exec, because the TestEnd and StepEnd handlers
                // write into it while the tests run.
                CreateEmptyLogForPacakge();
                verboseLoggingBuilder.AppendLine(@"Start Time:" + System.DateTime.Now.ToString());
                TestCaseManager.Instance.Exec(true);
                verboseLoggingBuilder.AppendLine(@"End Time:" + System.DateTime.Now.ToString());

                // The Excel report goes to the raw argument at index 6 (PackagesResult), and the
                // report is then closed.
                _report.PackagesResultOutputPath = PackagesResult;
                _report.GenerateExcelReport();

                _report.CloseReport();
                PackageReportName = _report.DirectoryName;
            }

            verboseLoggingBuilder.AppendLine(@"Results:");
            // An abort outranks everything else. All-pass and all-fail count only when something
            // ran; the skipped case is tested after them, so a skipped package reports Skipped
            // here.
            if (TestCaseManager.Instance.IsAborted)
            {
                PackageStatus = PackStatus.Aborted;
                verboseLoggingBuilder.AppendLine(@"Tests were aborted");
            }
            else if (TestCaseManager.Instance.IsAllPass && !IsSkipped)
            {
                PackageStatus = PackStatus.Passed;
                verboseLoggingBuilder.AppendLine(@"All tests passed");
            }
            else if (TestCaseManager.Instance.IsAllFail && !IsSkipped)
            {
                PackageStatus = PackStatus.Failed;
                verboseLoggingBuilder.AppendLine(@"All tests failed");
            }
            else if (IsSkipped)
            {
                PackageStatus = PackStatus.Skipped;
                verboseLoggingBuilder.AppendLine(@"All tests were skipped either deselected or fully manual");
            }
            else
            {
                PackageStatus = PackStatus.PartiallyFailed;
                verboseLoggingBuilder.AppendLine(@"Some tests failed.");
            }
            verboseLoggingBuilder.AppendLine(@"_____________________________________________");
            TestCaseManager.Instance.EventUtils.TestStart -= OnTestCaseStarted;
            TestCaseManager.Instance.EventUtils.TestEnd -= OnTestCaseEnded;
            TestCaseManager.Instance.EventUtils.StepStart -= OnTestStepStart;
            TestCaseManager.Instance.EventUtils.StepEnd -= OnTestStepEnd;

            _verboseLog = verboseLoggingBuilder.ToString();
            // The return value is IsAllPass alone, independent of PackageStatus.
            return TestCaseManager.Instance.IsAllPass;
        }

        /// <summary>
        /// Creates the report named after the package file without its extension, points the test
        /// manager's package log directory at the report's directory name, and saves the main
        /// report once so it exists before any test ends.
        /// </summary>
        private void CreateEmptyLogForPacakge()
        {
            CreateReport(Path.GetFileNameWithoutExtension(this.PackageFile));
            TestCaseManager.Instance.CurrentPacakgeLogDirectory = _report.DirectoryName;
            _report.SaveMainReport();
        }

        /// <summary>
        /// Entry point of the command-line mode. -enable and -disable run first and fall through on
        /// success. After that, informational switches are checked in a fixed order and the first
        /// match returns: help, version, allteststeps, suts, sutinfo, testconn, testmeconn,
        /// getdeepsx, sutimport, sutsettings. Everything else needs -package. Any exception ends in
        /// CodeError with its message printed.
        /// </summary>
        public CLIExitCode Run()
        {
            // Runs before any switch is handled, including -help.
            Utils.General.CreateReportDirectories(AppConfig.ResultsLogsLocation);
            // Set by every branch that performs a real action on the loaded package; if it is
            // still false at the end, -package was given without an operation and Run throws.
            bool doesNeedConfigAction = false;

            try
            {
                CmdLineArguments Params = new CmdLineArguments();

                InitCLIParams(Params);

                if (Params.Selected(CommandLine.HELP) || Params.Selected(CommandLine.QUESTION_MARK))
                {
                    System.Console.Write(CommandLine.Help());
                    return CLIExitCode.CodePassed;
                }

                if (Params.Selected(CommandLine.VERSION))
                {
                    CommandLine.Version();
                    return CLIExitCode.CodePassed;
                }

                if (Params.Selected(CommandLine.PRINT_TESTBLOCKS_IN_TESTSET))
                {
                    System.Console.Write(TestBlocksFromTestSetPlugins());

                    return CLIExitCode.CodePassed;
                }

                // A wrong setting number ends the run with its exit code; otherwise the remaining
                // arguments are still processed.
                if (Params.Selected(CommandLine.ENABLE) || Params.Selected(CommandLine.DISABLE))
                {
                    CLIExitCode settingsCode = GetPETSSettings(Params);
                    if (settingsCode != CLIExitCode.CodePassed)
                    {
                        return settingsCode;
                    }
                }

                // List all available suts
                if (Params.Selected(CommandLine.SUTS))
                {
                    if ((ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity) == null)
                    {
                        WriteFailure(@"There is no DefaultSUT.xml in PETS root or empty");
                        return CLIExitCode.CodeError;
                    }

                    SutsList();
                    return CLIExitCode.CodePassed;
                }

                // -logspath only chooses where RunTests writes the spreadsheet and HTML logs, so
                // it is rejected when neither of those switches is present.
                if (Params.Selected(LOGS_PATH) && !Params.Selected(SPREADSHEET_LOG) && !Params.Selected(HTML_LOG))
                {
                    WriteFailure("\n-logspath goes with -htmllog or -spreadsheet");

                    return CLIExitCode.CodeError;
                }

                // Displays SUT info - FW version, ME driver, LAN/WLAN driver version
                if (Params.Selected(SUTINFO))
                {
                    // The SUT named by -sutselect is required here; when the lookup returns null,
                    // Run stops with CodeError. The same check guards -testconn, -testmeconn,
                    // -getdeepsx and -sutsettings.
                    SystemEntity systemEntity = ConfigRepository.GetEntityByName(Params[SUT_SELECT]);
                    if (systemEntity == null)
                    {
                        WriteFailure($"\nSUT \"{Params[SUT_SELECT]}\" was not found. make sure to enter a case sensitive SUT name\r\n (as shown while using -suts argument)\n");
                        return CLIExitCode.CodeError;
                    }

                    SutInfo(systemEntity);
                    return CLIExitCode.CodePassed;
                }

                if (Params.Selected(TESTCONNECTIVITY))
                {
                    SystemEntity systemEntity = ConfigRepository.GetEntityByName(Params[SUT_SELECT]);
                    if (systemEntity == null)
                    {
                        WriteFailure($"\nSUT \"{Params[SUT_SELECT]}\" was not found. make sure to enter a case sensitive SUT name\r\n (as shown while using -suts argument)\n");
                        return CLIExitCode.CodeError;
                    }

                    WriteSubName(" Test connectivity with Local Agent:");
                    WriteSubName(" ==================================");
                    return TestConnectivity(systemEntity);
                }

                if (Params.Selected(TESTMECONNECTIVITY))
                {
                    SystemEntity systemEntity = ConfigRepository.GetEntityByName(Params[SUT_SELECT]);
                    if (systemEntity == null)
                    {
                        WriteFailure($"\nSUT \"{Params[SUT_SELECT]}\" was not found. make sure to enter a case sensitive SUT name\r\n (as shown while using -suts argument)\n");
                        return CLIExitCode.CodeError;
                    }

                    WriteSubName(" Test ME connectivity:");
                    WriteSubName(" ====================");
                    return TestMEConnectivity(systemEntity);
                }

                if (Params.Selected(GETDEEPSX))
                {
                    SystemEntity systemEntity = ConfigRepository.GetEntityByName(Params[SUT_SELECT]);
                    if (systemEntity == null)
                    {
                        WriteFailure($"\nSUT \"{Params[SUT_SELECT]}\" was not found. make sure to enter a case sensitive SUT name\r\n (as shown while using -suts argument)\n");
                        return CLIExitCode.CodeError;
                    }

                    WriteSubName(" Get DeepSx configuration from SUTs bios:");
                    WriteSubName(" =======================================");
                    return GetDeepSxConfig(systemEntity);
                }

                // After a successful import the updated SUT list is printed; a failed import has
                // already printed its reason inside ImportSUT.
                if (Params.Selected(SUTIMPORT))
                {
                    if (ImportSUT(Params[SUTIMPORT]))
                    {
                        System.Console.WriteLine("Import process succeeded\n");
                        SutsList();
                        return CLIExitCode.CodePassed;
                    }
                    return CLIExitCode.CodeError;
                }

                if (Params.Selected(CommandLine.SUTSETTINGS))
                {
                    System.Console.WriteLine();

                    SystemEntity systemEntity = ConfigRepository.GetEntityByName(Params[SUT_SELECT]);
                    if (systemEntity == null)
                    {
                        WriteFailure("\nSUT \"" + Params[SUT_SELECT] + "\" was not found. \r\nMake sure to enter a case sensitive SUT name\r\n (as shown while using -suts argument)\n");
                        return CLIExitCode.CodeError;
                    }

                    return SutParamsList(systemEntity);
                }

                // Without -package, the switches that act on a package (tests, teststeps, runtest,
                // runsubtest, run, sutselect) are rejected. The SUT-only switches named in the
                // outer test have each already returned above.
                if (!Params.Selected(CommandLine.PACKAGE_FILE) &&
                    !Params.Selected(CommandLine.SUTINFO) &&
                    !Params.Selected(TESTMECONNECTIVITY) &&
                    !Params.Selected(TESTCONNECTIVITY) &&
                    !Params.Selected(CommandLine.SUTSETTINGS) &&
                    !Params.Selected(GETDEEPSX))
                {
                    if (Params.Selected("SutEntity") ||
                        Params.Selected(CommandLine.PRINT_TESTCASES) ||
                        Params.Selected(CommandLine.PRINT_TESTBLOCKS_IN_TESTCASE) ||
                        Params.Selected(CommandLine.RUN_TESTCASE) ||
                        Params.Selected(CommandLine.RUN_SUBTEST) ||
                        Params.Selected(CommandLine.RUN_ALL_TESTCASES) ||
                        Params.Selected(SUT_SELECT))
                    {
                        WriteFailure("\nPackage file argument is missing for the requested operation");
                        return CLIExitCode.CodeError;
                    }
                }

                if (Params.Selected(CommandLine.PACKAGE_FILE))
                {

                    // The SUT is looked up before the package path is resolved, because a bare
                    // package file name is resolved inside a folder chosen by SUT type. It becomes
                    // the selected SUT, which the steps and the report use.
                    SystemEntity systemEntity = ConfigRepository.GetEntityByName(Params[SUT_SELECT]);
                    if (systemEntity != null)
                    {
                        ConfigRepository.ChangeSelectedEntity(EntityRole.SUT, systemEntity);
                    }

                    // The package value is kept as given; CheckPackage may rewrite it into a path
                    // under the SUT-type packages folder before loading.
                    _xmlInputFilename = Params[CommandLine.PACKAGE_FILE];

                    CheckPackage(systemEntity);

                    System.Console.Write("\nLoading package file {0}\n", _xmlInputFilename);
                    LoadConfigXmlFile(systemEntity);

                    if (TestCaseManager.Instance.HasSomeHiddenTestItems)
                    {
                        WriteWarning("\nSome tests / steps were hidden from the package since they are not applicable for the current SUT.\nHidden tests/steps in the package\n");
                    }

                    // -tests prints the list and ends the run unless -run is also given, in which
                    // case processing continues below.
                    if (Params.Selected(CommandLine.PRINT_TESTCASES))
                    {
                        doesNeedConfigAction = true;
                        LoadedTestCasesList();

                        if (!Params.Selected(CommandLine.RUN_ALL_TESTCASES))
                        {
                            return CLIExitCode.CodePassed;
                        }
                    }

                    // -teststeps prints the steps of the named test and always ends the run.
                    if (Params.Selected(PRINT_TESTBLOCKS_IN_TESTCASE))
                    {
                        doesNeedConfigAction = true;

                        ITestCase tc = TestCaseManager.Instance.GetTestCase(Params[PRINT_TESTBLOCKS_IN_TESTCASE]);

                        TestBlocksInTestCase(tc);
                        return CLIExitCode.CodePassed;
                    }

                    // With a package, -sutselect also prints the SUT's settings before anything
                    // runs; an unknown name stops here with CodeError.
                    if (Params.Selected(CommandLine.SUT_SELECT))
                    {
                        System.Console.WriteLine("\nLoading settings of Device under Test {0} : \n", Params[SUT_SELECT]);

                        if (systemEntity == null)
                        {
                            WriteFailure($"\nSUT \"{Params[SUT_SELECT]}\" was not found. make sure to enter a case sensitive SUT name\r\n (as shown while using -suts argument)\n");
                            return CLIExitCode.CodeError;
                        }

                        SutParamsList(systemEntity);
                    }

                    // Any run switch needs -sutselect, while the listing switches handled above do
                    // not.
                    if (!Params.Selected(CommandLine.SUT_SELECT))
                    {
                        if (Params.Selected(RUN_TESTCASE) || Params.Selected(RUN_SUBTEST) || Params.Selected(RUN_ALL_TESTCASES))
                        {
                            WriteFailure("\nSUT selection argument is missing for the requested operation");
                            WriteFailure(string.Format("\nExpected : -{0} <SUT name> (as shown while using -suts argument)", SUT_SELECT));
                            return CLIExitCode.CodeError;
                        }
                    }

                    // The default failure behaviour is to inherit the value from the YML so this argument overrides it
                    if (Params.Selected(FAILURE_BEHAVIOUR))
                    {
                        try
                        {
                            // The flag is set before the checks below, but every rejection returns
                            // CodeError, so a rejected value never reaches a test.
                            FailureBehaviour = ParseFailureBehaviour(Params[FAILURE_BEHAVIOUR]);
                            FailureBehaviourDetermined = true;

                            // Rejected combinations: Manual for any run, NextSubTest or NextTest
                            // for a subtest run, and NextTest for a single-test run; every other
                            // value goes to each test unchanged.
                            if (FailureBehaviour == TestItemFailureBehavior.Manual)
                            {
                                WriteFailure("Manual failure behavior is not supported in CLI");
                                return CLIExitCode.CodeError;
                            }

                            if (Params.Selected(RUN_SUBTEST) && (FailureBehaviour == TestItemFailureBehavior.NextSubTest || FailureBehaviour == TestItemFailureBehavior.NextTest))
                            {
                                WriteFailure("NextSubTest & NextTest failure behaviors are not supported for running a subtest");
                                return CLIExitCode.CodeError;
                            }
                            if (Params.Selected(RUN_TESTCASE) && (FailureBehaviour == TestItemFailureBehavior.NextTest))
                            {
                                WriteFailure("NextTest failure behavior is not supported for running a test");
                                return CLIExitCode.CodeError;
                            }
                        }
                        catch
                        {
                            // Enum.Parse throws for any name outside TestItemFailureBehavior, and
                            // the catch turns that into this list and CodeError.
                            WriteFailure("\nFailure behavior entered is not supported it must be one of the following:\nNextStep, NextSubTest, NextIteration, NextTest, Stop, Manual, Inherit");
                            return CLIExitCode.CodeError;
                        }
                    }

                    // The default repeat value is to inherit the value from the YML so this argument overrides it
                    if (Params.Selected(REPEAT))
                    {
                        // A value such as "-1" or "abc" fails TryParse and ends the run; "0" is
                        // accepted and passed on as the loop count.
                        if (!ParseInt(Params[REPEAT], out RepeatTest))
                        {
                            WriteFailure("Repeat must be a number");
                            return CLIExitCode.CodeError;
                        }
                        RepeatTestDetermined = true;
                    }

                    // All three run switches go to RunTests, which checks the same switches in the
                    // order runtest, runsubtest, run.
                    if (Params.Selected(RUN_TESTCASE))
                    {
                        return RunTests(ref doesNeedConfigAction, Params, systemEntity);
                    }

                    if (Params.Selected(RUN_SUBTEST))
                    {
                        return RunTests(ref doesNeedConfigAction, Params, systemEntity);
                    }

                    if (Params.Selected(RUN_ALL_TESTCASES))
                    {
                        return RunTests(ref doesNeedConfigAction, Params, systemEntity);
                    }

                    if (Params.Selected(PRINT_TESTBLOCKS_IN_TESTCASE))
                    {
                        doesNeedConfigAction = true;

                        ITestCase tc = TestCaseManager.Instance.GetTestCase(Params[PRINT_TESTBLOCKS_IN_TESTCASE]);

                        TestBlocksInTestCase(tc);
                    }

                    // Reached only when no operation returned earlier. For example, "-package
                    // p.xml -sutselect S" prints the SUT settings and then throws here, which ends
                    // in CodeError.
                    if (!doesNeedConfigAction)
                    {
                        throw new Exception(String.Format("-{0} must be followed by operation, view usage.", CommandLine.PACKAGE_FILE));
                    }
                }

                return CLIExitCode.CodePassed;
            }
            catch (CmdLineArguments.Exception e)
            {
                // Parse errors show the usage text after the message; any other exception only
                // prints its message.
                WriteFailure(string.Format("{0}\n", e.Message));
                System.Console.WriteLine(USAGE);
                return CLIExitCode.CodeError;
            }
            catch (Exception ex)
            {
                WriteFailure("Fail to Run\n");
                WriteFailure(string.Format("Error : {0}\n", ex.Message));
                return CLIExitCode.CodeError;
            }
        }

        /// <summary>
        /// Handles -enable and -disable with a setting number: 1 switches the FWSTS data collection
        /// setting and 2 the verify-platform-devices step. The setting is saved to the user
        /// settings in both the changed and already-set cases, so it persists for later runs. When
        /// both switches are given only -enable is handled, and any other number returns CodeError.
        /// </summary>
        private static CLIExitCode GetPETSSettings(CmdLineArguments Params)
        {
            if (Params.Selected(ENABLE))
            {
                switch (Params[ENABLE])
                {
                    //CheckFWSTSDataCollection
                    case "1":
                        if (Power.Properties.Settings.Default.CheckFWSTSDataCollection == true)
                        {
                            System.Console.Write(" Include FWSTS Data Collection - Already Enabled\n");
                        }
                        else
                        {
                            Power.Properties.Settings.Default.CheckFWSTSDataCollection = true;
                            System.Console.Write(" Include FWSTS Data Collection - Enabled\n");

                        }
                        Power.Properties.Settings.Default.Save();
                        break;
                    //RunVerifyPlatformDevicesTestStep
                    case "2":
                        if (Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep == true)
                        {
                            System.Console.Write(" Run Verify Platform Devices Test Step - Already Enabled");
                        }
                        else
                        {
                            Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep = true;
                            System.Console.Write(" Run Verify Platform Devices Test Step - Enabled");
                        }
                        Utils.Properties.Settings.Default.Save();
                        break;
                    default:
                        WriteFailure(string.Format("Add a valid number - {0} not valid\n1: is for Include FWSTS Data Collection\n2: is for Run Verify Platform Devices Test Step", Params[ENABLE]));
                        return CLIExitCode.CodeError;
                }
            }
            else if (Params.Selected(DISABLE))
            {
                switch (Params[DISABLE])
                {
                    //CheckFWSTSDataCollection
                    case "1":
                        if (Power.Properties.Settings.Default.CheckFWSTSDataCollection == false)
                        {
                            System.Console.Write(" Include FWSTS Data Collection - Already Disabled\n");
                        }
                        else
                        {
                            Power.Properties.Settings.Default.CheckFWSTSDataCollection = false;
                            System.Console.Write(" Include FWSTS Data Collection - Disabled\n");
                        }
                        Power.Properties.Settings.Default.Save();
                        break;
                    //RunVerifyPlatformDevicesTestStep
                    case "2":
                        if (Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep == false)
                        {
                            System.Console.Write(" Run Verify Platform Devices Test Step - Already Disabled");
                        }
                        else
                        {
                            Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep = false;
                            System.Console.Write(" Run Verify Platform Devices Test Step - Disabled");
                        }
                        Utils.Properties.Settings.Default.Save();
                        break;
                    default:
                        WriteFailure(string.Format("Add a valid number - {0} not valid\n1: is for Include FWSTS Data Collection\n2: is for Run Verify Platform Devices Test Step", Params[DISABLE]));
                        return CLIExitCode.CodeError;
                }
            }

            return CLIExitCode.CodePassed;
        }

        /// <summary>
        /// Rewrites a bare package name such as "Foo.xml", for which Path.GetDirectoryName returns
        /// an empty string, into a path in the Packages folder next to the executable, inside the
        /// subfolder PackagesManager picks for the SUT. Names that include a directory are left as
        /// given.
        /// </summary>
        private void CheckPackage(SystemEntity systemEntity)
        {

            if (string.IsNullOrEmpty(Path.GetDirectoryName(_xmlInputFilename)))
            {
                APSCommon.General.PlatformVersion platformVersion = APSCommon.General.PlatformVersion.Unknown;
                PlatformSize platformSize = PlatformSize.Unknown;
                // TXE and simple SUTs, and a null SUT, keep Unknown for both version and size;
                // only an MeEntity supplies them.
                if (systemEntity is TxeEntity || systemEntity is SimpleEntity)
                {

                }
                else if (systemEntity is MeEntity)
                {
                    platformVersion = ((MeEntity)systemEntity).SystemBlock.PlatformData.Platform;
                    platformSize = ((MeEntity)systemEntity).MeBlock.MEPlatformSize;
                }

                string startupFolder = Application.StartupPath;
                string packagesPath = Path.Combine(startupFolder, @"Packages");

                string sutTypePackagesPath = PackagesManager.Instance.GetSelectSUTPackagesFolderPath(packagesPath, systemEntity, platformVersion, platformSize);
                _xmlInputFilename = Path.Combine(sutTypePackagesPath, _xmlInputFilename);
            }
        }

        /// <summary>
        /// Reads the SUT's low-power policy and power source through the remote agent and stores
        /// them in its LowPower settings with LowPowerEnabled set to BIOS. It then saves the SUTs
        /// file and prints both values. Any exception returns CodeError with the message.
        /// </summary>
        private static CLIExitCode GetDeepSxConfig(SystemEntity systemEntity)
        {
            try
            {
                PETSServicesClient agentService = new PETSServicesClient(systemEntity, null, null);

                if (agentService.IsAgentServiceAvailable(2000, 10))
                {
                    agentService.Using<IMeInfo>(proxy =>
                    {
                        LowPowerPolicy savedLowPowerPolicy = RemoteSutInformation.GetPowerSettings(systemEntity, out PowerDataStructure.PowerSource powerSource, systemEntity.SystemBlock.PlatformData.PlatformID, systemEntity.SystemBlock.PlatformData.PlatformType);
                        systemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.BIOS;
                        systemEntity.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios = savedLowPowerPolicy;
                        systemEntity.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy = powerSource;

                        // The save happens inside the proxy callback, so the file is written only
                        // after the read has succeeded.
                        ConfigXmlUtils.SaveConfiguration(ConfigRepository, AppConfig.SutsFile);
                        System.Console.WriteLine(" Low Power Policy In Bios: {0}\n Low Power Source Policy: {1}", savedLowPowerPolicy, powerSource.ToString());
                    });
                }
            }
            catch (System.Exception ex)
            {
                WriteFailure($"\nError: Can't get DeepSx configuration from SUT's BIOS: {ex.Message}");
                return CLIExitCode.CodeError;
            }
            return CLIExitCode.CodePassed;
        }

        /// <summary>
        /// Runs the requested test, subtest or whole package and writes the logs. The order
        /// matters: the power provider must initialize, then the manager is reset and the handlers
        /// hooked, and the report is created before any test runs. Returns CodePassed or CodeFailed
        /// from the run, and CodeError for setup or lookup failures.
        /// </summary>
        private CLIExitCode RunTests(ref bool neededConfigAction, CmdLineArguments Params, SystemEntity systemEntity)
        {
            if (!InitPowerProvider(systemEntity))
            {
                return CLIExitCode.CodeError;
            }

            TestCaseManager.Instance.Reset();
            TestCaseManager.Instance.EventUtils.TestStart += OnTestCaseStarted;
            TestCaseManager.Instance.EventUtils.TestEnd += OnTestCaseEnded;
            TestCaseManager.Instance.EventUtils.StepStart += OnTestStepStart;
            TestCaseManager.Instance.EventUtils.StepEnd += OnTestStepEnd;

            CreateEmptyLogForPacakge();

            bool passed = false;
            // Marks the package operation as handled for Run, whatever the outcome below.
            neededConfigAction = true;

            if (Params.Selected(RUN_TESTCASE))
            {
                ITestCase tc = TestCaseManager.Instance.GetTestCase(Params[RUN_TESTCASE]);

                if (tc == null)
                {
                    System.Console.WriteLine(@"The requested test : {0}, can not be found." + '\n' +
                        " Please enter the (case sensitive) test name", Params[RUN_TESTCASE]);
                    return CLIExitCode.CodeError;
                }

                System.Console.WriteLine();

                passed = RunTestCase(tc, true);
            }
            else if (Params.Selected(RUN_SUBTEST))
            {
                // null if test is not supplied
                if (Params[TESTCASE] == null)
                {
                    System.Console.WriteLine(@"The requested test : {0}, can not be found." + '\n' +
                        " Please enter the (case sensitive) test case name", Params[TESTCASE]);
                    return CLIExitCode.CodeError;
                }

                ITestCase tc = TestCaseManager.Instance.GetTestCase(Params[TESTCASE]);
                if (tc == null)
                {
                    WriteFailure($"\nThe requested test : {Params[TESTCASE]}, can not be found.\nPlease enter the (case sensitive) test name");
                    return CLIExitCode.CodeError;
                }

                // Copies the step references into a list for the index searches; the step objects
                // themselves are shared, so clearing RunTest below changes the test's own steps.
                List<ILogicTestBlock> testblocks = new List<ILogicTestBlock>(tc.TestBlocks);

                // PrepareSubtestIndexCLI fills SubTestIndexCLI, which the code below treats as the
                // ascending start indexes of the subtests within testblocks.
                TestCaseManager.Instance.PrepareSubtestIndexCLI(testblocks);
                List<int> subsIndexs;
                subsIndexs = TestCaseManager.Instance.SubTestIndexCLI;

                // Find the subtest
                int subtestIndex = testblocks.ToList().FindIndex(x => x.SubTestName == Params[RUN_SUBTEST]);
                if (subtestIndex == -1)
                {
                    WriteFailure($"\nThe requested subtest : {Params[RUN_SUBTEST]}, can not be found.\nPlease enter the (case sensitive) subtest name");
                    return CLIExitCode.CodeError;
                }

                // Determine the final index
                int finalIndex = 0;

                // The subtest runs from its first step up to the step before the next subtest
                // start, or to the last step when it is the final subtest. Example: 10 steps with
                // starts [0, 3, 7] and the subtest at 3 give the range 3..6, so steps 0-2 and 7-9
                // are deselected; a subtest at 7 runs 7..9.
                int indexOfSubtestInList = subsIndexs.ToList().FindIndex(x => x == subtestIndex);

                if (indexOfSubtestInList == (subsIndexs.Count - 1))
                {
                    finalIndex = testblocks.Count - 1;
                }
                else
                {
                    finalIndex = subsIndexs[indexOfSubtestInList + 1] - 1;
                }

                int index = 0;
                foreach (ILogicTestBlock testStep in testblocks)
                {
                    // RunTest is only cleared outside the range; steps inside keep their package
                    // selection, so an unselected step there stays skipped.
                    if ((index < subtestIndex) || index > finalIndex)
                    {
                        testStep.RunTest = false;
                    }
                    index++;
                }
                System.Console.WriteLine("\nSubtest: {0}", Params[RUN_SUBTEST]);

                passed = RunTestCase(tc, true);
            }
            else if (Params.Selected(CommandLine.RUN_ALL_TESTCASES))
            {
                ITestCase[] ltc = TestCaseManager.Instance.TestCases;
                System.Console.WriteLine("\nRunning all the tests:");
                System.Console.WriteLine("===========================");
                passed = RunAllTestCases(ltc);
            }
            else
            {
                System.Console.WriteLine("Command line only run a test case or a subtest or full package");
                return CLIExitCode.CodeError;
            }

            System.Console.WriteLine("Report name:" + _report.DirectoryName);
            // The default log folder is the report's own directory under the results location;
            // -logspath replaces it and is created when missing.
            string reportDirectory = Path.Combine(AppConfig.ResultsLogsLocation, _report.DirectoryName);

            string logPath = reportDirectory;

            if (Params.Selected(LOGS_PATH))
            {
                logPath = Params[LOGS_PATH];
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
            }
            if (Params.Selected(SPREADSHEET_LOG))
            {
                _report.PackagesResultOutputPath = logPath;
                _report.GenerateExcelReport();
                System.Console.WriteLine("\nSpreadsheet log was generated in path: {0}", logPath);
            }
            if (Params.Selected(HTML_LOG))
            {
                // The HTML file is built from the report directory and named after the report, as
                // <log folder>/<report name>.htm.
                string htmlPath = Path.Combine(logPath, $@"{_report.DirectoryName}.htm");
                _report.GenerateHTMLReport(reportDirectory, htmlPath);
                System.Console.WriteLine("\nHTML log was generated in path: {0}", logPath);
            }
            // Closing comes after both optional logs are generated, and the handlers are removed
            // only after that.
            _report.CloseReport();
            PackageReportName = _report.DirectoryName;

            System.Console.WriteLine("\nDone\n");

            TestCaseManager.Instance.EventUtils.TestStart -= OnTestCaseStarted;
            TestCaseManager.Instance.EventUtils.TestEnd -= OnTestCaseEnded;
            TestCaseManager.Instance.EventUtils.StepStart -= OnTestStepStart;
            TestCaseManager.Instance.EventUtils.StepEnd -= OnTestStepEnd;

            if (passed)
            {
                return CLIExitCode.CodePassed;
            }
            else
            {
                return CLIExitCode.CodeFailed;
            }
        }

        /// <summary>
        /// Checks that the ME can be reached by opening an AMT connection to the ME's default
        /// address and asking for its FQDN; when the host has a wireless network, the ME WLAN
        /// address is probed the same way. Any exception prints Failed and returns CodeError, and a
        /// SUT without an ME block returns CodeError with no output.
        /// </summary>
        private static CLIExitCode TestMEConnectivity(SystemEntity systemEntity)
        {
            try
            {
                if (systemEntity != null)
                {
                    MeBlock meBlock = systemEntity?.Blocks?.GetBlock(typeof(MeBlock)) as MeBlock;
                    if (meBlock != null)
                    {

                        using (IAMTInstance testMEPassed = AMTInstanceFactory.CreateEX(MEBlockExtension.GetConnectionEx(meBlock, meBlock?.Networks?.Default?.Address, false)))
                        {
                            testMEPassed.GeneralInfo.GetFQDN(FQDN.FullyQualifiedDNSName);
                            System.Console.WriteLine("   Test ME connectivity - {0}: Succeeded", systemEntity.SystemBlock.OsData.HostNetworks.Default?.NetworkInterface);

                            if (systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
                            {
                                IAMTInstance myAMT = AMTInstanceFactory.CreateEX(MEBlockExtension.GetConnectionEx(meBlock, meBlock.Networks.Wireless.Address, false));
                                myAMT.GeneralInfo.GetFQDN(FQDN.FullyQualifiedDNSName);
                                System.Console.WriteLine("   Test ME connectivity - WLAN: Succeeded");
                                myAMT.Dispose();
                            }

                            return CLIExitCode.CodePassed;
                        }
                    }
                }
                return CLIExitCode.CodeError;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("   Test ME connectivity: Failed - {0}", ex.Message);
                return CLIExitCode.CodeError;
            }
        }

        /// <summary>
        /// Pings the SUT's LAN host address and, when one is configured, its WLAN address. Only if
        /// the LAN ping answered does it then check that the local agent service responds and that
        /// the agent's version equals this application's ProductVersion.
        /// </summary>
        private static CLIExitCode TestConnectivity(SystemEntity systemEntity)
        {
            string laMachineIP = string.Empty;

            bool isSUCPinged = false;
            bool isLAPinged = false;
            bool isLAConnected = isSUCPinged = isLAPinged;
            bool isLAVersionMatches = isSUCPinged = isLAPinged;

            try
            {
                NetworkDetails lanHostNetwork = systemEntity.SystemBlock.OsData.HostNetworks.Default;
                if (lanHostNetwork != null)
                {
                    laMachineIP = lanHostNetwork.Address;
                    isLAPinged = Pinger.SendPing(laMachineIP, Pinger.PingDestination.DUT);
                    System.Console.WriteLine("   Ping local agent host - {0}: {1}", lanHostNetwork.NetworkInterface, isLAPinged ? "Succeeded" : "Failed");
                }

                if (systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null)
                {
                    isSUCPinged = Pinger.SendPing(systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Address, Pinger.PingDestination.DUT);
                    System.Console.WriteLine("   Ping local agent host - WLAN: {0}", isSUCPinged ? "Succeeded" : "Failed");
                }

                if (isLAPinged)
                {
                    PETSServicesClient agentService = new PETSServicesClient(systemEntity, null, laMachineIP);

                    if (agentService.IsAgentServiceAvailable(2000, 10))
                    {
                        isLAConnected = true;
                        System.Console.WriteLine("   Verify communication with Local Agent: Succeeded");
                        agentService.Using<IMeInfo>(proxy =>
                        {
                            string agentVersion = proxy.AgentVersion;
                            string PETSVersion = Application.ProductVersion;
                            // An exact string comparison, so any difference in the version text
                            // counts as a mismatch.
                            if (agentVersion == PETSVersion)
                            {
                                isLAVersionMatches = true;
                            }
                            else
                            {
                                isLAVersionMatches = false;
                            }
                            System.Console.WriteLine("   Local Agent version matches to PETS version: {0}", agentVersion == PETSVersion ? "Succeeded" : "Failed");
                        });
                    }
                }

                // When the LAN ping fails the agent checks never run, so both agent lines are
                // printed as Failed here.
                if (!isLAPinged || !isLAConnected)
                {
                    System.Console.WriteLine("   Verify communication with Local Agent: Failed");
                    System.Console.WriteLine("   Local Agent version matches to PETS version: Failed");
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return CLIExitCode.CodeError;
            }

            // CodePassed requires all of these: a successful LAN ping, a WLAN ping that answered
            // when a WLAN network is configured, a connected agent, and a matching version.
            if ((isLAPinged && (systemEntity.SystemBlock.OsData.HostNetworks.Wireless == null || isSUCPinged)) &&
                isLAVersionMatches && isLAConnected)
            {
                return CLIExitCode.CodePassed;
            }
            return CLIExitCode.CodeFailed;
        }

        /// <summary>
        /// Prints the SUT information text that SharedInfo builds for the entity, then saves the
        /// whole repository to the SUTs file.
        /// </summary>
        private static void SutInfo(SystemEntity systemEntity)
        {
            WriteSubName("SUT Information:");
            WriteSubName("===============");
            System.Console.WriteLine();
            System.Console.WriteLine(SPC.SharedInfo.SutInfo(systemEntity));
            ConfigXmlUtils.SaveConfiguration(ConfigRepository, AppConfig.SutsFile);
        }

        /// <summary>
        /// Imports a SUTs file into the repository, sorts the entities and saves them to _fileName,
        /// returning true on success. A missing file or too many SUTs get a fixed message. Any
        /// other error saves the repository again and prints the exception text.
        /// </summary>
        private bool ImportSUT(string fielPath)
        {
            try
            {
                bool result = ImportSUTs(fielPath);
                ConfigRepository.AllEntities.Sort();

                if (result)
                {
                    ConfigXmlUtils.SaveConfiguration(ConfigRepository, this._fileName);
                    // Rebuilds the file's security descriptor from the file's own current access
                    // rules and applies it back, on Windows only; Mono has no file access rules.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        File.SetAccessControl(this._fileName, new FileSecurity(this._fileName, AccessControlSections.Access));
                }
                else
                {
                    System.Console.WriteLine(@"Failed importing SUT . This file contains SUT configuration that mismatch with the installed extension.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                System.Text.StringBuilder st = new System.Text.StringBuilder();
                string errorMsg = ERROR_LOAD_FILE;
                // These branches are chosen by the start of the exception text, so they depend on
                // the exact wording of the import exceptions.
                if (ex.Message.StartsWith("Could not find SUTs file"))
                {
                    errorMsg = ERROR_FILE_NOT_FOUND;
                    st.Append(errorMsg);
                    WriteFailure(st.ToString());
                }
                else if (ex.Message.StartsWith("The element 'ArrayOfSut' has invalid child element 'Sut'"))
                {
                    errorMsg = ERROR_LOAD_FILE_TOO_MANY_SUTS;
                    st.Append(errorMsg);
                    WriteFailure(st.ToString());
                }
                else
                {
                    st.Append(errorMsg);
                    st.Append('\n');
                    st.Append(HandleIllegalFilesInputs(ex.Message));
                    ConfigXmlUtils.SaveConfiguration(ConfigRepository, this._fileName);
                    if (st.ToString().StartsWith("The XML SUTs file schema is wrong") || st.ToString().StartsWith("XML format error"))
                    {
                        WriteFailure(st.ToString());
                    }

                    WriteFailure($"{ex.Message}");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the start of an import error to a short reason: a schema error on the ArrayOfSut or
        /// Sut element, or a general XML document error. Any other message that ends in a newline
        /// has \r and \n trimmed at both ends, so "Bad value\r\n" becomes "Bad value"; everything
        /// else is returned unchanged.
        /// </summary>
        private static string HandleIllegalFilesInputs(string exception)
        {
            if (exception.StartsWith("The element 'ArrayOfSut' has") || exception.StartsWith("The element 'Sut' has"))
            {
                return "The XML SUTs file schema is wrong.";
            }
            if (exception.StartsWith("There is an error in XML document."))
            {
                return "XML format error.";
            }
            if (exception.EndsWith("\n"))
            {
                char[] charsToTrim = { '\n', '\r' };
                return exception.Trim(charsToTrim);
            }
            return exception;
        }

        /// <summary>
        /// Loads the file's SUTs into the shared repository; a failure comes out as an exception
        /// from Import, which ImportSUT handles.
        /// </summary>
        private static bool ImportSUTs(string filePath)
        {
            ConfigXmlUtils.Import(ConfigRepository, filePath);

            return true;
        }

        /// <summary>
        /// Builds a new FileReport named after the package and fills in its general information.
        /// Each loaded report config plugin contributes only when its EntityType accepts the
        /// selected SUT's runtime type; after that the application version, package parameters and
        /// MC info are set.
        /// </summary>
        private void CreateReport(string package)
        {
            List<IReportConfigPlugin> reportPlugins = DynamicPluginLoader.LoadPluginInstances<IReportConfigPlugin>();

            this._report = new FileReport(package, null);
            foreach (IReportConfigPlugin configPlugin in reportPlugins)
            {
                if (configPlugin.EntityType.IsAssignableFrom(SystemEntity.GetType()))
                {
                    foreach (ReportGeneralInfo info in configPlugin.GetConfigReportGeneralInfo(SystemEntity))
                    {
                        this._report.AddGeneralReportInformation(info);
                    }
                }
            }

            this._report.SetApplicationVersion(SystemEntity);
            this._report.SetPackageParametersInfo(SystemEntity);
            this._report.SetMCInfo();
        }

        /// <summary>
        /// Returns the selected SUT (the one -sutselect names), or the first one if none is
        /// selected, from the repository. Reports are built from this value.
        /// </summary>
        private static SystemEntity SystemEntity
        {
            // The 'as' cast makes this null when the entity for the SUT role is not a
            // SystemEntity.
            get { return ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity; }
        }

        // Below are definitions of both Help() USAGE included commands
        #region
        private const string USAGE = "USAGE:\r\n\n" +
            " -enable \"PETS setting No.\"\r\n" +
            " -disable \"PETS setting No.\"\r\n" +
            "  Enable/Disable PETS setting by number:\n" +
            "  1: is for Include FWSTS Data Collection\n" +
            "  2: is for Run Verify Platform Devices Test Step\n\n" +
            " -sutimport \"SUT file path\"\r\n" +
            "  Import SUT file to PETS\n\n" +
            " -suts\r\n" +
            "  List all SUTs available\n\n" +
            " -sutsettings -sutselect \"name of sut\"\r\n" +
            "  Displays the settings of the selected SUT as platform version, type, SKU, power settings, ... \n\n" +
            " -sutinfo -sutselect \"name of sut\"\r\n" +
            "  Retrieves SUT information as FW version, ME driver, LAN/WLAN driver version \n\n" +
            " -testconn -sutselect \"name of sut\"\r\n" +
            "  Test connectivity to Local Agent \n\n" +
            " -testmeconn -sutselect \"name of sut\"\r\n" +
            "  Test ME connectivity \n\n" +
            " -getdeepsx -sutselect \"name of sut\"\r\n" +
            "  Get DeepSx configuration from SUT's bios \r\n" +
            "  Note: DeepSx configuration will be saved in SUT and Deepsx option will be enabled \n\n" +
            " -package \"package file path\" -tests\r\n" +
            "  Displays all tests in the package\n\n" +
            " -package \"package file path\" -teststeps \"test name\"\r\n" +
            "  Displays all test steps in selected test\n\n" +
            " -package \"package file path\" -tests -sutselect \"name of sut\" -run\r\n" +
            "  Run all tests in within the defined package\n\n" +
            " -package \"package file path\" -sutselect \"name of sut\" -runtest \"test name\"\r\n" +
            "  Run test steps within the defined package for a specific test case\n\n" +
            " -package \"package file path\" -sutselect \"name of sut\" -testcase \"test name\" -runsubtest \"sub test name\"\r\n" +
            "  Run sub test within the defined package for a specific test case\n\n" +
            "  For generating a spreadsheet or html logs use following with running Package/Test/SubTest arguments:\n" +
            " -htmllog\n" +
            " -spreadsheet\n" +
            "  For selecting logs path: -logspath \"logs file path\" otherwise it will put logs in the default folder under PETS directory\n\n" +
            "  For running a Package/Test/SubTest arguments supported are:\n" +
            " -repeat \"number of times to run the test\" \n" +
            " -failurebehavior \"behavior when test fail\"\r\n" +
            "  Failure behavior supported are:\n" +
            "  NextStep, NextSubTest, NextIteration, NextTest, Stop, Inherit\n\n";

        #endregion
    }
}
