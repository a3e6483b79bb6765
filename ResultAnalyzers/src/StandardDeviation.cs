using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultAnalyzers
{
    public class StandardDeviation:DataAnalyzer
    {
        #region methods

        /// <summary>
        /// impementeis the need algorithms on the data and returns the result
        /// </summary>
        /// <param name="dataStream"></param>
        /// <returns></returns>
        public override double GetResult(List<double> dataStream)
        {
            // Population standard deviation, dividing by N rather than N-1. For example, [1, 3]
            // gives 1. Average throws InvalidOperationException on an empty list.
            double avg = dataStream.Average();
            double sumSqrt = dataStream.Sum(d => ((d - avg) * (d - avg)));
            return Math.Sqrt(sumSqrt / (dataStream?.Count).Value);
        }
        #endregion
        
        #region properties
        public override string Name {
            get { return "Standard Deviation Value"; }
        }

        #endregion

    }
}
