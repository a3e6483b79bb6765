/*
 * Holds two numeric helpers: per-axis averaging over a window of samples, and a percentage
 * histogram of the steps between consecutive values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultAnalyzers
{
    public static class AnalyzerActions
    {
        public static List<double> CalculateAvargeVector(List<List<double>> input,
                                                         int startIndex,
                                                         int lastIndex)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            //Make sure that we don't have bad input..

            if ((lastIndex - startIndex) < 0)
            {
                throw new ArgumentException(String.Format("Can't calculate average. Start Index= {0} , End Index = {1}", startIndex, lastIndex));
            }
            if ((lastIndex - startIndex) > input[0].Count)
            {
                throw new ArgumentException(String.Format("Can't calculate average of {0} out of a {1} data records. Start Index= {2} , End Index = {3}",
                                             lastIndex - startIndex, input[0].Count, startIndex, lastIndex));
            }
            // Input is one list per axis, and only the window length is checked against the first
            // axis. An empty window is widened to one sample, so start 0 and last 0 average just
            // sample 0.
            return (from axis in input select axis.GetRange(startIndex, ((lastIndex - startIndex) != 0) ? (lastIndex - startIndex) : 1).Average()).ToList();
        }

        public static List<KeyValuePair<double, double>> CalculateNumberOfDeltas(List<double> actualVector)
        {
            
            List<double> deltas = new List<double>();

            // A null input makes the bound null and the comparison false, so the result is an
            // empty list.
            for (int i = 0; i < (actualVector?.Count - 1); i++)
            {
                deltas.Add(actualVector[i + 1] - actualVector[i]);
            }

            // Deltas within 1e-6 of an earlier distinct delta count in that delta's group only.
            List<double> keys = new List<double>();
            foreach (double delta in deltas)
            {
                if (!keys.Any(k => Math.Abs(delta - k) < 1.0e-6))
                {
                    keys.Add(delta);
                }
            }

            return deltas.GroupBy(d => keys.First(k => Math.Abs(d - k) < 1.0e-6))
                         .Select(d => new KeyValuePair<double, double>(d.Key, (d.Count() * 100) / deltas.Count)).ToList();
        }
    }
}
