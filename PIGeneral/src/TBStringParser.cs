/*
 * Extracts the text between StartingString and the next EndingString found after it in
 * stringToParse, trims surrounding whitespace and stores it in Result. For example, "ID=[42] ok"
 * with "[" and "]" gives a start index of 3; the end search starts at 4 and finds "]" at 6, so
 * Substring(4, 2) yields "42".
 */
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "StringParser", Description = "Parse string that falls between the given start and end chars")]
    class TBStringParser : ITestBlock
    {
        #region class members
        private String _stringToParse;
        private String _startingString;
        private String _EndingString;
        private Boolean _TrimNewLines;
        private String _result;
        #endregion



        #region Properties
        public String StartingString
        {
            get { return this._startingString; }
            set { this._startingString = value; }
        }

        public String EndingString
        {
            get { return this._EndingString; }
            set { this._EndingString = value; }
        }

        public Boolean TrimNewLines
        {
            get { return this._TrimNewLines; }
            set { this._TrimNewLines = value; }
        }

        public String Result
        {
            get { return this._result; }
            set { this._result = value; }
        }

        public String stringToParse
        {
            get { return this._stringToParse; }
            set { this._stringToParse = value; }
        }
        #endregion

        /// <summary>
        /// This method is used to execute the Test Block
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            if (this.TrimNewLines)
            {
                // Removes the four-character text backslash, r, backslash, n, not real carriage
                // return or line feed characters, and overwrites stringToParse with the result.
                this.stringToParse = this.stringToParse.Replace("\\r\\n", "");
            }

            int startIndex = this.stringToParse.IndexOf(this.StartingString);

            if (startIndex < 0)
            {
                logger.LogActionAndResult("Test Starting String", "The string not contains the starting string");
                return false;
            }

            int endIndex = this.stringToParse.Length;
            // An empty or null EndingString takes everything up to the end of the input.
            if (!string.IsNullOrEmpty(this.EndingString))
            {
                // The search starts after the starting string so that identical start and end
                // markers do not match the same occurrence.
                endIndex = this.stringToParse.IndexOf(this.EndingString, startIndex + this.StartingString.Length);
            }

            if (endIndex < 0)
            {
                logger.LogActionAndResult("Test Ending String", "The string not contains the ending string");
                return false;
            }


            // The length is the end index minus the index just past the starting string; an empty
            // StartingString gives a start index of 0.
            this.Result = this.stringToParse.Substring(startIndex + this.StartingString.Length, endIndex - (startIndex + this.StartingString.Length)).Trim();
            logger.LogActionAndResult("Try to parse the string", "Parsing done successfully, and the result string is: " + this.Result);
            return true;
        }
    }
}
