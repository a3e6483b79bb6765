/*
 * Runs a test case: an ordered list of logic test blocks executed for a set number of loop
 * iterations, while pause, resume and abort requests arrive from other threads. Exec checks the
 * optional condition first. Each iteration then resets the blocks, runs them through a playlist
 * workflow in ExeTestBlocks, applies the failure policy and any operator choice from the user-mode
 * dialog, and records a TCHistory snapshot. ExeTestBlocks passes its outcome to Exec through
 * shared fields such as IsLastPassed, ActualFailureBehavior, _currentUserModeOption and
 * MoveToNextSubTest, so the case's result for an iteration is settled in two steps.
 * _testBlocksLock guards the block list and the inherited _statusLock guards the current block and
 * status changes, while an abort flag and an AutoResetEvent carry abort and resume signals to the
 * running thread.
 */
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using log4net;
using PackagesManagerLib;
using SPC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TestCasesLib.Evaluator;
using TestCasesLib.Evaluator.Interfaces;
using Utils;
using Utils.Exceptions;
using Exceptions = Utils.Exceptions;

namespace TestCasesLib
{
    /// <summary>
    /// Equality and hash code rest only on Uuid, which every constructor assigns fresh, so a case
    /// built with the copy constructor never equals its source.
    /// </summary>
    public class TestCase : TestItem, ITestCase, IDisposable
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TestCase)); // for debug only
        /// <summary>
        /// Guards _testBlocks. Readers outside this class should go through TestBlocks, which
        /// returns a snapshot array.
        /// </summary>
        private object _testBlocksLock;
        private List<ILogicTestBlock> _testBlocks;
        /// <summary>
        /// Written by UpdateCurrentTestBlock and read by CurrentTestBlock, both under the inherited
        /// _statusLock, so Abort, Pause and Resume on another thread reach the block that is
        /// running.
        /// </summary>
        private ILogicTestBlock _currentTestBlock;
        /// <summary>
        /// Holds a boxed bool in an object field so it can be used with Interlocked.Exchange and
        /// CompareExchange, which have an object overload but no bool one.
        /// </summary>
        private object _shouldAbort;
        /// <summary>
        /// Starts unsignaled. Resume and Abort set it, and a WaitOne in Exec or ExeTestBlocks
        /// consumes the signal, after which the event resets itself. A Set with no waiter stays
        /// pending until the next WaitOne or until Reset clears it.
        /// </summary>
        private AutoResetEvent _pauseEvent;
        private TCHistory _history;
        /// <summary>
        /// Parsed form of Condition; null means the case runs with no condition check.
        /// </summary>
        private IEvalConditionItem _condition;
        /// <summary>
        /// IsPass as it stood when the current iteration began; ExeTestBlocks uses it to rebuild
        /// IsPass after a resume on a failed block.
        /// </summary>
        private bool _isPassBeforeCurrentIteration;
        /// <summary>
        /// Operator's choice from the user-mode dialog. ExeTestBlocks sets it, and Exec reads it
        /// after the iteration and then sets it back to Other.
        /// </summary>
        private UserModeOptions _currentUserModeOption;
        /// <summary>
        /// True after a failure has moved the playlist on to another subtest. While it is set, Exec
        /// does not fail the case for SkipAndContinueMoveToNextTest or FailMoveToNextTest.
        /// </summary>
        private bool MoveToNextSubTest;
        /// <summary>
        /// Block clones collected during an iteration, including entries for user-mode retries;
        /// when it is not empty, Exec builds the history from it instead of from TestBlocks.
        /// </summary>
        private List<ILogicTestBlock> _testBlocksForHistory;

        /// <summary>
        /// The other two constructors chain here. It sets a single loop, a fresh Uuid, a cleared
        /// abort flag, an unsignaled pause event and Default failure behavior.
        /// </summary>
        public TestCase(string name, string desc, Intel.PeTS.TDK.Plugins.IEventUtils eventUtils)
            : base(name, desc, eventUtils)
        {
            LoopCounter = 1;
            LoopIteration = 1;
            _history = null;
            _testBlocks = new List<ILogicTestBlock>();
            _testBlocksLock = new object();
            _currentTestBlock = null;
            Uuid = Guid.NewGuid();
            _shouldAbort = false;
            _pauseEvent = new AutoResetEvent(false);
            _runTest = true;
            MoveToNextSubTest = false;
            FailureBehavior = TestItemFailureBehavior.Default;
        }

        public TestCase(string name, Intel.PeTS.TDK.Plugins.IEventUtils eventUtils)
            : this(name, "N/A", eventUtils)
        {

        }

        // copy constructor
        public TestCase(TestCase other)
            : this(other?.Name, other.Description, other.EventUtils)
        {
            LoopCounter = other.LoopCounter;
            LoopIteration = other.LoopIteration;
            _testBlocksLock = new object();
            // Deep-copies the block list: each block is rebuilt through the LogicTestBlock copy
            // constructor and then given the source block's parameters, save flag, skip behavior
            // and prerequisites.
            _testBlocks = new List<ILogicTestBlock>(other.TestBlocks.Length);
            int i = 0;
            foreach (var next in other.TestBlocks)
            {
                this._testBlocks.Add(new LogicTestBlock(next));
                this._testBlocks[i].SetParameters(next.GetParameters());
                this._testBlocks[i].SaveAllParametersForNextSteps = next.SaveAllParametersForNextSteps;
                this._testBlocks[i].ConditionSkipBehavior = next.ConditionSkipBehavior;
                this._testBlocks[i].PrerequisitesRaw = next.PrerequisitesRaw;
                i++;
            }
            // Assigns the same current block reference as the source, and the same parsed
            // condition object at _condition below.
            _currentTestBlock = other.CurrentTestBlock;
            Uuid = Guid.NewGuid();
            _parameters = other.GetParameters();
            _shouldAbort = false;
            _condition = other._condition;
            // The copy starts with user-mode option FixAndContinue, whatever the source's option
            // is.
            _currentUserModeOption = UserModeOptions.FixAndContinue;
            MoveToNextSubTest = other.MoveToNextSubTest;
            this.FailureBehavior = other.FailureBehavior;
            this.RunTest = other.RunTest;
            this.PrerequisitesRaw = other.PrerequisitesRaw;
        }

        /// <summary>
        /// Created on first use, but ExeTestBlocks replaces it with a new list at the start of
        /// every iteration.
        /// </summary>
        public List<ILogicTestBlock> TestBlocksForHistory
        {
            get
            {
                if (_testBlocksForHistory == null)
                {
                    _testBlocksForHistory = new List<ILogicTestBlock>();
                }

                return _testBlocksForHistory;
            }
        }

        /// <summary>
        /// Returns an array copied under the lock, so callers can enumerate it while blocks are
        /// added or removed on another thread.
        /// </summary>
        public ILogicTestBlock[] TestBlocks
        {
            get
            {
                ILogicTestBlock[] tempTestBlocks;
                lock (_testBlocksLock)
                {
                    // note: copy to array is for fail safe
                    tempTestBlocks = _testBlocks.ToArray();
                }
                return tempTestBlocks;
            }
        }

        /// <summary>
        /// Static, so one value is shared by all TestCase instances; Exec sets it from each
        /// iteration's history snapshot.
        /// </summary>
        public static bool LastIterationStatus
        {
            get;
            set;
        }

        public ILogicTestBlock CurrentTestBlock
        {
            get
            {
                lock (_statusLock)
                {
                    return _currentTestBlock;
                }
            }
        }

        public string PackageName
        {
            get;
            set;
        }


        public bool UseWirelessAddress { get; set; }

        /// <summary>
        /// Gets or sets the loop counter for the test case.
        /// </summary>
        /// <value>The loop counter. (currently all test blocks in this test case will be looped)</value>
        public uint LoopCounter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the loop number that the tescase is currently run.
        /// </summary>
        /// <value>The loop number.</value>
        public uint LoopIteration
        {
            get; protected set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the test case is signed or not.
        /// Signed test cases can only be edited by TPs
        /// </summary>
        /// <value><c>true</c> if signed; otherwise, <c>false</c>.</value>
        public bool Signed
        {
            get;
            set;
        }

        /// <summary>
        /// Result of the last block run in ExeTestBlocks, or of the operator's choice in user mode.
        /// Exec reads it after ExeTestBlocks returns to decide how the failure policy applies.
        /// </summary>
        public bool IsLastPassed
        {
            get;
            set;
        }

        /// <summary>
        /// Failure policy resolved in ExeTestBlocks for the most recent failed block. Exec reads it
        /// to decide whether the iteration fails and whether looping stops.
        /// </summary>
        public TestItemFailureBehavior ActualFailureBehavior
        {
            get;
            set;
        }

        public string PrerequisitesRaw { get; set; }

        /// <summary>
        /// Getting returns the text the expression was parsed from. Setting null removes the
        /// condition. Any other text is parsed as an OrExpression and must pass Validate; otherwise
        /// a ConditionException is written to the debug log and rethrown to the caller.
        /// </summary>
        public string Condition
        {
            get
            {
                if (_condition == null)
                {
                    return null;
                }

                return _condition.Input;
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

                    if (!_condition.Validate())
                    {
                        throw new Exceptions.ConditionException("Invalid Condition String", value);
                    }
                }
                catch (Exceptions.ConditionException ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                    throw;
                }
            }
        }

        /// <summary>
        /// True when any block is manual; an empty case is not manual.
        /// </summary>
        public override bool Manual
        {
            get
            {
                bool retValue;
                lock (_testBlocksLock)
                {
                    retValue = _testBlocks.Any(item => item.Manual);
                }
                return retValue;
            }
        }

        public TCHistory History
        {
            get
            {
                return _history;
            }
        }

        /// <summary>
        /// Returns the case to its state before a run: iteration 1, no history, no current block,
        /// no pending resume signal, a cleared abort flag, and each block reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            LoopIteration = 1;
            _history = null;
            _currentTestBlock = null;
            // Drops a resume signal left over from an earlier Resume, so the next pause actually
            // waits.
            this._pauseEvent.Reset();
            Interlocked.Exchange(ref _shouldAbort, false);
            lock (_testBlocksLock)
            {
                foreach (ILogicTestBlock tb in _testBlocks)
                {
                    tb.Reset();
                }
            }
        }

        /// <summary>
        /// A warning needs both a passing case and at least one enabled block flagged as warning,
        /// so a failed case is never reported as a warning through this getter.
        /// </summary>
        public override bool isWarning
        {
            get
            {
                // TPE2520-39
                // A Test Case will now be reported as a Warning ("W") if it contains a Test Item which failed in User Mode
                // and the Test Item's FailureBehavior is Stop on failure flag = Warning. 
                return (TestBlocks.Any(t => t.RunTest && t.isWarning) && IsPass);
            }
        }

        /// <summary>
        /// True when any enabled block failed and is not mandatory, whatever the results of the
        /// other blocks.
        /// </summary>
        public bool isContainsOnlyFailedNonMandatory
        {
            get
            {
                return TestBlocks.Any(t => t.RunTest && !t.IsPass && !t.isMandatory);
            }
        }

        /// <summary>
        /// Appends the block and makes this case its parent; the block's ID is left as given.
        /// </summary>
        public void AddTestBlock(ILogicTestBlock testblock)
        {
            if (testblock == null)
            {
                throw new ArgumentNullException("testblock");
            }

            lock (_testBlocksLock)
            {
                _testBlocks.Add(testblock);
                testblock.Parent = this;
            }
        }

        /// <summary>
        /// Inserts at place and raises the ID of every later block by one. For example, inserting
        /// into five blocks at place 2 raises the IDs of the blocks now at positions 3 to 5. The
        /// inserted block's own ID is not set here, and List.Insert throws
        /// ArgumentOutOfRangeException when place is below zero or above Count.
        /// </summary>
        public void AddTestBlockInSpecificPlace(ILogicTestBlock testblock, int place)
        {
            if (testblock == null)
            {
                throw new ArgumentNullException("testblock");
            }

            lock (_testBlocksLock)
            {
                _testBlocks.Insert(place, testblock);
                for (int i = place + 1; i < _testBlocks.Count; i++)
                {
                    _testBlocks[i].ID++;
                }

                testblock.Parent = this;
            }
        }

        /// <summary>
        /// The entry function for executing the test case
        /// </summary>
        /// <returns>PASS/FAIL</returns>
        public override bool Exec()
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("---> Exec()");
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("Testcase = {0}", Name);
            }

            // When a condition is set and evaluates false, or fails to evaluate, NeedToSkip has
            // already set the status and IsPass, so no block runs and that IsPass is returned.
            if (NeedToSkip())
            {
                return IsPass;
            }

            // work on a copy of _testBlocks so list can be modified safely during execution
            List<ILogicTestBlock> testBlockToExecCopy;
            // The snapshot is taken once. Blocks added or removed during the run are not executed
            // in this call, and the same list goes to ExeTestBlocks in every iteration.
            lock (_testBlocksLock)
            {
                testBlockToExecCopy = new List<ILogicTestBlock>(TestBlocks);
            }

            // clear abort flag
            Interlocked.Exchange(ref _shouldAbort, false);

            // Starts as passed; each iteration recomputes it from the blocks that actually ran.
            IsPass = true;

            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.DebugFormat("Start Looping for {0} times", LoopCounter);
                }

                // Runs LoopCounter iterations and numbers them from 1 in LoopIteration, so a
                // LoopCounter of 3 runs the blocks with LoopIteration 1, 2 and 3. With LoopCounter
                // 0 the body never runs, IsPass stays true and _history keeps its previous value.
                for (uint loop = 0;
                    loop < LoopCounter;
                    ++loop)
                {
                    try
                    {
                        _isPassBeforeCurrentIteration = IsPass;
                        LoopIteration = loop + 1;
                        CurrentStatus = Status.Running;

                        // Every iteration raises its own pair of start and end events.
                        EventUtils.OnTestStart(this, new TestStartEventArgs(this));
                        bool shouldQuitLoop = false;
                        // Resets the live block list rather than the snapshot, so blocks added
                        // since Exec began are reset as well.
                        foreach (ILogicTestBlock item in TestBlocks)
                        {
                            item.Reset();
                        }

                        if (_debugLog.IsDebugEnabled)
                        {
                            _debugLog.DebugFormat("Looping Iteration = {0}", LoopIteration);
                        }
                        // Besides running the blocks and setting their statuses, this leaves
                        // IsLastPassed, ActualFailureBehavior, _currentUserModeOption and
                        // MoveToNextSubTest for the steps below.
                        ExeTestBlocks(testBlockToExecCopy);

                        // Works as an atomic read of the abort flag: whether or not the comparand
                        // matches by reference, at most true is written over true, and the call
                        // returns the current value.
                        if ((bool)Interlocked.CompareExchange(ref _shouldAbort, true, true))
                        {
                            CurrentStatus = Status.Aborted;
                            shouldQuitLoop = true;
                        }

                        // A pause that arrives after the last block is waited out here, so the
                        // next iteration does not start until Resume or Abort signals the event.
                        if (CurrentStatus == Status.Paused)
                        {
                            if (_debugLog.IsDebugEnabled)
                            {
                                _debugLog.Debug("Pausing, Wating for resume signal");
                            }
                            this._pauseEvent.WaitOne();
                        }


                        // A failure left by ExeTestBlocks under Stop, InformUltimatum or Default
                        // fails the case and ends the loop. base.isWarning is cleared for
                        // InformUltimatum and set for the other two.
                        if (!shouldQuitLoop && !IsLastPassed)
                        {
                            if (ActualFailureBehavior == TestItemFailureBehavior.Stop ||
                                ActualFailureBehavior == TestItemFailureBehavior.InformUltimatum ||
                                ActualFailureBehavior == TestItemFailureBehavior.Default)
                            {
                                CurrentStatus = Status.Fail;
                                IsPass = false;

                                if (ActualFailureBehavior == TestItemFailureBehavior.InformUltimatum)
                                {
                                    base.isWarning = false;
                                }
                                else
                                {
                                    base.isWarning = true;
                                }
                                shouldQuitLoop = true;
                            }
                        }

                        // With SkipAndContinueMoveToNextTest and no further subtest to move to,
                        // the case is marked failed for this iteration.
                        if (!shouldQuitLoop && !IsLastPassed && ActualFailureBehavior == TestItemFailureBehavior.SkipAndContinueMoveToNextTest && !MoveToNextSubTest)
                        {
                            CurrentStatus = Status.Fail;
                            IsPass = false;
                            if (loop == LoopCounter)
                            {
                                shouldQuitLoop = true;
                            }

                        }

                        // if user-mode is failed
                        if (ActualFailureBehavior == TestItemFailureBehavior.AskUser)
                        {
                            // Acts on the operator's choice recorded during ExeTestBlocks.
                            // FailContinue fails the case and keeps looping, FailStop fails it and
                            // ends the loop, and FailMoveToNextTest fails it unless the playlist
                            // moved to another subtest. Any other choice leaves the status alone
                            // here.
                            switch (_currentUserModeOption)
                            {
                                case UserModeOptions.FailContinue:
                                    {
                                        CurrentStatus = Status.Fail;
                                        IsPass = false;
                                        isWarning = false;

                                        // mark as fail  and continue 
                                        break;
                                    }

                                case UserModeOptions.FailStop:
                                    {
                                        CurrentStatus = Status.Fail;
                                        shouldQuitLoop = true;
                                        break;
                                    }

                                case UserModeOptions.FailMoveToNextTest:
                                    {
                                        // if user selected this option, check if Testblock has more subTests to go till them fail all of them
                                        if (!MoveToNextSubTest)
                                        {
                                            CurrentStatus = Status.Fail;
                                            if (loop == LoopCounter)
                                            {
                                                shouldQuitLoop = true;
                                            }
                                        }
                                        break;
                                    }
                            }
                            // reset the current user option
                            _currentUserModeOption = UserModeOptions.Other;
                        }

                        // Only enabled blocks that actually ran are counted; NotRun and Stopped
                        // blocks are ignored. A block counts as passed when it passed or is
                        // flagged as warning, such as a non-mandatory block marked in
                        // ExeTestBlocks. If no block ran, both counts are 0 and passed is true.
                        var run = testBlockToExecCopy.Where(x => x.RunTest == true && x.CurrentStatus != Status.NotRun && !(x.CurrentStatus == Status.Stopped)).ToList();
                        bool passed = run.Where(x => x.IsPass == true || x.isWarning).ToList().Count == run.Count;

                        if (passed)
                        {
                            IsPass = true;
                        }
                        else
                        {
                            IsPass = false;
                        }

                        // A skipped case counts as passed even when passed was false.
                        if (CurrentStatus == Status.Skipped)
                        {
                            IsPass = true;
                        }

                        // History prefers the clones gathered during the run, which include
                        // user-mode retries, and falls back to the current blocks when none were
                        // collected.
                        _history = new TCHistory(passed, CurrentStatus, TestBlocksForHistory.Count > 0 ? TestBlocksForHistory.ToArray() : TestBlocks, LoopIteration);
                        LastIterationStatus = _history.Pass;




                        if (CurrentStatus != Status.Aborted && CurrentStatus != Status.Wait &&
                            !(CurrentStatus == Status.Skipped))
                        {
                            // when status issn't Wait, make it stop
                            CurrentStatus = Status.Fail;
                        }

                        EventUtils.OnTestEnd(this, new TestEndEventArgs(this));

                        // Leaving through break still runs the finally block below.
                        if (shouldQuitLoop)
                        {
                            break;
                        }
                    }
                    finally
                    {
                        // Clears the shared step communicator after every iteration, including one
                        // that throws, so what it holds does not carry into the next iteration.
                        TestStepCommunicator.Me.Clear();
                    }
                }

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Looping is done");
                }
            }

            // clear up the current testblock
            UpdateCurrentTestBlock(null);

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("<--- Exec() with return value = {0}", IsPass);
            }
            return IsPass;
        }

        /// <summary>
        /// Execs the empty test case.
        /// </summary>
        /// <param name="status">The status of the test case.</param>
        public void ExecEmptyTestCase(Status status)
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("Testcase = {0} is {1}. ", Name, status);
            }

            // Raises the same start and end events as Exec without running any block, and records
            // a passing history with the given status at iteration 1. The case's own CurrentStatus
            // and IsPass are not changed.
            EventUtils.OnTestStart(this, new TestStartEventArgs(this));

            foreach (ILogicTestBlock item in TestBlocks)
            {
                item.Reset();
            }

            _history = new TCHistory(true, status, TestBlocks, 1);

            EventUtils.OnTestEnd(this, new TestEndEventArgs(this));
        }

        /// <summary>
        /// Gets the test block with the full name. 
        /// </summary>
        /// <param name="fullname"> The full name consists  of the test set plugin name and the test block name</param>
        /// <returns> The test block, otherwise null</returns>
        public ILogicTestBlock GetTestBlock(string fullname)
        {
            if (string.IsNullOrWhiteSpace(fullname))
            {
                throw new ArgumentNullException("fullname");
            }

            // Splits on dots: "Plugin.Block" looks up test set plugin "Plugin" and block "Block".
            // Parts after a second dot are ignored, and a name with no dot throws
            // IndexOutOfRangeException at result[1].
            string[] result = fullname.Split('.');
            return GetTestBlock(result[0], result[1]);
        }

        /// <summary>
        /// Returns null when no block has this Uuid.
        /// </summary>
        public ILogicTestBlock GetTestBlock(Guid uuid)
        {
            ILogicTestBlock find;
            lock (_testBlocksLock)
            {
                find = _testBlocks.Find(x => x.Uuid == uuid);
            }

            return find;
        }

        /// <summary>
        /// Positional lookup; the List indexer throws ArgumentOutOfRangeException outside 0 to
        /// Count-1.
        /// </summary>
        public ILogicTestBlock GetTestBlock(int place)
        {
            ILogicTestBlock find;
            lock (_testBlocksLock)
            {
                find = _testBlocks[place];
            }

            return find;
        }

        /// <summary>
        /// Both search names are trimmed before comparison, but the stored names are not. A null
        /// testSetPlugin matches on block name alone. Either way the first match in list order is
        /// returned, or null when none matches.
        /// </summary>
        public ILogicTestBlock GetTestBlock(string testSetPlugin, string name)
        {
            lock (_testBlocksLock)
            {
                // _testBlocks.Find() is not thread safe, might change the iInternal of _testBlocks

                if (testSetPlugin != null)
                {
                    return _testBlocks.Find(obj => obj.TestSetPlugin.Equals(testSetPlugin.Trim()) && obj.Name.Equals(name.Trim()));
                }
                else
                {
                    return _testBlocks.Find(obj => obj.Name.Equals(name.Trim()));
                }
            }
        }

        /// <summary>
        /// Runs under _statusLock, the same lock UpdateCurrentTestBlock takes, so the current block
        /// cannot change between the checks below. It sets the abort flag that Exec and
        /// ExeTestBlocks poll, wakes a paused runner, and passes the abort on to the current block
        /// when that block is running or paused.
        /// </summary>
        public override void Abort()
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("---> Testcase.Abort()");
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Trying to Lock _statusLock");
            }

            lock (_statusLock)
            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Lock _statusLock");
                }

                // We can not get the lock now in case we are executing a testblock  which not running any interrupt file or checking status or logging the data
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.DebugFormat("CurrentTestBlock = {0}", CurrentTestBlock);
                }

                Interlocked.Exchange(ref _shouldAbort, true);

                // abort it if it's paused
                if (CurrentStatus == Status.Paused)
                {
                    // Releases a WaitOne in Exec or ExeTestBlocks; in ExeTestBlocks the woken
                    // thread checks the flag at once and leaves the block loop.
                    this._pauseEvent.Set();
                }

                if (CurrentTestBlock != null)
                {
                    if (_debugLog.IsDebugEnabled)
                    {
                        _debugLog.DebugFormat("TestBlock obj = {0}", CurrentTestBlock);
                    }

                    // abort the test block only when the test block is running
                    if (CurrentTestBlock.CurrentStatus == Status.Pass ||  // when abortion is requested when TB is exeuting, send "Abort" request again
                        CurrentTestBlock.CurrentStatus == Status.INPROGRESS ||
                        CurrentTestBlock.CurrentStatus == Status.Paused   // when abortion is requested when TB is paused, send "Abort" request again
                        )
                    {
                        if (_debugLog.IsDebugEnabled)
                        {
                            _debugLog.Debug("Trying To Request Abort Testblock");
                        }

                        // The case is marked Aborted here only when the abort was passed on to the
                        // block; for a block in any other status, just the flag is set.
                        CurrentTestBlock.Abort();
                        CurrentStatus = Status.Aborted;
                    }
                }
                else
                {
                    // With no current block, a paused case is marked Aborted directly; in any
                    // other status the flag alone is left for Exec to act on.
                    if (CurrentStatus == Status.Paused)
                    {
                        CurrentStatus = Status.Aborted;
                    }
                }
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("<--- Testcase.Abort()");
            }
        }

        /// <summary>
        /// Pauses the current block if it is in progress or reports Pass, then marks the case
        /// Paused whatever the block did. The running thread notices before its next block or after
        /// the iteration, and waits on _pauseEvent.
        /// </summary>
        public override void Pause()
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("---> Testcase.Pause()");
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Trying to Lock _statusLock");
            }

            // We can not get the lock now in case we are executing a testblock  which not running any interrupt file or checking status or logging the data
            lock (_statusLock)
            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Lock _statusLock");
                }

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.DebugFormat("CurrentTestBlock = {0}", CurrentTestBlock);
                }

                if (CurrentTestBlock != null)
                {
                    if (_debugLog.IsDebugEnabled)
                    {
                        _debugLog.DebugFormat("TestBlock obj = {0}", CurrentTestBlock);
                    }

                    if (CurrentTestBlock.CurrentStatus == Status.INPROGRESS ||
                        CurrentTestBlock.CurrentStatus == Status.Pass)
                    {
                        CurrentTestBlock.Pause();
                    }
                }

                CurrentStatus = Status.Paused;

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("UnLock _statusLock");
                }
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("<--- Testcase.Pause()");
            }
        }

        /// <summary>
        /// Signals _pauseEvent first, so a thread waiting in Exec or ExeTestBlocks continues even
        /// when no block is current. The current block is resumed only if it is itself paused, and
        /// the case goes back to Running only from Paused.
        /// </summary>
        public override void Resume()
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("---> Testcase.Resume()");
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Trying to Lock _statusLock");
            }

            // We can not get the lock now in case we are executing a testblock  which not running any interrupt file or checking status or logging the data
            lock (_statusLock)
            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Lock _statusLock");
                }

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.DebugFormat("CurrentTestBlock = {0}", CurrentTestBlock);
                }

                // send resume anyway
                this._pauseEvent.Set();

                if (CurrentTestBlock != null)
                {
                    if (_debugLog.IsDebugEnabled)
                    {
                        _debugLog.DebugFormat("TestBlock obj = {0}", CurrentTestBlock);
                    }

                    if (CurrentTestBlock.CurrentStatus == Status.Paused)
                    {
                        if (_debugLog.IsDebugEnabled)
                        {
                            _debugLog.Debug("Trying To Request Resume Testblock");
                        }

                        CurrentTestBlock.Resume();
                    }
                }

                if (CurrentStatus == Status.Paused)
                {
                    CurrentStatus = Status.Running;
                }

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("UnLock _statusLock");
                }
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("<--- Testcase.Resume()");
            }
        }

        /// <summary>
        /// Removes by position and lowers the ID of every later block by one, the reverse of
        /// AddTestBlockInSpecificPlace. Removing position 1 from four blocks lowers the IDs of the
        /// blocks now at positions 1 and 2. Out-of-range positions throw before anything is
        /// removed.
        /// </summary>
        public void RemoveTestBlock(int place)
        {
            if (place < 0 || place >= _testBlocks.Count)
            {
                throw new Exception("Can not find");
            }

            lock (_testBlocksLock)
            {
                _testBlocks.RemoveAt(place);
                for (int i = place; i < _testBlocks.Count; i++)
                {
                    _testBlocks[i].ID--;
                }
            }
        }

        /// <summary>
        /// Removes the first block that matches plugin and name, or throws when none matches. The
        /// IDs of the remaining blocks are left as they are.
        /// </summary>
        public void RemoveTestBlock(string testSetPlugin, string name)
        {
            var findTB = GetTestBlock(testSetPlugin, name);
            if (findTB == null)
            {
                throw new Exception("Can not find");
            }

            lock (_testBlocksLock)
            {
                _testBlocks.Remove(findTB);
            }
        }

        /// <summary>
        /// Splits the same way as GetTestBlock(string), so a name without a dot throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void RemoveTestBlock(string fullname)
        {
            if (string.IsNullOrEmpty(fullname))
            {
                throw new Exception("Invalid testblock uuid");
            }

            string[] testNames = fullname.Split('.');
            RemoveTestBlock(testNames[0], testNames[1]);
        }

        /// <summary>
        /// Finds the block by its dotted full name, then removes and reinserts it, so index refers
        /// to the list after removal. Moving the block at 0 to index 2 in a list of four puts it
        /// after the blocks first at 1 and 2. IDs are not renumbered.
        /// </summary>
        public void MoveTestBlock(string name, int index)
        {
            var findTB = GetTestBlock(name);
            if (findTB == null)
            {
                throw new Exception("Can't Find Testblock to move");
            }

            lock (_testBlocksLock)
            {
                _testBlocks.Remove(findTB);
                _testBlocks.Insert(index, findTB);
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("Name = {0}, Uuid = {1}, Status = {2}, Results = {3}, TestBlocks Count = {4}, Current Test Block = '{5}', PrerequisitesRow = '{6}'", Name, Uuid, CurrentStatus, IsPass, _testBlocks.Count, CurrentTestBlock, PrerequisitesRaw);
            return sb.ToString();
        }

        /// <summary>
        /// Hash and equality use Uuid alone, so two separately built cases with the same content
        /// are different keys.
        /// </summary>
        public override int GetHashCode()
        {
            return Uuid.GetHashCode();
        }

        public override bool Equals(object obj)
        {

            TestCase tc = obj as TestCase;
            if (tc != null)
            {
                return tc.Uuid.Equals(Uuid);
            }

            return false;
        }

        /// <summary>
        /// The runner's behaviour a package's failure behaviour (079) names: Inherit is Default;
        /// NextSubTest, NextIteration and NextTest skip the rest of the subtest, iteration and test.
        /// </summary>
        private static TestItemFailureBehavior RunnerBehavior(TestItemFailureBehavior behavior)
        {
            // Every other value, Default included, comes back unchanged, so callers fall back to
            // the next level whenever the result is Default.
            switch (behavior)
            {
                case TestItemFailureBehavior.Inherit: return TestItemFailureBehavior.Default;
                case TestItemFailureBehavior.NextSubTest: return TestItemFailureBehavior.SkipAndContinueMoveToNextTest;
                case TestItemFailureBehavior.NextIteration: return TestItemFailureBehavior.StopIteration;
                case TestItemFailureBehavior.NextTest: return TestItemFailureBehavior.Stop;
                default: return behavior;
            }
        }

        /// <summary>
        /// True once Pause or Abort has taken effect on the case. It keeps the user-mode dialog
        /// from being shown, or shown again, during a pause or abort.
        /// </summary>
        private bool PausedOrAborted()
        {
            return CurrentStatus == Status.Paused || CurrentStatus == Status.Aborted;
        }

        #region Private Methods

        /// <summary>
        /// Execs the test blocks.
        /// </summary>
        /// <param name="list">The list.</param>
        private void ExeTestBlocks(IEnumerable<ILogicTestBlock> list)
        {
            // Each iteration starts as passed; from here on it holds the result of the last block
            // run.
            IsLastPassed = true;

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("---> ExeTestBlocks()");
            }

            // playlistworkflow will take of returning subsets/testbkocks in sequence
            var playlist = new PlayListWorkflow(list, this);
            // New history list for this iteration, which Exec turns into the TCHistory snapshot.
            _testBlocksForHistory = new List<ILogicTestBlock>();
            // One pass per playlist position. The position moves only through the MoveNext calls
            // below, so a pass that neither moves nor breaks runs the same block again, which is
            // how a paused block is picked up after resume.
            while (playlist.HasNext)
            {
                ILogicTestBlock currentTb = playlist.CurrentItem;
                // TB == NULL means that testblock has no logic(empty)
                if (currentTb != null)
                {
                    // Publishing the block under _statusLock lets Abort and Pause reach it.
                    UpdateCurrentTestBlock(currentTb);

                    // if in manual mode, pause
                    if (CurrentStatus == Status.Paused)
                    {
                        // wait for external signal
                        if (_debugLog.IsDebugEnabled)
                        {
                            _debugLog.Debug("Pausing, Wating for resume signal");
                        }

                        this._pauseEvent.WaitOne();

                        // test case is aborted, quit right away
                        if ((bool)Interlocked.CompareExchange(ref _shouldAbort, true, true))
                        {
                            break;
                        }

                        // After a resume on a failed block, IsPass is rebuilt from earlier
                        // positions if the case was passing when the iteration began. With
                        // CurrentIndex 3 the first two playlist items are checked for an enabled,
                        // failed block; with CurrentIndex 0 or 1 there is nothing before it, and
                        // IsPass becomes true.
                        if (!IsLastPassed)
                        {
                            //TP made some changes here fix for TPE12630. Need use the IsPass of the last TB

                            if (_isPassBeforeCurrentIteration)
                            {
                                int index = playlist.CurrentIndex == 0 ? 0 : playlist.CurrentIndex - 1;
                                if (index != 0)
                                {
                                    var TestblockFailed = playlist.Items.Take(index).Any(s => s.RunTest && s.CurrentStatus == Status.Fail && !s.IsPass);

                                    IsPass = !TestblockFailed;
                                }
                                else
                                {
                                    IsPass = true;
                                }
                            }
                            // 1. keep getting current TB in case manupating testcase during run
                            // 2. remove its effect in history table since TB didn't exist
                            currentTb = playlist.CurrentItem;
                            UpdateCurrentTestBlock(currentTb);
                            currentTb?.Reset();
                            // Drops the earlier history clone with the same ID, so a block run
                            // again after resume is recorded once.
                            TestBlocksForHistory.Remove(TestBlocksForHistory.FirstOrDefault(x => x.ID == currentTb.ID));
                        }
                    }

                    if (_debugLog.IsDebugEnabled)
                    {
                        _debugLog.DebugFormat("Current Testblock = {0}", currentTb);
                    }

                    // Checked again because Abort can arrive at any point before the block starts.
                    if ((bool)Interlocked.CompareExchange(ref _shouldAbort, true, true))
                    {
                        break;
                    }

                    // Exec TB
                    currentTb?.Reset();

                    // Runs the current playlist item; its return value is the block's pass result
                    // and drives the failure handling below.
                    IsLastPassed = playlist.ExecuteCurrent();
                    if (_debugLog.IsDebugEnabled)
                    {
                        _debugLog.DebugFormat("Current Status = {0}", CurrentStatus);
                    }

                    // A block skipped by its own condition ends the whole case as Skipped only
                    // when its skip behavior, compared by enum name as text, is
                    // StopAndSkipTestCase. Otherwise the loop continues as it would after a pass.
                    if (currentTb?.CurrentStatus == Status.Skipped)
                    {
                        if (currentTb?.ConditionSkipBehavior == ConditionSkipBehaviorEnum.StopAndSkipTestCase.ToString())
                        {
                            CurrentStatus = Status.Skipped;
                            break;
                        }
                        //else leave run status as pass
                    }

                    bool conditionSkip = false;
                    if ((currentTb?.CurrentStatus == Status.Fail && !IsLastPassed) || currentTb?.CurrentStatus == Status.Wait) // block could ALREADY fail the previous iteration if loop counter is set to higher than 1
                    {
                        IsPass = false;
                    }
                    // Wait status leaves the block failed without a warning, and conditionSkip
                    // then stops the user-mode paths below from turning it into a pass or a
                    // warning.
                    if (currentTb?.CurrentStatus == Status.Wait)
                    {
                        currentTb.isWarning = false;
                        currentTb.IsPass = false;
                        conditionSkip = true;
                    }
                    // tb manual: because user mode optiosn 4,5,6,8 are opportunity windows for subtests, we won't want history to repeat all the tries (just result in 1 column in MS Excel)

                    bool tbManual = false;

                    // Failure handling runs only for a failed block while the case is not paused.
                    // A paused case takes the else branch and stays on this block.
                    if (!IsLastPassed && CurrentStatus != Status.Paused)
                    {
                        // Picks the failure policy from the most specific level that sets one: the
                        // block, then this test case, then the package, and finally Stop. For
                        // example, a block set to Default inside a case set to AskUser gets
                        // AskUser, and Default at all three levels gives Stop. The package's
                        // names stand for the runner's behaviours (RunnerBehavior).
                        var behavior = RunnerBehavior(currentTb?.FailureBehavior ?? TestItemFailureBehavior.Default);
                        if (behavior == TestItemFailureBehavior.Default) //Default is the Actully behavior of TB level 
                        {
                            behavior = RunnerBehavior(this.FailureBehavior);
                        }
                        if (behavior == TestItemFailureBehavior.Default)
                        {
                            behavior = RunnerBehavior(TestCaseManager.Instance.PacakgeFailureBehavior);
                        }
                        if (behavior == TestItemFailureBehavior.Default)
                        {
                            behavior = TestItemFailureBehavior.Stop;
                        }

                        ActualFailureBehavior = behavior;

                        #region DC-4532
                        // A failing non-mandatory block overrides the resolved policy: it is
                        // flagged as warning and handled as SkipAndContinue, which matches no case
                        // in the switch below, so the playlist moves on. Blocks in Wait status
                        // keep the resolved policy.
                        if (currentTb != null && !currentTb.isMandatory && currentTb.CurrentStatus != Status.Wait)
                        {
                            ActualFailureBehavior = TestItemFailureBehavior.SkipAndContinue;
                            currentTb.isWarning = true;
                        }

                        #endregion

                        bool isAction = false;
                        // isAction true stops running blocks for this iteration, and Exec then
                        // applies ActualFailureBehavior.
                        switch (ActualFailureBehavior)
                        {
                            case TestItemFailureBehavior.StopIteration:
                            case TestItemFailureBehavior.PassFailFlag:
                            case TestItemFailureBehavior.Stop:
                            case TestItemFailureBehavior.InformUltimatum:
                            case TestItemFailureBehavior.Default:
                                isAction = true;
                                break;

                            case TestItemFailureBehavior.SkipAndContinueMoveToNextTest:
                                // False from MoveToNextSubTestTestBlock means there is no further
                                // subtest, so the iteration stops. True lets the iteration
                                // continue through MoveNext below, and MoveToNextSubTest tells
                                // Exec not to fail the case.
                                if (playlist.MoveToNextSubTestTestBlock(false) == false)
                                {
                                    isAction = true;
                                    MoveToNextSubTest = false;
                                }
                                else
                                {
                                    MoveToNextSubTest = true;
                                }

                                break;

                            case TestItemFailureBehavior.AskUser:
                                // If Pause or Abort has taken effect, no dialog is shown and, with
                                // isAction false, the playlist moves to the next block.
                                if (!PausedOrAborted())
                                {
                                    UserModeFrm l_frm = null;
                                    // The form is built and shown on the main thread, since
                                    // Windows Forms controls belong to the thread that creates
                                    // them.
                                    ThreadContextManager.RunFromMainThread(() =>
                                    {
                                        l_frm = new UserModeFrm();
                                        l_frm.TestBlocks = list;
                                        l_frm.FailingTestBlockID = currentTb.ID;
                                        l_frm.StartPosition = FormStartPosition.CenterScreen;
                                        l_frm.ShowDialog();
                                    });

                                    // Numbers the retries in the history descriptions, starting at
                                    // 1.
                                    int attempt = 1;//add retry is this is the first 
                                    int index = _testBlocks.IndexOf(currentTb);

                                    bool IsFailed = false;

                                    if (l_frm != null)
                                    {
                                        if (!string.IsNullOrEmpty(l_frm.OperatorNotes))
                                        {
                                            CurrentTestBlock.Logger.LogActionAndResult("Test Operator Notes", l_frm.OperatorNotes);
                                        }
                                        #region new code user mode
                                        // Clone of the block as it failed, added to history once
                                        // before the first retry so the original failure stays in
                                        // the record.
                                        var preRetryClone = currentTb.Clone();//we hold for history to know when do start loop 
                                        bool hadRetry = false;//to know if do clone only once 
                                        // Each Operator choice runs the block again. The loop ends
                                        // on a passing retry, on a pause or abort, or when the
                                        // operator picks any other option in the reshown dialog.
                                        while (l_frm.UserMode == UserModeOptions.Operator)
                                        {
                                            // For blocks that save their parameters for later
                                            // steps, the saved non-Config values are removed from
                                            // the step communicator before the retry.
                                            if (currentTb.SaveAllParametersForNextSteps)
                                            {
                                                CleanTestBlockParameters(currentTb);
                                            }

                                            // Marks that this path adds its own history entries,
                                            // so the general history add at the end of the loop is
                                            // skipped.
                                            tbManual = true;
                                            if (!hadRetry)
                                            {
                                                TestBlocksForHistory.Add(preRetryClone.Clone());
                                                hadRetry = true;
                                            }
                                            IsFailed = true;
                                            currentTb?.Reset();
                                            currentTb.isWarning = false;
                                            // Runs the same playlist item again; the case and
                                            // block results follow the retry.
                                            bool retryPassed = playlist.ExecuteCurrent();
                                            IsPass = retryPassed;
                                            currentTb.IsPass = IsPass;

                                            //tp made some changes  UserModeFrm will comfirm the failure
                                            TestItemFailureBehavior NotifyBehavior = TestCaseManager.Instance.PacakgeFailureBehavior;
                                            // Both outcomes are reported to the notification
                                            // manager with the package failure behavior; a passing
                                            // retry is also flagged as warning.
                                            if (!IsPass == true)
                                            {
                                                NotificationManager.HandleNotificaiton(currentTb, NotifyBehavior);
                                            }
                                            // in case retry passed mark as warning and notify failure
                                            else if (IsPass == true)
                                            {
                                                currentTb.isWarning = true;
                                                NotificationManager.HandleNotificaiton(currentTb, NotifyBehavior);
                                            }

                                            ILogicTestBlock tbclone = currentTb.Clone();
                                            // History copy labelled with the attempt number: a
                                            // block described as "Check" becomes "Check - Retry 1"
                                            // on the first retry.
                                            tbclone.Description = string.Format("{0} - Retry {1}", tbclone.Description, attempt.ToString());
                                            if (retryPassed)
                                            {
                                                TestBlocksForHistory.Add(tbclone.Clone());
                                                break;
                                            }

                                            Action showUserModeForm = new Action(() => { l_frm.ShowDialog(); });
                                            if (PausedOrAborted())
                                            {
                                                TestBlocksForHistory.Add(tbclone.Clone());
                                                break;
                                            }
                                            ThreadContextManager.RunFromMainThread(showUserModeForm);
                                            if (l_frm != null && !string.IsNullOrEmpty(l_frm.OperatorNotes))
                                            {
                                                tbclone.Logger.LogActionAndResult("Test Operator Notes", l_frm.OperatorNotes);
                                            }

                                            //If isFix or isFalseFail or AbortTest or BYPASS it is no longer a failure
                                            if (l_frm != null && (l_frm.UserMode == UserModeOptions.FixAndRetry || l_frm.UserMode == UserModeOptions.FailSkipToNextIteration || l_frm.UserMode == UserModeOptions.FailStop || l_frm.UserMode == UserModeOptions.FailMoveToNextTest))
                                            {
                                                // After a failed retry, the history copy is flagged
                                                // as warning when the operator's next choice ends
                                                // the failure, unless the block is in Wait status.
                                                if (!conditionSkip)
                                                {
                                                    tbclone.isWarning = true;
                                                }
                                            }

                                            TestBlocksForHistory.Add(tbclone.Clone());
                                            index++;
                                            attempt++;
                                        }
                                        #endregion
                                    }

                                    // Any retry leaves the block flagged as warning, and the
                                    // choices below may then clear or set that flag again.
                                    if (!conditionSkip && currentTb != null)
                                    {
                                        currentTb.isWarning = IsFailed ? true : false;
                                    }

                                    // FailContinue fails the block and the case, drops the warning
                                    // left by retries, and sets isAction to stop this iteration;
                                    // Exec then keeps looping.
                                    if (l_frm != null && l_frm.UserMode == UserModeOptions.FailContinue)
                                    {
                                        IsPass = false;
                                        isAction = true;
                                        // mark as fail  and continue 
                                        currentTb.IsPass = false;
                                        IsLastPassed = false;

                                        _currentUserModeOption = UserModeOptions.FailContinue;
                                        //in case this was failed, remov it as warning 
                                        currentTb.isWarning = false;
                                        IsFailed = false;
                                        // this else here for the original history 
                                        _testBlocksForHistory.Add(currentTb.Clone());
                                    }

                                    // These choices count the block and the case as passed with a
                                    // warning, unless the block is in Wait status.
                                    if (l_frm != null &&
                                        (l_frm.UserMode == UserModeOptions.FixAndRetry ||
                                        l_frm.UserMode == UserModeOptions.FailSkipToNextIteration ||
                                        l_frm.UserMode == UserModeOptions.FailStop ||
                                        l_frm.UserMode == UserModeOptions.FailMoveToNextTest)
                                        )
                                    {
                                        if (!conditionSkip)
                                        {
                                            IsPass = true;
                                            currentTb.IsPass = true;
                                            IsLastPassed = true;
                                            currentTb.isWarning = true;

                                            IsFailed = false; // TPE9088
                                        }
                                    }

                                    // Both fix options record FixAndRetry for Exec, whose switch
                                    // has no case for it, so the case status is left as computed
                                    // there.
                                    if (l_frm != null &&
                                        (l_frm.UserMode == UserModeOptions.FixAndContinue || l_frm.UserMode == UserModeOptions.FixAndRetry)
                                        )
                                    {
                                        _currentUserModeOption = UserModeOptions.FixAndRetry;
                                        IsFailed = true;
                                    }

                                    // Skip to next iteration: stop running blocks now, and Exec
                                    // goes on to the next loop.
                                    if (l_frm != null && l_frm.UserMode == UserModeOptions.FailSkipToNextIteration)
                                    {
                                        isAction = true;
                                        _currentUserModeOption = UserModeOptions.FailSkipToNextIteration;
                                    }

                                    if (l_frm != null && l_frm.UserMode == UserModeOptions.FailStop)
                                    {
                                        isAction = true;
                                        _currentUserModeOption = UserModeOptions.FailStop;
                                    }

                                    if (l_frm != null && l_frm.UserMode == UserModeOptions.FailMoveToNextTest)
                                    {
                                        // The same subtest jump as SkipAndContinueMoveToNextTest
                                        // but with true passed; when no subtest is left, the
                                        // iteration stops.
                                        if (playlist.MoveToNextSubTestTestBlock(true) == false)
                                        {
                                            isAction = true;
                                            MoveToNextSubTest = false;
                                        }
                                        else
                                        {
                                            MoveToNextSubTest = true;
                                        }
                                        _currentUserModeOption = UserModeOptions.FailMoveToNextTest;
                                    }
                                }
                                break;
                        }

                        // Leaves the block loop for this iteration, so the blocks after this one
                        // are not run.
                        if (isAction)
                        { 
                            break;
                        }

                        // A failure handled without stopping: go on to the next playlist item.
                        playlist.MoveNext();

                    }
                    else
                    {
                        // While the case or the block is paused, the playlist is not advanced.
                        // After resume the same block comes up again at the top of the loop and is
                        // handled there.
                        // halt executing if TC is paused
                        if (currentTb?.CurrentStatus != Status.Paused && CurrentStatus != Status.Paused)
                        {
                            playlist.MoveNext();
                        }
                    }

                    // Each pass records a clone of the block, unless user-mode retries already
                    // added their own entries.
                    if (tbManual == false)
                    {
                        _testBlocksForHistory.Add(currentTb?.Clone());
                    }
                } // TB!=NULL
            }

            // PNP modification - if all the RunTest flags are false, mark status of TestCase = Status.Skipped
            // since each TestBlock is executed as independent subset, the status of tb should be checked afterards
            var RunBlocks = list.Where(tb => tb.RunTest == true);
            // All returns true on an empty sequence, so a case with no enabled block is marked
            // Skipped as well.
            if (RunBlocks.All(tb => tb.CurrentStatus == Status.Skipped))
            {
                CurrentStatus = Status.Skipped;
            }
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("<--- ExeTestBlocks()");
            }
        }

        /// <summary>
        /// Removes from the step communicator each parameter of the block whose value type is set
        /// and does not contain "Config"; parameters with no value type stay. The third argument
        /// passed is the count of all generated parameters.
        /// </summary>
        private void CleanTestBlockParameters(ILogicTestBlock currentTb)
        {
            var SaveExceptConfig = currentTb.GenerateParamListForExec().Where(r => r.Value.ValueType != null && !r.Value.ValueType.Contains("Config")); //Clean Except configcore var for SaveParm
            int owner = currentTb.GenerateParamListForExec().Count;
            foreach (var kvp in SaveExceptConfig)
            {
                TestStepCommunicator.Me.Remove(kvp.Key, currentTb.Name, owner);
            }
        }

        /// <summary>
        /// Updates the current test block.
        /// </summary>
        /// <param name="testblock">The testblock.</param>
        private void UpdateCurrentTestBlock(ILogicTestBlock testblock)
        {
            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("---> UpdateCurrentTestBlock() with {0}", testblock);
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("Trying to Lock _statusLock");
            }

            // Taking the same lock as Abort, Pause, Resume and CurrentTestBlock means each of them
            // sees either the old block or the new one for its whole run, never both.
            lock (_statusLock)
            {
                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("Lock _statusLock");

                    if (_currentTestBlock != null)
                    {
                        _debugLog.DebugFormat("Old Testblock = '{0}'", _currentTestBlock.Fullname);
                    }
                    else
                    {
                        _debugLog.Debug("Old Testblock is null");
                    }
                }

                _currentTestBlock = testblock;

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.Debug("unlock _statusLock");
                }
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.Debug("<--- UpdateCurrentTestBlock()");
            }

        }

        /// <summary>
        /// Evaluates the condition with the current LoopIteration, once per Exec before looping. A
        /// false result means skip: the case becomes Skipped and passed, with a history entry at
        /// iteration 1. A ConditionException also skips the run but leaves the case in Wait and
        /// failed, with no new history. With no condition it returns false.
        /// </summary>
        private bool NeedToSkip()
        {
            if (_condition == null)
            {
                return false;
            }

            if (_debugLog.IsDebugEnabled)
            {
                _debugLog.DebugFormat("Evaluating Test Condition: {0}", Condition);
            }

            try
            {
                ExpressionRequestArgs condEvalCplmtArgs = new ExpressionRequestArgs
                {
                    TestCaseLoopIteration = LoopIteration
                };

                if (!_condition.Eval(condEvalCplmtArgs))
                {
                    CurrentStatus = Status.Skipped;
                    IsPass = true;
                    _history = new TCHistory(IsPass, CurrentStatus, TestBlocks, 1);
                    return true;
                }

                return false;
            }
            catch (Exceptions.ConditionException ex)
            {
                ex.ReportToDebugLog(_debugLog);
                CurrentStatus = Status.Wait;
                IsPass = false;
                return true;
            }
        }

        private bool disposed = false;

        /// <summary>
        /// Only the pause event needs disposing; Dispose calls this with true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_pauseEvent != null)
                {
                    _pauseEvent.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector no finalizer needs to run; the class declares none.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
