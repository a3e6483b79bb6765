/*
 * Enumerations shared by the package model: the operator's answers and modes, the ways a failed
 * test item is handled, and the kinds of step. XmlSerializer writes enum attributes by member
 * name, so renaming a member changes the XML text, and files holding the old name will no longer
 * load.
 */
namespace PackagesManagerLib
{
    public enum UserModeOptions
    {
        Retry = 0,
        Continue = 1,
        Stop = 2,
        ContinueNextStep = 3,
        ContinueNextIteration = 4,
        ContinueNextSubTest = 5,
        ContinueNextTest = 6,
        None = 7,
        // Answers of the ask-user dialog and the operator mode the runner (TestCasesLib) uses.
        FixAndRetry,
        FixAndContinue,
        FailContinue,
        FailStop,
        FailMoveToNextTest,
        FailSkipToNextIteration,
        Operator,
        Other
    }

    public enum TestItemFailureBehavior
    {
        NextStep,
        NextSubTest,
        NextIteration,
        NextTest,
        Stop,
        Manual,
        Inherit,
        // Names the runner, the main window and the notifications use.
        Default,
        AskUser,
        InformUltimatum,
        ContinueOnFail,
        ContinueOnStepError,
        Ignore,
        SkipAndContinue,
        SkipAndContinueMoveToNextTest,
        StopIteration,
        OverrideChild,
        DoNotOverrideChain,
        PassFailFlag,
        CONTINUE_TC_ON_FAILURE,
        STOP_TP_ON_FAILURE
    }

    public enum StepType
    {
        SetupType,
        TestType,
        InitType,
        CleanUpType,
        VerifyType,
        TEST_STEP,
        setup
    }
}
