/*
 * Outcome of reading one sensor field value: Success or Exception.
 */
#region Usings

#endregion
namespace SensorViewer.Common.Enums
{
    public enum SensorFieldValueStatus
    {
        Success,
        Exception
    }
}
