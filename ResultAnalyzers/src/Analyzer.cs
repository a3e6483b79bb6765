/*
 * Compares actual signals with expected ones through ErrorCalculator and stamps each
 * ResultAnalyzerOutput with an optional error threshold taken from a string-keyed parameter
 * dictionary. Parameters may be given with string keys, or with SupportedParameteres keys that are
 * first translated to their string names. Either way they end up in one dictionary that every
 * Analyze call reads. Single-list analysis is the core, and the list-of-lists and combined forms
 * both route through it, so the count check in PreValidate runs on every pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ResultAnalyzers
{
    public class Analyzer
    {
        public enum SupportedParameteres
        {
            ErrorValueThreshold = 0x01
        }

        private IDictionary<string, object> _parm;
        private IDictionary<SupportedParameteres, string> _supportedParmToString;

        public Analyzer(IDictionary<string, object> parameters = null)
        {
            // The names here must match the literal key read in SetResultOutputProperties, or
            // enum-keyed thresholds are ignored.
            _supportedParmToString = new Dictionary<SupportedParameteres, string>()
            {
                { SupportedParameteres.ErrorValueThreshold, "ErrorValueThreshold" }
            };

            // A null argument becomes an empty dictionary, so later lookups never see a null
            // _parm.
            if (parameters == null)
            {
                _parm = new Dictionary<string, object>();
            }
            else
            {
                _parm = parameters;
            }
        }

        public Analyzer(IDictionary<SupportedParameteres, object> parameters)
        {
            _supportedParmToString = new Dictionary<SupportedParameteres, string>()
            {
                { SupportedParameteres.ErrorValueThreshold, "ErrorValueThreshold" }
            };

            if (parameters == null)
            {
                _parm = new Dictionary<string, object>();
            }

            // The enum overload ignores a null argument, which leaves the empty dictionary set
            // above in place.
            SetParameters(parameters);
        }

        /// <summary>
        /// Analyzes actual versus expected output
        /// </summary>
        /// <param name="actualSignal">Actual Signal</param>
        /// <param name="expectedSignal">Expected Signal</param>
        /// <returns>ResultAnalyzerOuput of comparing axtual signal to expected</returns>
        public ResultAnalyzerOutput Analyze(List<double> actualSignal, List<double> expectedSignal)
        {
            PreValidate(actualSignal, expectedSignal);
            var resultOutput = new ResultAnalyzerOutput(ErrorCalculator.GetError(actualSignal, expectedSignal));
            SetResultOutputProperties(_parm, resultOutput);
            return resultOutput;
        }

        public List<ResultAnalyzerOutput> Analyze(List<List<double>> actualSignal, List<List<double>> expectedSignal)
        {
            PreValidate(actualSignal, expectedSignal);
            // The outer counts are checked here, and each inner pair is checked again by the
            // single-list Analyze.
            return actualSignal.Select((t, index) => Analyze(t, expectedSignal[index])).ToList();
        }

        public ResultAnalyzerOutput GetCombinedAnalysis(List<List<double>> actualSignal, List<List<double>> expectedSignal)
        {
            // Flattening means only the total sample counts have to match; e.g. actual lists of 2
            // and 3 samples pair with expected lists of 3 and 2.
            return Analyze(actualSignal.SelectMany(x => x).ToList(), expectedSignal.SelectMany(x => x).ToList());
        }

        public void SetParameters(IDictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            // Keeps the caller's dictionary itself, so later changes to it affect the Analyze
            // calls that follow.
            _parm = parameters;
        }

        public void SetParameters(IDictionary<SupportedParameteres, object> parameters)
        {
            IDictionary<string, object> outputParam = new Dictionary<string, object>();

            if (parameters != null)
            {
                foreach (var keyValue in parameters)
                {
                    string value;
                    _supportedParmToString.TryGetValue(keyValue.Key, out value);
                    outputParam.Add(value, keyValue.Value);
                }
                SetParameters(outputParam);
            }
        }

        #region Helper Functions
        private static void SetResultOutputProperties(IDictionary<string, object> parameters, ResultAnalyzerOutput resultOutput)
        {
            object value;
            if (parameters.TryGetValue("ErrorValueThreshold", out value) && value != null)
            {
                var parsedValue = Convert.ToDouble(value);
                resultOutput.ErrorValueThreshold = parsedValue;
            }
        }

        private static void PreValidate(IList expected, IList actual)
        {
            if (expected == null || actual == null)
            {
                throw new ArgumentNullException("expected");
            }

            if (expected.Count != actual.Count)
            {
                throw new ArithmeticException("The Expected and Actual list should have the same count");
            }
        }
        #endregion
    }
}
