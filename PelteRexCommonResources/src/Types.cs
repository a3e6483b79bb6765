using System.ComponentModel;

namespace PelteRex.CommonResources
{
    public enum AxesSignedness
    {
        Signed = 0,
        Unsigned = 1
    }

    // ReSharper disable InconsistentNaming
    public enum AxisSensorNames
    {
        X,
        Y,
        Z,
        W
    }

    public enum RotationMatrix
    {
        fRM11,
        fRM12,
        fRM13,
        fRM21,
        fRM22,
        fRM23,
        fRM31,
        fRM32,
        fRM33
    }

    public enum QuaternionAxisNames
    {
        fX,
        fY,
        fZ,
        fW
    }
    // ReSharper restore InconsistentNaming

    /// <summary>
    /// <see cref="Win8Compass2DAxes"/> For internal use
    /// </summary>
    public enum Win8Compass2DAxes
    {
        HeadingMagneticNorth,
        HeadingTrueNorth
    }

    public enum SimpleOrientationValuesWrpapper
    {
        NotRotated = 0,
        Rotated90DegreesCounterclockwise = 1,
        Rotated180DegreesCounterclockwise = 2,
        Rotated270DegreesCounterclockwise = 3,
        Faceup = 4,
        Facedown = 5
    }

    /// <summary>
    /// Numbering starts at 1, so 0 is not a command.
    /// </summary>
    public enum ActionManagerCommands
    {
        Add = 1,
        Remove,
        SetInterval,
        UpdateSensorOsReadRate,
        GetDataClock,
        GetDataEvent,
        StopDataClock,
        StopDataEvent
    }

    /// <summary>
    /// The values are flags, so combining them can give a named value. ReceivedAndSystem is 0x06,
    /// which is System with Received. All is 0x07, which is System with Received and Relative.
    /// </summary>
    [System.Flags]
    public enum TimestampType
    {
        [Description("None")]
        None = 0x00,

        [Description("System time")]
        System = 0x04,

        [Description("Received update event")]
        Received = 0x02,

        [Description("Relative time")]
        Relative = 0x01,

        [Description("Both Received and System time")]
        ReceivedAndSystem = System | Received,

        [Description("All")]
        All = System | Received | Relative
    }

    /// <summary>
    /// Values are set explicitly and Unknown is 0.
    /// </summary>
    public enum CustomSensorType
    {
        Unknown = 0,
        UV = 1,
        StepCounter = 2,
        DeviceContext = 3,
        DeviceMovement = 4,
        AG = 5,
        AM = 6,
        LinearAccelerometer = 7, 
        OEMAlgo = 8,
        OEMMag = 9,
    }
}
