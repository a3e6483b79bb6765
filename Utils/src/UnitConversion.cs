using System.Globalization;

namespace Utils
{
    public static class UnitConversion
    {
        public static double ConvertSecToMilliSec(double seconds)
        {
            return seconds * 1000;
        }

        public static double ConvertMilliSecToSec(double milliSeconds)
        {
            return milliSeconds / 1000;
        }

        /// <summary>
        /// Parses a number written with either the current or the invariant culture.
        /// </summary>
        public static double DoubleParse(string value)
        {
            double result;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
                return result;
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static int IntParse(string value)
        {
            return (int)DoubleParse(value);
        }
    }
}
