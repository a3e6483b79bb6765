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
        Shaken
    }
}
