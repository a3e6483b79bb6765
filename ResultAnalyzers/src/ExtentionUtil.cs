/*
 * Converts between WPF Vector3D values and lists of doubles, both for a single vector and for
 * axis-major sensor data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

namespace ResultAnalyzers
{
    public static class ExtentionUtil
    {
        public static List<double> ToList(this Vector3D vector)
        {
            return new List<double>() { vector.X, vector.Y, vector.Z };
        }

        public static Vector3D ToVector3D(this List<double> dataList)
        {
            // A null list also fails this test, since the null-conditional count is null.
            if (dataList?.Count != 3)
            {
                throw new ArgumentException("Argument must be a 3D Vector");
            }
            else
            {
                return new Vector3D(dataList[0], dataList[1], dataList[2]);
            }
        }

        public static List<Vector3D> ToVector3D(this List<List<double>> dataList)
        {
            // Input is one list per axis; transposing yields one list per sample, and only the
            // first sample's width is checked.
            dataList = Preprocessor.ListTranspose(dataList);
            if (dataList[0].Count != 3)
            {
                throw new ArgumentException("Argument must be a 3D Vector");
            }
            else
            {
                return dataList.Select(t => new Vector3D(t[0], t[1], t[2])).ToList();
            }
        }
    }
}
