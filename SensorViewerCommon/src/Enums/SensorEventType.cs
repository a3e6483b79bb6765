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

        // The name the WinRT and Win10 back ends use for a new reading.
        ReadingChanged
    }
}
