/*
 * Test block that loads the logger by writing NumberOfLogEntries entries. Each action is the word
 * Action repeated on one line, and each result has one "Result" line per requested word. It always
 * returns true.
 */
using System;
using System.Linq;
using System.Text;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Blocks;

namespace PIGeneral
{
    [TestBlock(Name = "LogTest", Description = "Test the logging")]

    public class TBLogTest : ITestBlock
    {
        #region Members
        public int NumberOfWordsInAction { get; set; }
        public int NumberOfWordsInResult { get; set; }
        public int NumberOfLogEntries { get; set; }

        #endregion members

        #region Methods
        private string GenerateAction(int numberOfWordsInAction)
        {
            StringBuilder action = new StringBuilder();

            for (int count=0; count < numberOfWordsInAction; count++)
            {
                // Each word carries a trailing space, so 3 gives "Action Action Action " with a
                // space at the end.
                action.Append("Action ");
            }

            return action.ToString();
        }


        private string GenerateResult(int numberOfWordsInResult)
        {
            StringBuilder result = new StringBuilder();

            for (int count = 0; count < numberOfWordsInResult; count++)
            {
                // AppendLine puts each word on its own line, so 2 gives two "Result" lines, each
                // ending in a newline.
                result.AppendLine("Result");
            }

            return result.ToString();
        }


        public bool Exec(ref IResultLogger logger)
        {
           

            // Zero or negative counts write nothing. The same strings are rebuilt on each pass.
            for (int count = 0; count < NumberOfLogEntries; count++)
            {
                string action = GenerateAction(NumberOfWordsInAction);
                string result = GenerateResult(NumberOfWordsInResult);
                logger.LogActionAndResult(action, result);
            }

            return true;
        }

        #endregion methods

    }
}
