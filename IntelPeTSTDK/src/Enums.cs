namespace Intel.PeTS.TDK
{
    public enum Status
    {
        /// <summary>
        /// Unknown is 0, so an unset Status reads as Unknown.
        /// </summary>
        Unknown, // default status
        Preparing,
        Done, // step and test items
        Error,
        Failed,
        Aborted,
        Passed,
        Deselected,
        ConditionSkip,
        FullyManual,
        NotRunning,
        Running,
        Paused,
        // Names the runner (TestCasesLib) and its front ends use.
        INPROGRESS,
        COMPLETED,
        ERROR,
        ABORTING,
        PAUSING,
        ABORT,
        SKIPPED,
        CONDITION,
        NOTRUN_FAILURE,
        NOTRUN_DISABLED,
        NOTRUN_FULLYMANUAL,
        Pass,
        Fail,
        Pause,
        Stop,
        Stopped,
        Skip,
        Skipped,
        Wait,
        NotRun,
        Manual,
        PartiallyFailed,
        Ready,
        // Names the main window (ComplianceTool) uses.
        RECONNECTING_STATE,
        RunningWithoutLog,
        SucceedWithUserActions,
        NotApplicable
    }

    public enum ConditionSkipBehaviorEnum
    {
        /// <summary>
        /// ContinueTest is 0, which makes it the default.
        /// </summary>
        ContinueTest,   
        SkipTest,
        StopAndSkipTestCase
    }
}
