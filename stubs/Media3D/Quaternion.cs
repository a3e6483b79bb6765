// Stand-in for WPF's System.Windows.Media.Media3D.Quaternion (PresentationCore, not on Mono):
// the four components and the component-wise Subtract that 018 ResultAnalyzers calls.
namespace System.Windows.Media.Media3D
{
    public struct Quaternion
    {
        public Quaternion(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double W { get; set; }

        public static Quaternion Subtract(Quaternion left, Quaternion right)
        {
            return new Quaternion(left.X - right.X, left.Y - right.Y, left.Z - right.Z, left.W - right.W);
        }
    }
}
