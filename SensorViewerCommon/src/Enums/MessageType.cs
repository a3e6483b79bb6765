/*
 * Five-member enum of message kinds, numbered 0 to 4 from Info to Debug.
 */
#region Usings

#endregion
namespace SensorViewer.Common.Enums
{
    public enum MessageType
    {
        Info,
        Error,
        Warning,
        Success,
        Debug
    }
}
