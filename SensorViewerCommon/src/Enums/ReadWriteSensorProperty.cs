/*
 * Keys for writable sensor properties; SensorViewModel builds its polling-interval property from
 * PollingInterval. Values are implicit, so inserting a member renumbers all members after it.
 */
#region Usings

#endregion
namespace SensorViewer.Common.Enums
{
    public enum ReadWriteSensorProperty
    {
        None ,
        ReadingTransform,
        ReportInterval,
        ReportLatency,
        ReadingType,
        Sensitivity,
        PollingInterval,
        SubscribedActivities,

        // Names the WinRT and Win10 back ends use.
        SENSOR_STATUS,
        DesiredDisplayOrientation,
        MinimumReportInterval,
        SubscribeActivity,
        SensorType
    }
}
