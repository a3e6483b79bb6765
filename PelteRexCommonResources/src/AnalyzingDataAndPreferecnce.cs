/*
 * Holds one analysis request and its outcome. The expected and actual data file names,
 * interpolation and matching choices, sensor name, expected results, threshold and start time go
 * in. The result list, output text and pass and error flags come back. Inputs are set by the
 * constructor or properties, and outputs by SetOutput or the setters. The caller runs
 * ValidateInput before use, and no member reads another, so any value can be changed at any time.
 */
using System;
using System.Collections.Generic;

namespace PelteRex.CommonResources
{    
    /// <summary>
    /// An object of this class for pass to the analyzer 
    /// </summary>
    public class AnalyzingDataAndPreferecnce
    {
        #region Private members
        private string _expectedDataFileName;
        private string _actualDataFileName;
        private InterpolationType _typeOfInterpolation;
        private bool _isCalculateActualError;
        private string _sensorNameString;
        /// <summary>
        /// Stores the caller's array reference rather than a copy, so later changes to that array,
        /// or through the getter, are seen here.
        /// </summary>
        private double[] _expectedCalculationResultPerAxis;
        private double _expectedCalculationResult;
        /// <summary>
        /// Not taken by the constructor, so it stays 0.0 until the Threshold setter runs.
        /// </summary>
        private double _threshold;
        private TypeOfDataMatching _typeOfDataMatching;
        private double _startTime;
        /// <summary>
        /// Null until the Result setter assigns a list; nothing in this class fills it.
        /// </summary>
        private List<double> _result;
        /// <summary>
        /// These three stay null and false until SetOutput or their own setters run.
        /// </summary>
        private string _outputString;
        private bool _passed;
        private bool _error;
        #endregion
         
        /// <summary>
        /// A class constructor
        /// </summary>
        /// <param name="expectedDataFileName">Expected data file name</param>
        /// <param name="actualDataFileName">Actual data file name</param>
        /// <param name="typeOfInterpolation">Type of interpolation</param>
        /// <param name="isCalculateActualError">Calculate actual error</param>
        /// <param name="sensorNameString">Tested sensor name</param>
        /// <param name="expectedCalculationResultPerAxis">Expected calculation results per axis</param>
        /// <param name="expectedCalculationResult">Expect calculation result</param>
        /// <param name="typeOfDataMatching">Type Of Data Matching</param>
        /// <param name="startTime">Start time</param>
        public AnalyzingDataAndPreferecnce(string expectedDataFileName, string actualDataFileName, InterpolationType typeOfInterpolation, bool isCalculateActualError, string sensorNameString, double[] expectedCalculationResultPerAxis, double expectedCalculationResult, TypeOfDataMatching typeOfDataMatching, double startTime = 0.0)
        {
            // Arguments are stored as given without checks; null or blank names are caught only
            // later, by ValidateInput.
            _expectedDataFileName = expectedDataFileName;   
            _actualDataFileName = actualDataFileName;
            _typeOfInterpolation = typeOfInterpolation;                
            _isCalculateActualError = isCalculateActualError;
            _sensorNameString = sensorNameString;
            _expectedCalculationResultPerAxis = expectedCalculationResultPerAxis;
            _expectedCalculationResult = expectedCalculationResult;
            _typeOfDataMatching = typeOfDataMatching;
            // startTime is 0.0 when the caller omits it.
            _startTime = startTime;

        }

        /// <summary>
        /// Set the output parameters
        /// </summary>
        public void SetOutput(string outputString, bool passed, bool error)
        {
            // Replaces all three outcome values together; Result is left as it was and is set only
            // through its property.
            _outputString = outputString;
            _passed = passed;
            _error = error;
        }

        /// <summary>
        /// Check if the analyze preferences was configured correctly
        /// </summary>
        public bool ValidateInput()
        {
            // Each check fails on null, empty or whitespace-only text, such as a name of three
            // spaces, and the first failure returns false at once.
            if (String.IsNullOrWhiteSpace(_expectedDataFileName))
            {
                return false;
            }

            if (String.IsNullOrWhiteSpace(_actualDataFileName))
            {
                return false;
            }

            if (String.IsNullOrWhiteSpace(_sensorNameString))
            {
                return false;
            }

            // Interpolation, matching type, expected results, threshold and start time are not
            // checked, so a null per-axis array still validates.
            return true;
        }

        public string ExpectedDataFileName
        {
            get
            {
                return _expectedDataFileName;
            }
            set
            {
                _expectedDataFileName = value;
            }
        }

        public string ActualDataFileName
        {
            get
            {
                return _actualDataFileName;
            }
            set
            {
                _actualDataFileName = value;
            }
        }

        public TypeOfDataMatching TypeOfDataMatching
        {
            get
            {
                return _typeOfDataMatching;
            }
            set
            {
                _typeOfDataMatching = value;
            }
        }

        public InterpolationType TypeOfInterpolation
        {
            get
            {
                return _typeOfInterpolation;
            }
            set
            {
                _typeOfInterpolation = value;
            }
        }

        public bool IsCalculateActualError
        {
            get
            {
                return _isCalculateActualError;
            }
            set
            {
                _isCalculateActualError = value;
            }
        }

        public string SensorNameString
        {
            get
            {
                return _sensorNameString;
            }
            set
            {
                _sensorNameString = value;
            }
        }

        public double[] ExpectedCalculationResultPerAxis
        {
            get
            {
                return _expectedCalculationResultPerAxis;
            }
            set
            {
                _expectedCalculationResultPerAxis = value;
            }
        }

        public double ExpectedCalculationResult
        {
            get
            {
                return _expectedCalculationResult;
            }
            set
            {
                _expectedCalculationResult = value;
            }
        }

        public double StartTime
        {
            get
            {
                return _startTime;
            }

            set
            {
                _startTime = value;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so adding to it changes this object's result.
        /// </summary>
        public List<double> Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        public string OutputString
        {
            get
            {
                return _outputString;
            }
            set
            {
                _outputString = value;
            }
        }

        /// <summary>
        /// Passed and Error are separate flags that nothing here ties together, so any combination
        /// can be set.
        /// </summary>
        public bool Passed
        {
            get
            {
                return _passed;
            }
            set
            {
                _passed = value;
            }
        }

        public bool Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        /// <summary>
        /// Unlike the other inputs, only this setter gives the threshold a value.
        /// </summary>
        public double Threshold
        {
            get
            {
                return _threshold;
            }
            set
            {
                _threshold = value;
            }
        }
    }
}
