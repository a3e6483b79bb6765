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
        Paused
    }

    public enum ConditionSkipBehaviorEnum
    {
        /// <summary>
        /// ContinueTest is 0, which makes it the default.
        /// </summary>
        ContinueTest,   
        SkipTest     
    }
}
