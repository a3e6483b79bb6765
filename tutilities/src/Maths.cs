/*
 * Computes root mean square and arithmetic means over whole arrays or a half-open index range,
 * plus the magnitude of a negative two's-complement value of a given width, using BitsOperations
 * to test its sign bit.
 */
namespace tutilities
{
    using System;

    public class Maths
    {
        public static double CalculateRMS(double[] _params)
        {
            double res=0;
            for (int i = 0; i < _params.Length; i++)
            {
                res += Math.Pow(_params[i], 2);
            }
           // Square root of the mean of squares: {3, 4} gives sqrt(12.5), about 3.54; an empty
           // array gives 0.0 / 0, which is NaN.
           return Math.Sqrt(res / _params.Length); 
        }

        public static double CalculateAVG(uint[] _params)
        {
            double sum = 0;
            for (int i = 0; i < _params.Length; i++)
            {
                sum +=_params[i];
            }
            // Sums in double so the division keeps the fraction; {1, 2}
            // gives 1.5.
            return (sum / _params.Length);

        }

        /// <summary>
        /// Averages indexes from up to but excluding to; for {2, 4, 6} with from 1 and to 3 the
        /// result is (4 + 6) / 2 = 5, and from equal to to gives NaN.
        /// </summary>
        public static double CalculateAVG(uint[] _params, int from, int to)
        {
            double sum = 0;
            for (int i = from; i < to; i++)
            {
                sum += _params[i];
            }
            return (double)(sum / (to - from));
        }

        public static double CalculateAVG(int[] _params)
        {
            double sum = 0;
            for (int i = 0; i < _params.Length; i++)
            {
                sum += _params[i];
            }
            // Sums in double so the division keeps the fraction.
            return (double)(sum / _params.Length);

        }

        public static double CalculateAVG(int[] _params, int from, int to)
        {
            double sum = 0;
            for (int i = from; i < to; i++)
            {
                sum += _params[i];
            }
            return (double)(sum / (to - from));
        }

        public static double CalculateAVG(double[] _params)
        {
            double sum = 0;
            for (int i = 0; i < _params.Length; i++)
            {
                sum += _params[i];
            }
            return (double)(sum / _params.Length);

        }

        public static double CalculateAVG(double[] _params, int from, int to)
        {
            double sum = 0;
            for (int i = from; i < to; i++)
            {
                sum += _params[i];
            }
            return (double)(sum / (to - from));
        }

        public static int TwosCompliments(int value, int numberOfBits)
        {
            int maskBit = 0;
            if (numberOfBits < 0)
                throw new Exception(string.Format("Wrong input parameter:{0}", "numberOfBits"));
            // A clear sign bit at numberOfBits - 1 means the value is non-negative and is returned
            // unchanged.
            if (!BitsOperations.IsBitInHightLevel((uint)value, numberOfBits - 1))
                return value;
            else
            {
                for (int i = 0; i < numberOfBits; i++)
                {
                    maskBit = maskBit << 1 | 1;
                }
                // Inverts within the width and adds one to give the magnitude: 0b1010 in 4 bits
                // gives 0b0101 + 1 = 6.
                return (~value & maskBit) + 1;
            }
          
        }
    }
}
