/*
 * Holds one column's error values and derives statistics from them on demand. The constructor
 * keeps only finite values. Each statistic property runs its analyzer class once and caches the
 * result in a field that starts as NaN, so NaN means not yet computed. The threshold counters
 * return NaN until ErrorValueThreshold has been given a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultAnalyzers
{
    public class ResultAnalyzerOutput
    {
        #region ctor

        public ResultAnalyzerOutput(List<double> errorVector)
        {
            if (errorVector == null)
            {
                throw new ArgumentNullException("errorVector");
            }
            // Filtering here means every statistic ignores NaN and infinite errors; [1, NaN, 3] is
            // stored as [1, 3].
            _errorsVector = errorVector.Where(x => !double.IsNaN(x)&&!double.IsInfinity(x)).ToList();
        }
        #endregion

        #region  methods

        public override string ToString()
        {
            // Reading the four statistics here computes and caches any that were not yet
            // evaluated; the values are comma-separated and formatted with the "N" specifier.
            return
                $"Average error: ,{AverageError.ToString("N")}, Maximum error: ,{MaxError.ToString("N")}, Minimum error: ,{MinError.ToString("N")}, Standard deviation: ,{StandardDeviation.ToString("N")} ";
        }

        public double GetNumberOfErrorsAboveThereshold()
        {
       
            //if the threshold wasn't set earlier
            if (double.IsNaN(_errorValueThreshold))
            {
                return double.NaN;
            }

            var algorithm = new DataAboveThreshold(_errorValueThreshold);
            // The checked cast throws OverflowException if the analyzer result is negative, NaN or
            // too large for uint.
            return checked ((uint)algorithm.GetResult(_errorsVector));

        }

        public double GetNumberOfConsecutiveErrorsAboveThereshold()
        {
       
            //if the threshold wasn't set earlier
            if (double.IsNaN(_errorValueThreshold))
            {
                return double.NaN;
            }

            var algorithm = new CountConsecutiveDataAboveThreshold(_errorValueThreshold);
            return checked ((uint)algorithm.GetResult(_errorsVector));

        }

       

        #endregion

        #region properties

        public double MaxError
        {
            get
            {
                // A result that is itself NaN leaves the cache looking empty, so the analyzer runs
                // again on the next read.
                if (double.IsNaN(_maxError))
                {
                    var algorithm = new MaxData();
                    _maxError = algorithm.GetResult(_errorsVector);
                }

                return _maxError;
            }
        }
        public double MinError 
        {
            get
            {
                if (double.IsNaN(_minError))
                {
                    var algorithm = new MinData();
                    _minError = algorithm.GetResult(_errorsVector);
                }

                return _minError;
            }
        }
        
        public double AverageError
        {
            get
            {
                if (double.IsNaN(_averageError))
                {
                    var algorithm = new AverageData();
                    _averageError = algorithm.GetResult(_errorsVector);
                }

                return _averageError;
            }
        }
        
        public double StandardDeviation
        {
            get
            {
                if (double.IsNaN(_standardDeviation))
                {
                    // StandardDeviation divides by the number of values (population form), and on
                    // an empty vector its Average call throws InvalidOperationException.
                    var algorithm = new StandardDeviation();
                    _standardDeviation = algorithm.GetResult(_errorsVector);
                }

                return _standardDeviation;
            }
        }

        public double MaximumOffset
        {
            get
            {
                if (double.IsNaN(_maximumOffset))
                {
                    var algorithm = new MaximumOffset();
                    _maximumOffset = algorithm.GetResult(_errorsVector);
                }

                return _maximumOffset;
            }
        }
        public double MinimumOffset
        {
            get
            {
                if (double.IsNaN(_minimumOffset))
                {
                    var algorithm = new ResultAnalyzers.MinimumOffset();
                    _minimumOffset = algorithm.GetResult(_errorsVector);
                }

                return _minimumOffset;
            }
        }

        public double ErrorValueThreshold
        {
            get => _errorValueThreshold;
            // Assigning NaN returns the object to the unset state, in which the threshold counters
            // give NaN.
            set => _errorValueThreshold = value;
        }

        /// <summary>
        /// Exposes the stored list itself; changing it after a statistic has been read leaves that
        /// cached statistic out of date.
        /// </summary>
        public List<double> ErrorsVector => _errorsVector;

        #endregion

        #region private members

        private List<double> _errorsVector;
        private double _maxError = double.NaN;
        private double _minError = double.NaN;
        private double _averageError = double.NaN;
        private double _standardDeviation = double.NaN;
        private double _maximumOffset = double.NaN;
        private double _minimumOffset = double.NaN;
        private double _errorValueThreshold = double.NaN;
        

        #endregion
    }
}
