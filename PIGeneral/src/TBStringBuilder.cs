using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils.GlobalParameter;

namespace PIGeneral
{
    /// <summary>
    /// string builder
    /// </summary>
    [TestBlock(Name = "StringBuilder", Description = "Build two strings by using string format")]
    public class TBStringBuilder : StoppableTB, ITestBlock
    {
        /// <summary>
        /// first string
        /// </summary>
        private string _firstString = "";

        /// <summary>
        /// second string
        /// </summary>
        private string _secondString = "";

        /// <summary>
        /// string format
        /// </summary>
        private string _stringFormat = "";

        /// <summary>
        /// result string
        /// </summary>
        private string _resultString = "";

        /// <summary>
        /// input first string
        /// </summary>
        public string FirstString { get { return _firstString; } set{_firstString = value;} }

        /// <summary>
        /// input second string
        /// </summary>
        public string SecondString { get { return _secondString; } set{_secondString = value;} }

        /// <summary>
        /// string format
        /// </summary>
        public string StringFormat { get { return _stringFormat; } set { _stringFormat = value; } }

        /// <summary>
        /// result string
        /// </summary>
        public string ResultString { get { return _resultString; } set { _resultString = value; } }

        /// <summary>
        /// Main method
        /// </summary>
        /// <param name="logger">ResultsLog object</param>
        /// <returns>non-zero value if succeeded</returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                //validate inputs
                if (String.IsNullOrEmpty(_stringFormat))
                {
                    logger.LogActionAndResult("Failed", "string formatter is empty");
                    return false;
                }

                //set options
                _resultString = String.Format(_stringFormat, _firstString, SecondString);
                logger.LogActionAndResult("Formatting input strings", "result string is '{0}'", _resultString);
                return true;
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }
    }
}
