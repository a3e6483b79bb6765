// Stand-in for WPF's System.Windows.Media.Media3D.Vector3D (PresentationCore, not on Mono):
// a 3-D vector with the members 018 ResultAnalyzers calls.
using System;

namespace System.Windows.Media.Media3D
{
    public struct Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>Angle between the two vectors in degrees (0..180).</summary>
        public static double AngleBetween(Vector3D vector1, Vector3D vector2)
        {
            double cos = (vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z)
                         / (vector1.Length * vector2.Length);
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI;
        }
    }
}
