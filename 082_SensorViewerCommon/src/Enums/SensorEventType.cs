#region Usings

#endregion
namespace SensorViewer.Common.Enums
{
    /// <summary>
    /// Kinds of events a sensor can raise.
    /// </summary>
    public enum SensorEventType
    {
        DataUpdated,
        Shaken,

        // Names the WinRT and Win10 back ends use.
        ReadingChanged,
        DataChanged,
        Data,
        ON_DATA_EVENT,
        Unknown
    }
}
