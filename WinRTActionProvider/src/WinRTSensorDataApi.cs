/*
 * Enumerations that name the read-only sensor properties and the failure reasons. Each enumeration
 * has a second group of alternate names for the Win10 back end.
 */
namespace WinRTActionProvider
{
    /// <summary>
    /// The accelerometer reports its minimum interval under MinReportInterval, while
    /// MinimalReportInterval and MinimumReportInterval are separate members.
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
        ReadingType,

        // Names the Win10 back end uses.
        DeviceID,
        DeviceName,
        ID,
        MaximalDistance,
        MinimalDistance,
        MinimalReportInterval,
        MinimumReportInterval,
        PowerConsumptionInMilliwatts,
        SensorID,
        SensorType
    }

    /// <summary>
    /// The accelerometer raises SENSOR_INIT_FAILED, PROPERTY_NOT_SUPPORTED and
    /// PROPERTY_NOT_SUPPORTED_VALUE_TYPE.
    /// </summary>
    public enum WinRTFailureReason
    {
        PROPERTY_NOT_SUPPORTED_VALUE_TYPE,
        PROPERTY_NOT_SUPPORTED,
        READING_NULL,
        READING_EMPTY,
        SENSOR_INIT_FAILED,
        UNKNOWN,

        // Names the Win10 back end uses.
        ArgumentOutOfRange,
        CreationFailed,
        FailedCreatingSensor,
        GeneralNullObject,
        GenericException,
        InitFailed,
        InvalidParameter,
        InvalidProperty,
        InvalidPropertyValue,
        InvalidValue,
        NullReading,
        PollingFailed,
        PropertyChangeFailed,
        PropertyDoesNotExist,
        PropertyNotExists,
        PropertyNotFound,
        PropertyValueNotAccepted,
        PropertyValueNotSupported,
        PropertyValueNotValid,
        ReadingFailed,
        ReadingIsEmpty,
        ReadingIsNull,
        ReadingNotAvailable,
        SensorInitFailed,
        SensorInitializationFailed,
        SensorInitializeError,
        SensorNotFound,
        SensorNotSupported,
        SensorUnsupport,
        WrongPropertyName
    }
}
