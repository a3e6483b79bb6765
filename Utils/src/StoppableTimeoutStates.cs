namespace Utils
{
    /// <summary>
    /// Value put into a step's [StoppableTimeout] properties: Disabled ends the wait at once.
    /// </summary>
    public enum StoppableTimeoutStates
    {
        Disabled = 0
    }
}
