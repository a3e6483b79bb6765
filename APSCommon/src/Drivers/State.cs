namespace APSCommon.Drivers
{
    /// <summary>
    /// A state of the platform (T: SystemState, MeState, ...) that a driver watches for changes.
    /// </summary>
    public class State<T> where T : struct
    {
    }
}
