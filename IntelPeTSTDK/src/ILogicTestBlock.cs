/*
 * Defines a test block as a test item with a parent test case, a logger, run conditions, a success
 * criterion, and parameter lists for editing and for execution.
 */
using Utils.ResultsLog;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// Test Block Interface
    /// </summary>
    public interface ILogicTestBlock : ITestItem
    {
        string TestSetPlugin { get; }
        string Fullname { get; }
        bool Inverted { get; set; }
        bool SaveAllParametersForNextSteps { get; set; }
        IResultLogger Logger { get; }
        ITestCase Parent { get; set; }
        string SuccessCriterion { get; set; }
        bool UseLocalAgent { get; set; }
        bool ExecuteInLocalUserSession { get; set; }
        string ConditionSkipBehavior { get; set; }
        string Condition { get; set; }
        PackagesManagerLib.StepType TestStepType { get; set; }
        Parameters GetEditableParameters ();
        Parameters GenerateParamListForExec();
        /// <summary>
        /// TCHistory calls Clone on each step to keep a copy of it in the history.
        /// </summary>
        ILogicTestBlock Clone();
        string PrerequisitesRaw { get; set; }
    }
}
