using System.Linq;
using Intel.PeTS.TDK;
using PackagesManagerLib;
using TestCasesLib;
using Utils.ResultsLog;


namespace PIGeneral
{
    /// <summary>
    /// This Step Compares between previous TB outputs
    /// This step allows to run it at the first or at the last iteration of the testcase
    /// </summary>
    [TestBlock(Name = "CompareResultsRunFirstLast", Description = "Compare results of two previous test steps(Run this step on the first and last iterations of the test)", Manual = false)]
    public class TBCompareResultsRunFirstLast : ITestBlock
    {
        /// <summary>
        /// Strings from earlier steps, normalized here before they are passed to TBCompareResults.
        /// </summary>
        [Important, PrepareDataAtRuntimeAttribute]
        public string FirstCompareObj { get; set; }
        [Important, PrepareDataAtRuntimeAttribute]
        public string SecondCompareObj { get; set; }
        [Important, PrepareDataAtRuntimeAttribute]
        public string ThirdCompareObj { get; set; }
        [Important, PrepareDataAtRuntimeAttribute]
        public string ErrorMessage { get; set; }
        [Important, PrepareDataAtRuntimeAttribute]
        public TBCompareResults.ConditionOperatorEnum ConditionOperator { get; set; }
        [Important, PrepareDataAtRuntimeAttribute]
        public string CompareBetweenTypes { get; set; }

        //By default run this step on the last or first iteration
        public bool RunOnLastIteration { get; set; } = true;
        public bool RunOnFirstIteration { get; set; } = true;

        /// <summary>
        /// Skips the compare on middle iterations. When the compare fails on the first iteration,
        /// the remaining iterations are stopped.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            //Checks current item that running, in the first of the last iteration the Compare step should not be skipped
            ITestCase testCase = TestCaseManager.Instance.TestCases.Where(x => x.CurrentStatus == Intel.PeTS.TDK.Status.Running).FirstOrDefault();

            // With both flags set, only iteration 1 and the last iteration run; iteration numbers
            // start at 1. With only one flag set, only that iteration runs.
            if ((testCase != null) && RunOnLastIteration && RunOnFirstIteration)
            {
                if (testCase.LoopIteration != testCase.LoopCounter && testCase.LoopIteration != 1)
                {
                    // Marks the block as skipped and reports success, so a skipped iteration never
                    // fails the test.
                    testCase.CurrentTestBlock.isSkip = true;
                    return true;
                }
            }
            else if ((testCase != null) && RunOnLastIteration)
            {
                if (testCase.LoopIteration != testCase.LoopCounter)
                {
                    testCase.CurrentTestBlock.isSkip = true;
                    return true;
                }
            }
            else if ((testCase != null) && RunOnFirstIteration)
            {
                if (testCase.LoopIteration != 1)
                {
                    testCase.CurrentTestBlock.isSkip = true;
                    return true;
                }
            }
            //End of skipping
            if (FirstCompareObj != null && SecondCompareObj != null)
            {
                // Both values are normalized only when both are non-null, so one null leaves the
                // other untouched.
                FirstCompareObj = RemoveSpecialCharacters(FirstCompareObj).ToLower();
                SecondCompareObj = RemoveSpecialCharacters(SecondCompareObj).ToLower();
            }

            if (ThirdCompareObj != null)
            {
                ThirdCompareObj = RemoveSpecialCharacters(ThirdCompareObj).ToLower();
            }
            //Compare
            TBCompareResults testBlock = new TBCompareResults()
            {
                FirstCompareObj = this.FirstCompareObj,
                SecondCompareObj = this.SecondCompareObj,
                ThirdCompareObj = this.ThirdCompareObj,
                ConditionOperator = this.ConditionOperator,
                CompareBetweenTypes = this.CompareBetweenTypes
            };
            // The comparison itself is delegated to TBCompareResults with the normalized values.
            bool result = testBlock.Exec(ref logger);
            //Check if the compare is after run.
            if (RunOnFirstIteration && testCase != null && testCase.LoopIteration == 1 && result == false)
            {
                logger.LogActionAndResult("Check SPI fatal log existence", "SPI Logs are Present, please dump the FW image and check the SPI errors or try to reflash the SUTs FW Image \n The test execution will be aborted");
                // A failed first-iteration compare stops later iterations instead of running them
                // all.
                testCase.FailureBehavior = TestItemFailureBehavior.StopIteration;
            }
            return result;
        }

        /// <summary>
        /// Keeps only ASCII letters, digits and '.': "v1.2-A b" becomes "v1.2Ab". Case is folded by
        /// the caller.
        /// </summary>
        private string RemoveSpecialCharacters(string str)
        {
            char[] buffer = new char[str.Length];
            int index = 0;
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '.'))
                {
                    buffer[index] = c;
                    index++;
                }
            }
            return new string(buffer, 0, index);
        }
    }
}
