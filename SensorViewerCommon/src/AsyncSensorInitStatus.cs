/*
 * Declares a two-member status enum, Success or Error, numbered 0 and 1.
 */
#region Usings

#endregion
namespace SensorViewer.Common
{
    public enum AsyncSensorInitStatus
    {
        Success,
        Error
    }
}
