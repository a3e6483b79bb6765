// Stand-in for Windows.Devices.Sensors.SensorQuaternion and SensorRotationMatrix (WinRT, not served):
// an orientation turned by a yaw angle about the vertical axis.
using System;

namespace Windows.Devices.Sensors
{
    public sealed class SensorQuaternion
    {
        public float X { get; private set; }
        public float Y { get; private set; }
        public float Z { get; private set; }
        public float W { get; private set; }

        internal static SensorQuaternion FromYaw(double yaw)
        {
            return new SensorQuaternion { Z = (float)Math.Sin(yaw / 2), W = (float)Math.Cos(yaw / 2) };
        }
    }

    public sealed class SensorRotationMatrix
    {
        public float M11 { get; private set; }
        public float M12 { get; private set; }
        public float M13 { get; private set; }
        public float M21 { get; private set; }
        public float M22 { get; private set; }
        public float M23 { get; private set; }
        public float M31 { get; private set; }
        public float M32 { get; private set; }
        public float M33 { get; private set; }

        internal static SensorRotationMatrix FromYaw(double yaw)
        {
            var c = (float)Math.Cos(yaw);
            var s = (float)Math.Sin(yaw);
            return new SensorRotationMatrix { M11 = c, M12 = -s, M21 = s, M22 = c, M33 = 1 };
        }
    }
}
