/*
 * Runs one test step from a test-set plugin and records its outcome. The step runs either
 * in-process through TestSetPluginsManager or on the SUT through a RemoteTestSetPluginManager.
 * Exec is the entry point. It first evaluates the optional condition in NeedToSkip, then builds
 * the parameter list in GenerateParamListForExec by layering plugin defaults, package, parent test
 * case and step values and resolving macros, context and config entities. It then raises start
 * events, optionally runs an APS power logger, and dispatches through _testBlockExec. Its finally
 * block collects operator notes and merges power logs before the end event. Abort and Pause change
 * CurrentStatus and drop the remote connection, and Exec reads that status afterwards. Parameter
 * merging runs under _parametersLock.
 */
using APSCommon.General;

using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;

using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;

using PackagesManagerLib;

using PowerDataStructure;

using RemoteUtils;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Text;
using System.Threading;

using TestCasesLib.Evaluator;
using TestCasesLib.Evaluator.Interfaces;

using TestSetPluginsInterface;

using Utils;
using Utils.Exceptions;
using Utils.GlobalParameter;
using Utils.ParametersConfiguration;
using Utils.ResultsLog;

using UtilsInterfaces;

namespace TestCasesLib
{
    public class LogicTestBlock : TestItem, ILogicTestBlock, ITestItem
    {
        #region Fields
        /// <summary>
        /// Records logger created as a RecordsLogger in the constructor. The in-process path passes
        /// it by ref to the plugin manager. The agent path overwrites its records with the ones
        /// returned from the SUT. RaiseEndStepEvent sends a copy of its records with the end event.
        /// </summary>
        protected IResultLogger _logger;
        /// <summary>
        /// A new instance is created on every local-agent Exec. It is kept in a field so that Abort
        /// and Pause can call AbortConnection on the connection in use. The field stays set after
        /// Exec returns.
        /// </summary>
        protected RemoteTestSetPluginManager _RemoteTestSetPluginManager;
        private delegate void myDelegate();
        /// <summary>
        /// Static log4net logger shared by every instance. Most verbose calls are guarded by
        /// IsDebugEnabled.
        /// </summary>
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(LogicTestBlock));
        /// <summary>
        /// Parsed form of Condition. When it is null the step always runs, because NeedToSkip
        /// returns false at once.
        /// </summary>
        private IEvalConditionItem _condition = null;
        /// <summary>
        /// Name of the service that ServiceAbort stops and then starts again on the SUT.
        /// </summary>
        private const string AGENT_SERVICE_NAME = "PETSLocalAgent";
        //Added for delays after transition
        private readonly int GrantlyDelay = 10000; //10 secs
        /// <summary>
        /// Used only on the agent path in _testBlockExec, after host-wake and reset steps.
        /// </summary>
        private readonly int HostWakeDelay = 20000; //20 secs
        /// <summary>
        /// Used by AddDelayAfterPowerTransition when the step name is exactly "G3".
        /// </summary>
        private readonly int G3Delay = 30000; //30 secs
        #endregion

        #region Properties
        /// <summary>
        /// Plugin and step name joined with a dot, e.g. TestSetPlugin "Power" and Name "G3" give
        /// "Power.G3". This is the key for every GetTestBlockInfo lookup in this class.
        /// </summary>
        public string Fullname
        {
            get { return String.Format("{0}.{1}", TestSetPlugin, Name); }
        }

        /// <summary>
        /// Trimmed by the constructor, so the Fullname key carries no surrounding spaces.
        /// </summary>
        public string TestSetPlugin { get; protected set; }

        public IResultLogger Logger
        {
            get { return _logger; }
            private set { _logger = value; }
        }

        /// <summary>
        /// When true, _testBlockExec negates the plugin result, so a failing step counts as a pass.
        /// Exec then logs which of the two cases happened.
        /// </summary>
        public bool Inverted { get; set; }
        public string SuccessCriterion { get; set; }
        /// <summary>
        /// When true, Exec stores every parameter whose type is not a Config type in
        /// TestStepCommunicator, keyed by parameter name and step name. Later steps read these
        /// values through "!GetValue(" in GenerateParamListForExec.
        /// </summary>
        public bool SaveAllParametersForNextSteps { get; set; }
        /// <summary>
        /// Supplies parent-level parameter values in GenerateParamListForExec and
        /// GetEditableParameters. It also supplies the loop iteration for NeedToSkip.
        /// </summary>
        public ITestCase Parent { get; set; }
        /// <summary>
        /// Selects the remote path: Exec builds a RemoteTestSetPluginManager and _testBlockExec
        /// calls the agent instead of the in-process plugin manager.
        /// </summary>
        public bool UseLocalAgent { get; set; }

        public bool ExecuteInLocalUserSession { get; set; }

        public StepType TestStepType { get; set; }
        public string ConditionSkipBehavior { get; set; }
        /// <summary>
        /// The getter returns the original condition text. Setting null clears the condition. Any
        /// other value is parsed as an OrExpression and validated, and an invalid string is written
        /// to the debug log and the ConditionException is rethrown to the caller.
        /// </summary>
        public string Condition
        {
            get
            {
                return _condition == null ? null : _condition.Input;
            }
            set
            {
                if (value == null)
                {
                    _condition = null;
                    return;
                }

                try
                {
                    _condition = new OrExpression(value);
                    if (_condition.Validate() == false)
                    {
                        throw new Utils.Exceptions.ConditionException("Invalid Condition String", value);
                    }
                }
                catch (Utils.Exceptions.ConditionException e)
                {
                    e.ReportToDebugLog(_debugLog);
                    throw;
                }
            }
        }

        /// <summary>
        /// Works out whether the step is manual. Without block info it returns false. When the info
        /// has no Type, the answer is the info's Manual flag. When the block type implements
        /// IManualOrAutomatedTeststep, the answer is its IsManual after this step's parameters have
        /// been applied. Otherwise it falls back to the info's Manual flag.
        /// </summary>
        public override bool Manual
        {
            get
            {
                TestBlockInfo testBlockInfo = TestSetPluginsManager.Me.GetTestBlockInfo(Fullname);

                if (testBlockInfo != null)
                {
                    if (testBlockInfo.Type == null)
                    {
                        return testBlockInfo.Manual;
                    }

                    // GetUninitializedObject runs no constructor and leaves fields at zero or
                    // null. IsManual can therefore depend only on the parameters that are set
                    // next.
                    ITestBlock testBlock = (ITestBlock)FormatterServices.GetUninitializedObject(testBlockInfo.Type);
                    if (testBlock != null && testBlock is IManualOrAutomatedTeststep)
                    {
                        TestSetPluginsManager.Me.SetTestBlockParameters(ref testBlock, _parameters, false);

                        return (testBlock as IManualOrAutomatedTeststep).IsManual;
                    }
                    else if (testBlockInfo != null)
                    {
                        return testBlockInfo.Manual;
                    }
                }
                return false;
            }
        }

        private bool _prerequisitesMistmatch;
        private string _prerequisitesRaw;
        /// <summary>
        /// Plain stored flag and raw text. This class keeps them but does not read them.
        /// </summary>
        public bool PrerequisitesMistmatch {
            get { return _prerequisitesMistmatch; }
            set { _prerequisitesMistmatch = value; }
        }

        public string PrerequisitesRaw {
            get { return _prerequisitesRaw; }
            set { _prerequisitesRaw = value; }
        }
        #region Constructors
        /// <summary>
        /// Rejects a null or whitespace plugin name and trims the rest. Each instance gets a new
        /// Guid, an empty RecordsLogger, RunTest enabled and an empty SubTestName.
        /// </summary>
        public LogicTestBlock(string testSetPlugin, string name, string desc, bool mandatory, bool useLocalAgent, IEventUtils eventUtils)
            : base(name, eventUtils)
        {
            if (string.IsNullOrWhiteSpace(testSetPlugin))
            {
                // Thrown for whitespace-only names as well as for null.
                throw new ArgumentNullException("testSetPlugin");
            }
            this.isMandatory = mandatory;
            ExecuteInLocalUserSession = false;
            UseLocalAgent = useLocalAgent;
            TestSetPlugin = testSetPlugin.Trim();
            Description = desc;
            this.Uuid = Guid.NewGuid();
            TestStepType = StepType.TEST_STEP;

            Logger = new RecordsLogger();
            _runTest = true;
            SubTestName = "";
        }

        /// <summary>
        /// Adds the parent test case and numeric ID on top of the base constructor.
        /// </summary>
        public LogicTestBlock(ITestCase parent, string testSet, string name, string desc, bool mandatory, bool useLocalAgent, int id, IEventUtils eventUtils )
            : this(testSet, name, desc, mandatory, useLocalAgent, eventUtils)
        {
            Parent = parent;
            TestStepType = StepType.TEST_STEP;
            SubTestName = "";
            ID = id;
        }

        /// <summary>
        /// Copies identity, flags and the condition text. Assigning Condition parses the text
        /// again, so the copy owns its own expression object. The chained constructor still gives
        /// it a new Uuid and an empty logger. Clone copies the remaining state.
        /// </summary>
        public LogicTestBlock(ILogicTestBlock other)
            : this(other != null ? other.Parent : null, other.TestSetPlugin, other.Name, other.Description, other.isMandatory, other.UseLocalAgent, other.ID, other.EventUtils)
        {
            TestStepType = other.TestStepType;
            FailureBehavior = other.FailureBehavior; 
            SubTestName = other.SubTestName; 
            Condition = other.Condition;
            RunTest = other.RunTest;
        }
        #endregion
        #endregion

        #region TestItem overrides
        // Exec
        public override bool Exec()
        {
            // Entry log line, paired with the exit line written just before the final return.
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.Exec()");
           
            // INPROGRESS is set first because Abort forwards to the plugin manager only in this
            // status.
            CurrentStatus = Status.INPROGRESS;
            APSInfoLogger powerlogger = null;
            // No SUT entity means the step returns false at once. No start or end event is raised
            // and IsPass is left unchanged.
            SystemEntity sutEntity = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity;
            if (sutEntity == null)
            {
                _debugLog.Error("Current System Entity is null");
                return false;
            }

            int refreshDelay = 0;
            // APS logging needs all three at once: an automated provider type, an initialized
            // provider and refresh enabled on the SUT.
            bool supportAPSRefresh = Power.PowerProviderHelper.IsAutomatedProvider(sutEntity.DeviceBlock.Aps.ProviderType) && Power.PetsPowerProvider.APSInitialized && sutEntity.DeviceBlock.Aps.APSRefreshEnabled;
            try
            {
                // Clears the manager's pause flag before this step starts.
                TestSetPluginsManager.Me.wasPaused = false;

                // A condition that mentions TCLoopIteration is evaluated only when the last
                // iteration status is true; otherwise the step runs whatever the condition says.
                // Any other condition is always evaluated.
                if (_condition != null && !string.IsNullOrEmpty(_condition.Input) && _condition.Input.Contains("TCLoopIteration"))
                {
                    // A skipped step returns the IsPass that NeedToSkip set: true when the
                    // condition is false, false when evaluating it failed.
                    if (TestCase.LastIterationStatus && NeedToSkip())
                        return IsPass;
                }
                else if (NeedToSkip())
                {
                    return IsPass;
                }

                // Built once and passed by ref, so values written back by the plugin are available
                // to SaveAllParametersForNextSteps.
                Parameters parms = GenerateParamListForExec();

                if (!string.IsNullOrEmpty(SubTestName))
                {
                    // The sub-test start event is raised only when SubTestName is non-empty. The
                    // step start event always follows.
                    EventUtils.OnSubTestStart(this, new SubTestStartEventArgs(this));
                }
                EventUtils.OnStepStart(this, new StepStartEventArgs(this));

                bool pass = false;
                if (supportAPSRefresh)
                {
                    // Takes the refresh rate from the SUT's APS settings. A value the validator
                    // rejects is replaced by APSInfoLogger.DefaultRefreshFrequency.
                    refreshDelay = sutEntity.DeviceBlock.Aps.APSRefreshFrequencyInMilliSeconds;
                    if (!Validator.ValidateAPSRefreshrate(refreshDelay.ToString()))
                    {
                        refreshDelay = APSInfoLogger.DefaultRefreshFrequency;
                    }
                    // Power is read at logger start on every platform except MTL.
                    bool readPowerOnStart = sutEntity.SystemBlock.PlatformData.Platform != PlatformVersion.MTL;
                    // Started before the step runs, so its samples cover the whole execution. It
                    // is stopped and merged into the step log in the finally block.
                    powerlogger = new APSInfoLogger(Power.PetsPowerProvider.CurrentProvider, refreshDelay, readPowerOnStart);                   
                    powerlogger.StartLogging();
                    // Gives the logger 250 ms to start before the step runs.
                    Thread.Sleep(250);//wait for APS to initalize
                }


                if (UseLocalAgent == true)
                {
                    // Marks the SUT entity as run over the local agent for the remote manager
                    // created below.
                    sutEntity.RunOverLocal = true;
                    var isOsViaWireless = false;
                    //me45 remote wake test case is not dependent on testrig interface. it default takes the wired interface
                    bool condition46 = (TestCaseManager.Instance.CurrentPacakgeFileName.ToLower().Contains("power_gating") || TestCaseManager.Instance.CurrentPacakgeFileName.ToLower().Contains("power_rst")) && Parent != null && Parent.Name.ToLower().Contains("me_pm_46");
                    // The host-network parameter is inspected only on SKUs that support wireless,
                    // either alone or together with wired.
                    if (sutEntity.SystemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS || sutEntity.SystemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY)
                    {
                        // The first parameter whose key contains "hostnetwork" in any case. When
                        // none exists, FirstOrDefault yields a default pair whose Key is null.
                        var authState = parms.FirstOrDefault(x => x.Key.ToLower().Contains("hostnetwork"));
                        if (authState.Key != null)
                        {
                            //just to mitigate the side impacts according to the use-case here we are just looking at the wireless
                            if (authState.Value.Value == NetworkInterface.WLAN.ToString())
                            {
                                isOsViaWireless = true;
                            }
                            else
                            {
                                isOsViaWireless = false;
                            }
                        }
                    }

                    // Starts from the default host address, or an empty string when no default
                    // network is configured.
                    string _hostAddrees = sutEntity.SystemBlock.OsData.HostNetworks.Default?.Address ?? String.Empty;

                    if (condition46 || isOsViaWireless)
                    {
                        _hostAddrees = sutEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                    }

                    // Stored in the field so that Abort and Pause can drop this connection while
                    // the call is running.
                    _RemoteTestSetPluginManager = new RemoteUtils.RemoteTestSetPluginManager(sutEntity , _hostAddrees);
                    pass = _testBlockExec(ref parms, Inverted, _RemoteTestSetPluginManager);
                }
                else
                {
                    pass = _testBlockExec(ref parms, Inverted, null);
                }

                // pass has already been inverted by _testBlockExec here, so true means the step
                // failed as required.
                if (Inverted)
                {
                    Logger.LogActionAndResult("Checking the result", pass ? "As required, the test step has failed" : "The test step passed, but should have failed");
                }

                // Values are saved per parameter name and step name for later steps.
                if (SaveAllParametersForNextSteps && parms != null)
                {
                    foreach (var param in parms)
                    {
                        // Skips parameters with no type and those whose type name contains
                        // "Config"; the serialized config entities are rebuilt from configuration
                        // on every run.
                        if (param.Value.ValueType != null && !param.Value.ValueType.Contains("Config"))
                        {
                            // The plugin property's type is stored with the value so that a later
                            // step can convert it back.
                            Type propertyType = TestSetPluginsManager.Me.GetTestBlockInfo(Fullname).Type.GetProperty(param.Key).PropertyType;
                            TestStepCommunicator.Me[param.Key, Name] = new TestStepCommunicator.FieldInfo(param.Value.Value, propertyType);
                        }
                    }
                }

                // COMPLETED is set only when the step was not aborted, paused, errored or skipped,
                // so those statuses survive for the caller.
                IsPass = pass;
                if(CurrentStatus != Status.ABORTING && CurrentStatus != Status.ERROR && CurrentStatus != Status.PAUSING && this.isSkip == false)
                {
                    CurrentStatus = Status.COMPLETED;
                }
            }
            catch (Exception ex)
            {
                IsPass = false;
                CurrentStatus = Status.ERROR;
                ex.ReportToDebugLog(_debugLog);

                if (_logger != null)
                {
                    // An action still waiting for its result is closed with an empty result first,
                    // so the error entry is not paired with it.
                    if (_logger.WaitingAction)
                    {
                        _logger.LogResult(string.Empty);
                    }
                    _logger.LogAction("==ERROR==");
                    string exceptionMessage = ex.Message;
                    // Appends every inner message with a blank line between them, e.g. outer "A"
                    // and inner "B" log "A\n\nB".
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        exceptionMessage += "\n\n" + ex.Message;
                    }
                    _logger.LogResult(exceptionMessage);
                }
                ex.ReportToDebugLog(_debugLog);
            }
            finally
            {
                // Operator notes are collected only when the setting is on, the step failed, and
                // none of the package, this step or the parent test case has its failure behavior
                // set to Ignore. A step without a parent is checked against the package and
                // step settings only.
                if (Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure && !IsPass 
                    && TestCaseManager.Instance.PacakgeFailureBehavior != TestItemFailureBehavior.Ignore
                    && this.FailureBehavior != TestItemFailureBehavior.Ignore 
                    && (Parent == null || Parent.FailureBehavior != TestItemFailureBehavior.Ignore))
                {
                    // Change in the logic to ignore the operator notes in case of PIGeneral.Question TS (its dialog takes the notes)
                    if(!(this.TestSetPlugin == "PIGeneral" && this.Name == "Question"))
                    {
                        // The form is created and shown on the main thread. A timer closes it
                        // after 300 seconds if the operator does nothing. ShowDialog blocks until
                        // the form closes, so notesFrm is read only afterwards.
                        TestOperatorNotesFrm notesFrm = null;
                        ThreadContextManager.RunFromMainThread(() =>
                        {
                            notesFrm = new TestOperatorNotesFrm();
                            var timer = new System.Timers.Timer();
                            timer.Elapsed += (e, p) =>
                            {
                                notesFrm.Close();
                            };

                            timer.Interval = 300 * 1000; //300 SECONDS = 5 Minute
                            timer.Enabled = true;
                            notesFrm.ShowDialog();

                        });

                        // Empty notes are logged as a timeout or cancel, whichever of the two
                        // closed the form.
                        if (notesFrm != null && !string.IsNullOrEmpty(notesFrm.OperatorNotes))
                        {
                            Logger.LogActionAndResult("Test Operator Notes:", notesFrm.OperatorNotes);
                        }
                        else
                        {
                            Logger.LogActionAndResult("Test Operator Notes Timeout\\Canceled:", "The operator did not enter any notes!");
                        }

                        if (notesFrm != null)
                        {
                            notesFrm.Close();
                        }
                    }
                }

                // Only present when APS refresh was supported and the logger was started above.
                if (powerlogger != null)
                {
                    // After a failure, unless the parent is pausing or aborting, the step waits so
                    // the power trace can catch late state changes.
                    if (!IsPass && Parent.CurrentStatus != Status.PAUSING && Parent.CurrentStatus != Status.ABORTING)
                    {
                        //adding delay to poll last power state
                        if (!_logger.WaitingAction)
                        {
                            _logger.LogActionAndResult("Adding additional delay after failure to allow PETS power provider trace to capture any pending state changes into the log. See the ‘TotalDelayAfterFailure’ general parameter for details.", 
                                "Done");
                        }
                        else
                        {
                            _logger.LogResult("Unable to continue execution. \n\n Exception =  Action Message Without Result Message ");
                            _logger.LogActionAndResult("Adding additional delay after failure to allow PETS power provider trace to capture any pending state changes into the log. See the ‘TotalDelayAfterFailure’ general parameter for details.",
                                "Done");
                        }
                        GeneralParameterValueTypes generalParameterValueType = GeneralParameterValueTypes.Seconds;
                        // The general parameter is read in seconds and multiplied by 1000 for
                        // Thread.Sleep, e.g. a value of 5 sleeps 5000 ms.
                        Thread.Sleep(UnitConversion.IntParse(GeneralParameters.Instance.GetValuesBySectionAndName(generalParameterValueType, "Intel® APS Trace", "TotalDelayAfterFail")) * 1000);
                    }

                    // Stopped and merged into the step log before the end event, so the event's
                    // records include the power samples.
                    powerlogger.StopLogging();
                    _logger.Merge(powerlogger.Logs.ToArray());
                }
            }
            
            // Runs only when nothing in the finally block threw, and only for a passing step of
            // the "power" plugin (any case) on a mobile platform.
            if (sutEntity.SystemBlock.PlatformData.PlatformType == PlatformType.Mobile && IsPass && TestSetPlugin.ToLower().Equals("power"))
            {
                AddDelayAfterPowerTransition();
            }


            // Raised last, after every delay, carrying a copy of the step's records.
            RaiseEndStepEvent();
            if (_debugLog.IsDebugEnabled) _debugLog.DebugFormat("<--- LogicTestBlock.Exec()={0}", IsPass);
            return IsPass;
        }

        /// <summary>
        /// Waits after power-transition steps that passed. The names are matched exactly and with
        /// case. "G3" waits G3Delay. Any listed name waits GrantlyDelay, e.g. "Shutdown" waits
        /// 10000 ms and logs "10 seconds". Other names do not wait.
        /// </summary>
        private void AddDelayAfterPowerTransition()
        {
            // Nothing ever signals this event, so WaitOne works as a plain timed wait.
            using (var waitEvent = new AutoResetEvent(false))
            {
                List<string> restStepsWithDelay = new List<string>
                {
                    "RCOPowerCycle",
                    "RCOPowerOff",
                    "RCOPowerReset",
                    "RCOPowerTransition",
                    "RCOPowerUp",
                    "G3",
                    "Hibernate",
                    "MonitoredRCOPowerCycle",
                    "MonitoredReset",
                    "PowerButton",
                    "PowerButtonOverride",
                    "PowerCycle",
                    "PowerOff",
                    "ResetButton",
                    "Restart",
                    "Shutdown",
                    "Suspend"
            };

                if (Name.Equals("G3"))
                {
                    // Wait 30 seconds after a test step that includes a G3.
                    waitEvent.WaitOne(G3Delay, false);
                        Logger.LogActionAndResult("Delay added after G3 transition", $"{G3Delay / 1000} seconds");
                }
                else if (restStepsWithDelay.Any(x => x.Equals(Name)))
                {
                   // Wait 10 seconds after any other power transition test step.
                    waitEvent.WaitOne(GrantlyDelay, false);
                    Logger.LogActionAndResult($"Delay added after {Name} transition", $"{GrantlyDelay / 1000} seconds");
                }
            }
        }

        /// <summary>
        /// Sends the end event with a copy of the logger's records, or with null when there is no
        /// logger.
        /// </summary>
        private void RaiseEndStepEvent()
        {
            ILoggerRecord[] loggerRecords = _logger != null ? ((IResultReader)_logger).RecordsCopy : null;
            EventUtils.OnStepEnd(this, new StepEndEventArgs(this, loggerRecords));
        }

        /// <summary>
        /// Logs the parameters, then runs the step through the agent or in-process. The result is
        /// negated when inversion applies. On the agent path, the agent's records replace the local
        /// ones, and wake and reset steps are followed by a delay. Any exception escaping the inner
        /// paths is caught by the outer handler, which returns false without inversion.
        /// </summary>
        private bool _testBlockExec(ref Parameters parms, bool inverted, RemoteTestSetPluginManager remoteTestSetPluginManager)
        {
            PrintParametersToTheLog(parms);

            bool pass = false;
            // Set by the remote call when the step raised an exception on the agent.
            bool offLineAndPauseOrstop = false;
            
            try
            {
                // Agent path: exceptions from the remote call are handled inside this block, so
                // the outer catch mostly serves the in-process path.
                if (UseLocalAgent == true)
                {
                    ILoggerRecord[] loggerRecords = null;

                    using (var waitEvent = new AutoResetEvent(false))
                    {
                        try
                        {
                            // When no manager is passed, no call is made and pass stays false
                            // before the inversion.
                            if (remoteTestSetPluginManager != null)
                            {
                                pass = remoteTestSetPluginManager.ExecTestBlock(TestSetPlugin, Name, ref parms, out loggerRecords, out offLineAndPauseOrstop, UseLocalAgent);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A call broken by Abort or Pause is only noted in the debug log, so
                            // the user's action is not logged as a step error.
                            if (CurrentStatus == Status.ABORTING || CurrentStatus == Status.PAUSING)
                            {
                                _debugLog.Info("The Execution was aborted or paused by the user.");
                            }
                            else
                            {
                                Logger.LogActionAndResult("Error Executing Test Step", ex.Message);
                            }
                        }
                        finally
                        {
                            // Inversion happens in finally, so it applies whether or not the
                            // remote call threw.
                            pass = Inverted ? !pass : pass;

                            // An exception on the agent leaves the step in ERROR, which Exec keeps
                            // instead of COMPLETED.
                            if (offLineAndPauseOrstop)
                            {
                                CurrentStatus = Status.ERROR;
                            }

                            // The agent's records replace the local ones, so the step log shows
                            // what ran on the SUT.
                            if (loggerRecords != null && loggerRecords.Length > 0)
                            {
                                ((IResultReader)_logger).Records = loggerRecords;

                                // A host-wake step counts as successful when any record's result
                                // contains "success" in any case.
                                var result = loggerRecords.Any(x => x.Result.ToLower().Contains("success"));

                                List<string> wakeTestSteps = new List<string>()
                                {
                                    "DisableHostWake",
                                    "EnableHostWake"
                                };

                                List<string> resetTestSteps = new List<string>()
                                {
                                    "ColdReset",
                                    "WarmReset",
                                    "GlobalReset"
                                };

                                // Wait 20 secs after Disable/EnableHostWake and reset test steps
                                if ((wakeTestSteps.Any(x => x.Equals(Name)) && result) || resetTestSteps.Any(x => x.Equals(Name)))
                                {
                                    waitEvent.WaitOne(HostWakeDelay, false);
                                }
                            }
                        }

                        return pass;
                    }
                }
                else
                {
                    // In-process path: _logger is passed by ref so the plugin manager can write to
                    // the step log directly.
                    pass = TestSetPluginsManager.Me.ExecTestBlock(TestSetPlugin, Name, ref parms, ref _logger, UseLocalAgent);
                    return inverted ? !pass : pass;
                }
            }
            catch (Exception ex)
            {
                { 
                    // Keeps ABORTING so an aborted step is not reported as an error.
                    if (CurrentStatus != Status.ABORTING)
                        CurrentStatus = Status.ERROR;
                }
                // A waiting action is closed with an error result first, so the error entry is not
                // paired with it.
                if (!Logger.WaitingAction)
                {
                    Logger.LogActionAndResult("Error Executing Test Step", ex.Message);
                }
                else
                {
                    Logger.LogResult("Unable to continue execution. \n\n Exception =  Action Message Without Result Message ");
                    Logger.LogActionAndResult("Error Executing Test Step", ex.Message);
                }

                // Writes the exception and one level of inner exception to the debug log in
                // detail.
                if (_debugLog.IsErrorEnabled)
                {
                    _debugLog.ErrorFormat("Unexpected Error occurred - {0}", ex.ToString());
                    _debugLog.ErrorFormat("Message: {0}", ex.Message);
                    _debugLog.ErrorFormat("Source: {0}", ex.Source);
                    _debugLog.ErrorFormat("Target Size: {0}", ex.TargetSite);
                    _debugLog.ErrorFormat("StackTrace:\n {0}", ex.StackTrace);

                    if (ex.InnerException != null)
                    {
                        _debugLog.ErrorFormat("Internal Exception: ");
                        _debugLog.ErrorFormat("Message: {0}", ex.InnerException.Message);
                        _debugLog.ErrorFormat("Source: {0}", ex.InnerException.Source);
                        _debugLog.ErrorFormat("Target Size: {0}", ex.InnerException.TargetSite);
                        _debugLog.ErrorFormat("StackTrace:\n {0}", ex.InnerException.StackTrace);
                    }
                }

                // Returned whatever Inverted says, so a step that throws never counts as a pass.
                return false;
            }
        }

        /// <summary>
        /// Parameters are dumped to the log.
        /// In order to avoid tampering intentionally or not, we don't dump/log parameters that are exported to others scripts [ValueSerialized = true]
        /// </summary>
        /// <param name="parms"></param>
        private void PrintParametersToTheLog(Parameters parms)
        {
            // Builds one "key : value" line per parameter and logs them together as a single
            // entry.
            var paramsBuilder = new StringBuilder();
            // Leaves out null and empty values, serialized values and parameters that the
            // parameter configuration excludes from the log.
            var paramsToDump = parms.Where(p => p.Value != null && p.Value.ValueSerialized == false && !string.IsNullOrEmpty(p.Value.Value) && ParametersConfigManager.Instance.IncludeParameterInLog(p.Key, Name, TestSetPlugin)).ToList();

            foreach (var param in paramsToDump)
            {
                string value = string.Empty;

                // TimeInMS values are shown converted to seconds. A value that does not parse as a
                // double is logged with an empty value.
                if (param.Value.ParameterType == ParameterValueTypes.TimeInMS)
                {
                    double result;

                    if (Double.TryParse(param.Value.Value, out result))
                    {
                        value = String.Format("{0} seconds", UnitConversion.ConvertMilliSecToSec(result).ToString());
                    }
                }
                else
                {
                    value = param.Value.Value;
                }

                paramsBuilder.Append(param.Key);
                paramsBuilder.Append(" : ");
                paramsBuilder.AppendLine(value);
            }

            // Nothing is logged when no parameter passes the filter.
            if (paramsToDump.Any())
            {
                Logger.LogActionAndResult("Test block parameters : ", paramsBuilder.ToString());
            }
        }
        // Abort
        public override void Abort()
        {
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.Abort()");

            // Only a running step forwards the abort. In any other status only the status changes,
            // which Exec and NeedToSkip results then keep.
            if (CurrentStatus == Status.INPROGRESS)
            {
                try
                {
                    TestSetPluginsManager.Me.AbortRequest();

                    if (_RemoteTestSetPluginManager != null)
                    {
                        // Dropping the remote connection ends a blocking agent call, and
                        // _testBlockExec sees the resulting exception.
                        _RemoteTestSetPluginManager.AbortConnection();
                    }


                    // Set only when both requests succeed; an exception is logged and leaves the
                    // status unchanged.
                    CurrentStatus = Status.ABORTING;
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }

                if (_debugLog.IsDebugEnabled) _debugLog.Debug("<--- LogicTestBlock.Abort()");
            }
            else
            {
                CurrentStatus = Status.ABORTING;
            }
        }

        /// <summary>
        /// Logs an unobserved task exception and marks it observed, so the task scheduler treats it
        /// as handled.
        /// </summary>
        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            e.Exception.ReportToDebugLog(_debugLog);
            e.SetObserved();
        }

        // Pause
        public override void Pause()
        {
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.Pause()");
            try
            {
                // Unlike Abort, this runs in any status. A remote call is broken the same way as
                // for abort.
                TestSetPluginsManager.Me.PauseRequest();

                if (_RemoteTestSetPluginManager != null)
                {
                    _RemoteTestSetPluginManager.AbortConnection();
                }
                
                // PAUSING stops Exec from marking the step COMPLETED and suppresses the failure
                // delay for the power log.
                CurrentStatus = Status.PAUSING;
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("<--- LogicTestBlock.Pause()");
        }

        /// <summary>
        /// This is a remote agent function only
        /// </summary>
        private void ServiceAbort()
        {
            SystemEntity sut = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity;

            if (sut != null)
            {
                if (_debugLog.IsDebugEnabled) _debugLog.Debug("Request Abort to Local Agent");

                try
                {
                    if (sut != null)
                    {
                        // The address may be null when the SUT has no default network, while the
                        // pings below fall back to an empty string.
                        RemoteWinServiceManager _remoteWinServiceManger = new RemoteWinServiceManager(sut.SystemBlock.OsData.HostNetworks.Default?.Address,
                            sut.SystemBlock.OsData.Users.DefaultUser.UserName,
                            sut.SystemBlock.OsData.Users.DefaultUser.Password);

                        _debugLog.DebugFormat("Stopping the agent service on machine with IP {0}", sut.SystemBlock.OsData.HostNetworks.Default?.Address);

                        if (Pinger.SendPing(sut.SystemBlock.OsData.HostNetworks.Default?.Address ?? String.Empty, Pinger.PingDestination.RemoteHost))
                        {
                            _remoteWinServiceManger.StopService(LogicTestBlock.AGENT_SERVICE_NAME);

                            if (Pinger.SendPing(sut.SystemBlock.OsData.HostNetworks.Default?.Address ?? String.Empty, Pinger.PingDestination.RemoteHost))
                            {
                                // A failed wait is only logged; the restart is still attempted.
                                if (!_remoteWinServiceManger.WaitForServiceStatus(LogicTestBlock.AGENT_SERVICE_NAME, ServiceStatus.STOPPED, 10, 1500))
                                {
                                    if (_debugLog.IsDebugEnabled) _debugLog.Error(string.Format("Unable to stop the agent service on the SUT with IP {0}", sut.SystemBlock.OsData.HostNetworks.Default?.Address));
                                }
                            }
                            else
                            {
                                if (_debugLog.IsDebugEnabled) _debugLog.Error(string.Format("Unable to reach the agent service on the SUT with IP {0}", sut.SystemBlock.OsData.HostNetworks.Default?.Address));
                                return;
                            }

                            _debugLog.DebugFormat("The agent service has been stopped");

                            _debugLog.DebugFormat("Starting the agent service on machine with IP {0}", sut.SystemBlock.OsData.HostNetworks.Default?.Address);

                            if (Pinger.SendPing(sut.SystemBlock.OsData.HostNetworks.Default?.Address ?? String.Empty, Pinger.PingDestination.RemoteHost))
                            {
                                _remoteWinServiceManger.StartService(LogicTestBlock.AGENT_SERVICE_NAME);

                                if (Pinger.SendPing(sut.SystemBlock.OsData.HostNetworks.Default?.Address ?? String.Empty, Pinger.PingDestination.RemoteHost))
                                {
                                    if (!_remoteWinServiceManger.WaitForServiceStatus(LogicTestBlock.AGENT_SERVICE_NAME, ServiceStatus.RUNNING, 10, 2000))
                                    {
                                        if (_debugLog.IsDebugEnabled) _debugLog.Error(string.Format("Unable to stop the agent service on the SUT with IP {0}", sut.SystemBlock.OsData.HostNetworks.Default?.Address));
                                    }
                                }
                            }
                            else
                            {
                                if (_debugLog.IsDebugEnabled) _debugLog.Error(string.Format("Skipped agent restart, host {0} is unreachable", sut.SystemBlock.OsData.HostNetworks.Default?.Address));
                                return;
                            }

                            _debugLog.DebugFormat("The agent service has been started");
                        }
                        else
                        {
                            if (_debugLog.IsDebugEnabled) _debugLog.Error(string.Format("Skipped agent stop and restart, host {0} is unreachable", sut.SystemBlock.OsData.HostNetworks.Default?.Address));
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (sut != null) if (_debugLog.IsDebugEnabled) _debugLog.Error(string.Format("Could not create remote connection, could be because the machine {0} is down. Exception message was {1}", sut.SystemBlock.OsData.HostNetworks.Default?.Address, ex.InnerException));
                }
            }
        }

        // Resume
        public override void Resume()
        {
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.Resume()");

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Start Resuming TestBlock");
            try
            {
                if (_debugLog.IsDebugEnabled) _debugLog.Debug("Request resume to TestSetPluginsManager");

                TestSetPluginsManager.Me.ResumeRequest();
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }

            CurrentStatus = Status.INPROGRESS;

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("Resuming TestBlock is done");
        }

        // Reset

        /// <summary>
        /// Set TestBlock to initial state.
        /// </summary>
        public override void Reset()
        {
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.Reset()");
            base.Reset();
            _logger.Clear();
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("<--- LogicTestBlock.Reset()");
        }

        /// <summary>
        /// Produces e.g. "Power.G3, Status = COMPLETED, Description = ..., Pass = True, Mandatory =
        /// False".
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.AppendFormat("{0}, Status = {1}, Description = {2}, Pass = {3}, Mandatory = {4}",
                                Fullname, CurrentStatus, Description, IsPass, isMandatory);
            return str.ToString();
        }

        /// <summary>
        /// Depends only on plugin and name, so two steps with the same Fullname hash equally
        /// whatever their ID or Uuid.
        /// </summary>
        public override int GetHashCode()
        {
            return TestSetPlugin.GetHashCode() ^ Name.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Returns the first T placed directly on the member; inherited attributes are not looked
        /// up. When none exists it outputs default(T) and returns false.
        /// </summary>
        private static bool TryGetAttribute<T>(MemberInfo memberInfo, out T customAttribute) where T : Attribute
        {
            object attribute = memberInfo.GetCustomAttributes(typeof(T), false).FirstOrDefault();

            if (attribute == null)
            {
                customAttribute = default(T);

                return false;
            }

            customAttribute = (T)attribute;
            return true;
        }

        /// <summary>
        /// Combines the copy constructor with run state, flags and log records. The clone still has
        /// a new Uuid. Both loggers must be RecordsLogger for the record copy at the end.
        /// </summary>
        public ILogicTestBlock Clone()
        {
            LogicTestBlock clone = new LogicTestBlock(this)
            {
                ID = ID,
                CurrentStatus = CurrentStatus,
                IsPass = IsPass,
                Inverted = Inverted,
                RunTest = RunTest,
                SaveAllParametersForNextSteps = SaveAllParametersForNextSteps,
                ConditionSkipBehavior = ConditionSkipBehavior,
                isWarning = isWarning,
                isSkip = this.isSkip
            };

            ((RecordsLogger)clone._logger).Records = ((RecordsLogger)_logger).RecordsCopy;

            return clone;
        }

        /// <summary>
        /// Uses the same layering as GenerateParamListForExec, later layers overriding earlier
        /// ones. It then removes the entries that are filled from configuration at run time:
        /// Utilities, SutEntity and every config member of the block type. This leaves only the
        /// values a user can edit.
        /// </summary>
        public Parameters GetEditableParameters()
        {
            Parameters parameters = GetAvailableParametersFromPlugin();

            CopyParametersValues(TestCaseManager.Instance.PackageParameters, parameters);

            if (Parent != null)
            {
                CopyParametersValues(Parent.GetParameters(), parameters);
            }

            CopyParametersValues(_parameters, parameters);

            parameters.RemoveParameter("Utilities");
            parameters.RemoveParameter("SutEntity");

            List<PropertyInfo> testBlockConfigMembers = new List<PropertyInfo>();

            if (TestSetPluginsManager.Me.GetTestBlockInfo(Fullname) != null)
            {
                testBlockConfigMembers = GetTestBlockConfigMembers(TestSetPluginsManager.Me.GetTestBlockInfo(Fullname).Type);
            }

            foreach (PropertyInfo testBlockConfigMember in testBlockConfigMembers)
            {
                parameters.RemoveParameter(testBlockConfigMember.Name);
            }

            return parameters;
        }

        /// <summary>
        /// Returns true when Exec should stop. A false condition marks the step SKIPPED and passed,
        /// and raises both start and end events with no records. A ConditionException marks it
        /// ERROR and failed and raises no events. Other exceptions reach Exec's catch block.
        /// </summary>
        private bool NeedToSkip()
        {
            if (_condition == null)
                return false;

            if (_debugLog.IsDebugEnabled) _debugLog.DebugFormat("Evaluating Test Step Condition: {0}", Condition);

            try
            {
                // The parent's loop iteration lets conditions on TCLoopIteration be evaluated.
                var expressionRequestArgs = new ExpressionRequestArgs
                {
                    TestCaseLoopIteration = Parent.LoopIteration
                };
                bool result = _condition.Eval(expressionRequestArgs);

                if (result == false)
                {
                    CurrentStatus = Status.SKIPPED;
                    this.IsPass = true;
                    EventUtils.OnStepStart(this, new StepStartEventArgs(this));

                    EventUtils.OnStepEnd(this, new StepEndEventArgs(this, null));

                    return true;
                }
                
                return false;
            }
            catch (Utils.Exceptions.ConditionException ex)
            {
                ex.ReportToDebugLog(_debugLog);
                CurrentStatus = Status.ERROR;
                this.IsPass = false;

                return true; //Exit the TestBlock
            }
        }

        /// <summary>
        /// Builds the parameters for a run. Plugin defaults are overridden by package, then parent,
        /// then step values. Macros and "!GetValue(" references are resolved, every TestContext
        /// property gets the package log directory, and config entities and blocks are serialized
        /// last by UpdateConfigValuesFromParent.
        /// </summary>
        public Parameters GenerateParamListForExec()
        {
            Parameters parameters = GetAvailableParametersFromPlugin();

            CopyParametersValues(TestCaseManager.Instance.PackageParameters, parameters);

            if (Parent != null)
            {
                CopyParametersValues(Parent.GetParameters(), parameters);
            }

            CopyParametersValues(_parameters, parameters);

            foreach (var param in parameters)
            {
                if(param.Value != null && param.Value.Value != null)
                { 
                    string paramVal = param.Value.Value;

                    // A value counts as a macro when the global parameter manager says so or when
                    // it contains "$(".
                    if (GlobalParameterManager.Instance.IsMacro(paramVal) || paramVal.Contains("$("))
                    {
                        ParameterValueTypes macroParamType = ParameterValueTypes.String;

                        string tempValue = GlobalParameterManager.Instance.UpdateString(param.Value.Value);

                        // A value that UpdateString leaves unchanged is kept as it is, with its
                        // existing type.
                        if (tempValue != param.Value.Value)
                        {
                            macroParamType = GlobalParameterManager.Instance.getTypeByName(new ParseString().RemoveCharsFromString(paramVal));

                            // For TimeInMS the resolved value is converted from seconds to
                            // milliseconds before it is stored.
                            if (macroParamType == ParameterValueTypes.TimeInMS)
                            {
                                tempValue = UnitConversion.ConvertSecToMilliSec(Convert.ToDouble(tempValue)).ToString();
                            }

                            parameters.SetParameter(param.Key, tempValue, param.Value.ValueType, param.Value.ValueSerialized, macroParamType);
                        }
                    }
                    else if (paramVal.Contains(@"!GetValue("))
                    {
                        Type propertyType = TestSetPluginsManager.Me.GetTestBlockInfo(Fullname).Type.GetProperty(param.Key).PropertyType;
                        param.Value.Value = TestStepCommunicator.Me.GetValueByPackageCommand(param.Value.Value, propertyType);
                    }
                }
            }

            Type testBlockType = null;
            if (TestSetPluginsManager.Me.GetTestBlockInfo(Fullname) != null)
            {
                testBlockType = TestSetPluginsManager.Me.GetTestBlockInfo(Fullname).Type;
            }

            if (testBlockType != null)
            {
                //run over all parameters of type TestContext and set the TestLogDirectory property based on package info
                foreach (var prop in testBlockType.GetProperties().Where(r => r.PropertyType == typeof(TestContext)).ToArray())
                {
                    if(prop.PropertyType == typeof(TestContext))
                    {
                        // Each TestContext property gets an XML-serialized context that points to
                        // the current package log directory.
                        string soteRootDirectory = TestCaseManager.Instance.CurrentPacakgeLogDirectory;

                        TestContext context = new TestContext()
                        {
                            TestLogDirectory = soteRootDirectory
                        };

                        string ser = XmlUtils.MemoryStreamSerialize(context);

                        parameters.SetParameter(prop.Name, ser, context.GetType(), true);
                    }
                }
            }

            // Runs last, so config entities overwrite any values of the same name set above.
            UpdateConfigValuesFromParent(parameters);

            return parameters;
        }

        /// <summary>
        /// Starts from the parameters the plugin declares for this step, with their default values
        /// and types, none of them serialized.
        /// </summary>
        private Parameters GetAvailableParametersFromPlugin()
        {
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.GetAvailableParametersFromPlugin()");

            Parameters parameters = new Parameters();
            foreach (var pNameValueType in TestSetPluginsManager.Me.GetTestBlockParameters(TestSetPlugin, Name))
            {
                parameters.SetParameter(pNameValueType.Name, pNameValueType.Value, pNameValueType.PropertyType, false);
            }

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("<--- LogicTestBlock.GetAvailableParametersFromPlugin()");

            return parameters;
        }

        /// <summary>
        /// Copies only keys already present in the destination and only values that are not blank.
        /// E.g. a source "Timeout" of "" keeps the plugin default, and a source key the plugin does
        /// not declare is ignored. Nothing happens when either side is null.
        /// </summary>
        private void CopyParametersValues(Parameters sourceParams, Parameters destParams)
        {
            if (sourceParams == null || destParams == null)
            {
                return;
            }

            lock (_parametersLock)
            {
                foreach (var parameterInfo in sourceParams)
                {
                    if (destParams.ContainsKey(parameterInfo.Key) && !string.IsNullOrWhiteSpace(parameterInfo.Value.Value))
                    {
                        destParams.SetParameter(parameterInfo.Key, parameterInfo.Value.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Without a configuration repository no entity or block is added. Otherwise config members
        /// are set under _parametersLock.
        /// </summary>
        private void UpdateConfigValuesFromParent(Parameters parameters)
        {
            if (_debugLog.IsDebugEnabled) _debugLog.Debug("---> LogicTestBlock.UpdateConfigValuesFromParent()");

            if (ConfigRep == null)
            {
                if (_debugLog.IsDebugEnabled) _debugLog.Debug("No Config Rep, Returning");
                if (_debugLog.IsDebugEnabled) _debugLog.Debug("<--- LogicTestBlock.UpdateConfigValuesFromParent()");
                return;
            }

            lock (_parametersLock)
            {
                Type testBlockType = null;
                if (TestSetPluginsManager.Me.GetTestBlockInfo(Fullname) != null)
                {
                    testBlockType = TestSetPluginsManager.Me.GetTestBlockInfo(Fullname).Type;
                }

                SetTestBlockConfigMembers(testBlockType, ref parameters);
            }

            if (_debugLog.IsDebugEnabled) _debugLog.Debug("<--- LogicTestBlock.UpdateConfigValuesFromParent()");
        }

        /// <summary>
        /// Adds the whole SUT entity as "SutEntity" when one exists. Then, for each property marked
        /// with ConfigMemberAttribute, it adds the entity or block for the attribute's role, which
        /// is SUT unless ConfigRoleAttribute says otherwise.
        /// </summary>
        private void SetTestBlockConfigMembers(Type testblockType, ref Parameters parameters)
        {
            GenericEntity currentEntity = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT);

            if (currentEntity != null)
            {
                parameters.SetParameter("SutEntity", XmlUtils.MemoryStreamSerialize(currentEntity), currentEntity.GetType(), true);
            }

            foreach (PropertyInfo configMember in GetTestBlockConfigMembers(testblockType))
            {
                EntityRole role = EntityRole.SUT;

                if (TryGetAttribute(configMember, out ConfigRoleAttribute configRoleAttribute))
                {
                    role = configRoleAttribute.Role;
                }

                Type configPropType = configMember.PropertyType;

                if (configPropType.IsSubclassOf(typeof(GenericEntity)) || configPropType == typeof(GenericEntity))
                {
                    // An entity of the wanted type that is not found is skipped, and the parameter
                    // keeps whatever value it had.
                    if (ConfigRep.TryGetEntity(role, configPropType, out currentEntity))
                    {
                        string ser = XmlUtils.MemoryStreamSerialize(currentEntity);

                        parameters.SetParameter(configMember.Name, ser, currentEntity.GetType(), true);
                    }
                }
                else if (typeof(IBlock).IsAssignableFrom(configPropType))
                {
                    SetBlockConfigMemberParameter(configMember, configPropType, role, ref parameters);
                }
                else
                {
                    // A config member of any other type stops the run, which Exec's catch reports
                    // as an error.
                    throw new Exception(String.Format("A ConfigMemberAttribute was found on an invalid type. Valid types for this attribute is {0} and {1}", typeof(GenericEntity), typeof(IBlock)));
                }
            }
        }

        /// <summary>
        /// Returns the public properties of the block type that carry ConfigMemberAttribute, or an
        /// empty list when the type is null.
        /// </summary>
        private static List<PropertyInfo> GetTestBlockConfigMembers(Type testblockType)
        {
            List<PropertyInfo> configMembers = new List<PropertyInfo>();

            if (testblockType == null)
            {
                return configMembers;
            }

            foreach (PropertyInfo prop in testblockType.GetProperties())
            {
                if (TryGetAttribute(prop, out ConfigMemberAttribute _))
                {
                    configMembers.Add(prop);
                }
            }

            return configMembers;
        }

        /// <summary>
        /// Serializes the block for the role and type into the named parameter. An existing entry
        /// is updated, and a missing one is added with the block's type name. When no such block
        /// exists, it throws.
        /// </summary>
        private void SetBlockConfigMemberParameter(PropertyInfo property, Type configPropType, EntityRole role, ref Parameters parameters)
        {
            if (ConfigRep.TryGetBlock(role, configPropType, out IBlock block))
            {
                string ser = XmlUtils.MemoryStreamSerialize(block);

                if (parameters.ContainsKey(property.Name))
                {
                    parameters.SetParameter(property.Name, ser, block.GetType(), true);
                }
                else
                {
                    parameters.Add(property.Name, new Intel.PeTS.TDK.ParameterInfo()
                    {
                        Value = ser,
                        ValueSerialized = true,
                        ValueType = block.GetType().ToString()

                    });
                }

                return;
            }

            throw new Exception(String.Format("Parameters of the Step does not match the provided entity.\nNo block of the specified type:{0} was found in the selected entity ", configPropType));
        }
    }
}
