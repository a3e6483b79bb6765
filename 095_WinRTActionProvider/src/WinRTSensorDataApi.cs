namespace WinRTActionProvider
{
    /// <summary>
    /// Properties that can be listed for display but not set.
    /// </summary>
    public enum ReadOnlySensorProperty
    {
        DeviceId,
        GUID,
        PersistentUniqueId,
        InstanceId,
        MaxBatchSize,
        MinReportInterval,
        PowerInMilliwatts,
        SubscribedActivities,
        SupportedActivities,
        MaxDistanceInMillimeters,
        MinDistanceInMillimeters,
        ReadingType
    }

    /// <summary>
    /// Reasons carried by WinRTApiException; the accelerometer raises only SENSOR_INIT_FAILED and
    /// the two PROPERTY_NOT_SUPPORTED values.
    /// </summary>
    public enum WinRTFailureReason
    {
        PROPERTY_NOT_SUPPORTED_VALUE_TYPE,
        PROPERTY_NOT_SUPPORTED,
        READING_NULL,
        READING_EMPTY,
        SENSOR_INIT_FAILED,
        UNKNOWN
    }
}
