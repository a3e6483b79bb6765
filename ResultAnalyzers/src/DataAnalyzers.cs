/*
 * Defines a family of single-number statistics over a list of doubles behind one abstract base, so
 * callers can run any of them through the same GetResult call and label the output with Name. The
 * list-of-lists overload applies the single-list statistic to each inner list in turn. The offset
 * variants first smooth the data with a ten-sample forward average from Preprocessor. The
 * threshold variants take their limit at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultAnalyzers
{
    public abstract class DataAnalyzer
    {
        /// <summary>
        /// Run the Data-Analyzer (abstract method) on the data set
        /// </summary>
        /// <param name="dataStream">The data set</param>
        /// <returns>The result as double</returns>
        public abstract double GetResult(List<double> dataStream);

        /// <summary>
        /// Run the Data-Analyzer (abstract method) on a stream of data (multiple sets)
        /// </summary>
        /// <param name="dataStream">The data stream (multiple data sets)</param>
        /// <returns>The output as list of double</returns>
        public virtual List<double> GetResult(List<List<double>> dataStream)
        {
            // Returns one value per inner list, in input order; a null outer list throws from
            // LINQ.
            return dataStream.Select(singleData => GetResult(singleData)).ToList();
        }

        /// <summary>
        /// A string describing the DataAnalyzer
        /// </summary>
        public abstract string Name { get; }
    }

    public class MinimumOffset : DataAnalyzer
    {
        public override string Name
        {
            get { return "Minimum offset"; }
        }

        public override double GetResult(List<double> dataStream)
        {
            // Smoothing damps single-sample spikes. For [0, 10], the window at index 0 pads with
            // its own sample, giving (0 + 10 + 8 * 0) / 10 = 1, and the window at index 1 gives
            // 10, so the minimum is 1. An empty list throws from Min.
            return Preprocessor.AverageOverNSamples(dataStream, 10).Min();
        }
    }

    public class AverageData : DataAnalyzer
    {
        public override string Name
        {
            get { return "Average Value"; }
        }

        public override double GetResult(List<double> dataStream)
        {
            return dataStream.Average();
        }
    }

    public class CountConsecutiveDataAboveThreshold : DataAnalyzer
    {
        private double _errorValueThreshold;
        /// <summary>
        /// Private parameterless constructor, so outside code must supply a threshold.
        /// </summary>
        private CountConsecutiveDataAboveThreshold() { }

        public CountConsecutiveDataAboveThreshold(double errorValueThreshold)
        {
            _errorValueThreshold = errorValueThreshold;
        }

        public override double GetResult(List<double> dataStream)
        {
            // Tracks the current run of values strictly above the threshold and the longest
            // finished run; e.g. threshold 1 with [2, 3, 0, 4, 5, 6] gives runs of 2 and 3, so the
            // result is 3.
            int count = 0, maxCount = 0;
            if (dataStream != null)
            {
                foreach (var data in dataStream)
                {
                    if (data > _errorValueThreshold)
                    {
                        count++;
                    }
                    else
                    {
                        if (count > maxCount)
                        {
                            maxCount = count;
                        }
                        count = 0;
                    }
                }
                // The final run has no closing value below the threshold, so it is compared here.
                return Math.Max(maxCount, count);
            }

            throw new ArgumentNullException("dataStream");
        }

        public double ErrorValueThreshold { get { return _errorValueThreshold; } }

        public override string Name
        {
            get { return "Number Of Consecutive Data Entries Above Threshold Value"; }
        }
    }

    public class DataAboveThreshold : DataAnalyzer
    {
        private double _threshold;
        private DataAboveThreshold() { }

        public DataAboveThreshold(double threshold)
        {
            _threshold = threshold;
        }

        public override double GetResult(List<double> dataStream)
        {
            // Counts values strictly above the threshold; values equal to it are not counted.
            return dataStream.Count(d => d > _threshold);
        }

        public override string Name
        {
            get { return "Number Of Data Entries Above Threshold Value"; }
        }
    }

    public class MaxData : DataAnalyzer
    {
        public override string Name
        {
            get { return "Maximum Value"; }
        }

        public override double GetResult(List<double> dataStream)
        {
            // An empty list throws InvalidOperationException here, as it does in MinData and
            // AverageData.
            return dataStream.Max();
        }
    }

    public class MaximumOffset : DataAnalyzer
    {
        public override string Name
        {
            get { return "Maximum offset"; }
        }

        public override double GetResult(List<double> dataStream)
        {
            // Uses the same smoothing as MinimumOffset; for [0, 10] this gives 10.
            return Preprocessor.AverageOverNSamples(dataStream, 10).Max();
        }
    }

    public class MinData : DataAnalyzer
    {
        public override string Name
        {
            get { return "Minimum Value"; }
        }

        public override double GetResult(List<double> dataStream)
        {
            return dataStream.Min();
        }
    }
}
