// Stand-in for Windows7.Sensors.Sensors.Orientation.DeviceOrientationReport (not served): a reading
// of an orientation sensor with its quaternion and rotation matrix.
using System;
using System.Collections.Generic;

namespace Windows7.Sensors.Sensors.Orientation
{
    public class DeviceOrientationReport : SensorDataReport
    {
        public DeviceOrientationReport(DateTime timestamp, IDictionary<PropertyKey, object> values, float[] quaternion, float[] rotationMatrix)
            : base(timestamp, values)
        {
            QuaternionAsArray = quaternion;
            RotationMatrixAsArray = rotationMatrix;
        }

        public float[] QuaternionAsArray { get; private set; }
        public float[] RotationMatrixAsArray { get; private set; }
    }
}
