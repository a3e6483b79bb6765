namespace Utils
{
    /// <summary>
    /// The kinds of automation parameter values (AutomationParameter.Type), which the automation
    /// answers dialog checks an edited value against.
    /// </summary>
    public enum AutoParameterTypes
    {
        Text,
        BOOL,
        FilePath,
        APSConnector,
        COMPort,
        TestAnswersSource
    }
}
