using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultAnalyzers
{
    public static class Preprocessor
    {
        public const double DefaultTickTimeInMs = 2.5;
        public const double Epsilon = 1.0e-7;


        /// <summary>
        /// Strip Zero Padding in a data list.
        /// All data before the first non-zero value will be removed
        /// </summary>
        /// <param name="data">Input data stream</param>
        /// <returns>Data stream without zero padding</returns>
        public static List<double> RemoveZeroPadding(List<double> data)
        {

            if (data != null)
            {
                // Values within Epsilon of zero count as padding.
                int firstNonZeroIndex = data.FindIndex(d => Math.Abs(d) > Epsilon);
                // Mutates and returns the same list that was passed in.
                data.RemoveRange(0, firstNonZeroIndex < 0 ? data.Count : firstNonZeroIndex);
                return data;
            }
            throw new ArgumentNullException("data");
        }

        /// <summary>
        /// Organize data into sub-lists by time windows.
        /// </summary>
        /// <param name="data">Input data stream</param>
        /// <param name="subListSize">Window size</param>
        /// <returns>List of sub-lists of double</returns>
        public static List<List<double>> DivideToTimeWindows(List<double> data, int subListSize)
        {
            if (data == null) { throw new ArgumentNullException("data"); }

            List<List<double>> output = new List<List<double>>();
            int index = 0;
            
            // Only full windows are produced; trailing samples that do not fill a window are
            // dropped, e.g. 25 samples with size 10 give two windows. A size of 0 or less gives an
            // empty list.
            while (subListSize > 0 && index + subListSize <= data?.Count)
            {
                output.Add(data?.GetRange(index, subListSize));
                index += subListSize;
            }
            return output;
        }

        /// <summary>
        /// Average data over X samples
        /// </summary>
        /// <param name="data">Input data stream</param>
        /// <param name="numberOfSamplesToAverage">Number of samples to use in averaging</param>
        /// <returns>Output vector</returns>
        public static List<double> AverageOverNSamples(List<double> data, int numberOfSamplesToAverage)
        {
            if (data == null) { throw new ArgumentNullException("data"); }
            if (numberOfSamplesToAverage <= 0) { throw new ArithmeticException("Number of samples must be a positive integer"); }
            List<double> output = new List<double>();

            double sumOfSamples = 0.0;
            // Forward-looking average: output i averages data[i..i+N-1], so output length equals
            // input length.
            for (int i = 0; i < data.Count; i++)
            {
                //Sum X Samples
                for (int j = 0; j < numberOfSamplesToAverage; j++)
                {
                    if ((i + j) < data.Count)
                    {
                        sumOfSamples += data[i + j];
                    }
                    else
                    {   //Repeat the current sample when hit the end of the vector.
                        // Near the end the missing samples are filled with data[i]; e.g. data
                        // {1,2,3}, N 2: the last output is (3+3)/2 = 3.
                        sumOfSamples += data[i];
                    }
                }
                output.Add(sumOfSamples / numberOfSamplesToAverage);
                sumOfSamples = 0;
            }
            return output;
        }

        /// <summary>
        /// When given a List of Lists, transpose the rows and coideces (used to transpose a row of data vectors)
        /// </summary>
        /// <param name="inputList">List of Lists</param>
        public static List<List<double>> ListTranspose(this List<List<double>> inputList)
        {
            if (inputList != null)
            {
                // Every inner list must be at least as long as the first, and an empty outer list
                // throws on inputList[0]; an empty first inner list gives an empty result.
                int numberOfRows = inputList[0].Count;
                int numberOfCol = inputList.Count;

                List<List<double>> outputList = new List<List<double>>();

                for (int rowCounter = 0; rowCounter < numberOfRows; rowCounter++)
                {
                    List<double> rowVector = new List<double>();
                    for (int colCounter = 0; colCounter < numberOfCol; colCounter++)
                    {
                        rowVector.Add(inputList[colCounter][rowCounter]);
                    }
                    outputList.Add(rowVector);
                }

                return outputList;
            }
            throw new ArgumentNullException("inputList");
        }
    }
}
