namespace APSCommon.Drivers
{
    /// <summary>
    /// Called with the new value when a watched platform state changes.
    /// </summary>
    public delegate void StateChangeEventHandler<T>(T newState) where T : struct;
}
