// Stand-in for the Windows.Devices.Sensors enumerations (WinRT, not served).
namespace Windows.Devices.Sensors
{
    public enum SensorReadingType { Absolute = 0, Relative = 1 }

    public enum SensorOptimizationGoal { Precision = 0, PowerEfficiency = 1 }

    public enum AccelerometerReadingType { Standard = 0, Linear = 1, Gravity = 2 }

    public enum MagnetometerAccuracy { Unknown = 0, Unreliable = 1, Approximate = 2, High = 3 }

    public enum SimpleOrientation
    {
        NotRotated = 0,
        Rotated90DegreesCounterclockwise = 1,
        Rotated180DegreesCounterclockwise = 2,
        Rotated270DegreesCounterclockwise = 3,
        Faceup = 4,
        Facedown = 5
    }

    public enum ActivityType { Unknown = 0, Idle = 1, Stationary = 2, Fidgeting = 3, Walking = 4, Running = 5, InVehicle = 6, Biking = 7 }

    public enum ActivitySensorReadingConfidence { High = 0, Low = 1 }

    public enum PedometerStepKind { Unknown = 0, Walking = 1, Running = 2 }
}
