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
        None = 7
    }

    public enum TestItemFailureBehavior
    {
        NextStep,
        NextSubTest,
        NextIteration,
        NextTest,
        Stop,
        Manual,
        Inherit
    }

    public enum StepType
    {
        SetupType,
        TestType,
        InitType,
        CleanUpType,
        VerifyType
    }
}
