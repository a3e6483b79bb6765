/*
 * Runs a manual check that the DMIREQIDDIS strap value agrees with whether the target system has
 * more than one processor. Exec gets a yes/no answer either from the first entry of an answer
 * sheet or from a dialog shown by DisplayYesNoQuestion, and logs it. The check passes only when
 * yes pairs with 1 or no pairs with 0. Any exception, including a dialog closed without Yes or No,
 * is logged and turns the result into false.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIPSS
{/// <summary>
    /// Manually Multiple Processor Socket check
    /// </summary>
    [TestBlock(Name = "MultipleProcessorSocketTest", Description = "Multiple Processor Socket check. Verify the DMI_REQID_DIS is correctly configured.", Manual = true)]
    class TBMultipleProcessorSocketTest : ITestBlock
    {
        #region Test args
        /// <summary>
        /// Gets or sets the role for the supported DMI    
        /// </summary>
        public uint DMIREQIDDIS { get; set; }


        public bool UseAnswerSheet { get; set; }


        public string AnswerSheetPath { get; set; }


        #endregion

        #region consts

        private string testBlockTitle = "Flash Descriptor Soft Strap Check";

        #endregion


        /// <summary>
        /// Gets or sets the LoadAnswerSheetEnabled
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool testResult = false;
            // The flag is copied from the argument at the start of each run, so it follows the
            // current UseAnswerSheet value.
            this.LoadAnswerSheetEnabled = this.UseAnswerSheet;

            try
            {
                logger.LogAction("Is there multiple processors in the target system?");
                bool multipleProcessors = false;

                //Get bool from user
                if (this.LoadAnswerSheetEnabled)
                {
                    AnswerSheet answer = new AnswerSheet(this.AnswerSheetPath);
                    // The sheet's first entry is converted to an integer and then to bool, so 0
                    // reads as no and any other integer reads as yes; an entry that can't be
                    // converted throws and ends in the catch block below.
                    multipleProcessors = Convert.ToBoolean(Convert.ToInt32(answer.LoadAnswersFromFile(AnswerSheet.SKLStepNames.MultipleProcessorSocket)[0]));
                }

                else
                {
                    multipleProcessors = this.DisplayYesNoQuestion("Is there multiple processors in the target system?");
                }

                logger.LogResult(multipleProcessors ? "Yes" : "No");

                logger.LogAction("Check with Soft Strap:");

                //Check with Soft Strap
                if (multipleProcessors)
                {
                    // Only the exact value 1 passes here, and the other branch accepts only 0. For
                    // example, a strap of 2 fails whether the answer is yes or no.
                    if (this.DMIREQIDDIS == 1)
                    {
                        logger.LogResult("Yes, multiple processors is supported");
                        testResult = true;
                    }
                    else //DMIREQIDDIS == 0  
                    {
                        logger.LogResult("No, multiple processors is not supported");
                        return false;
                    }
                }
                else  //!multipleProcessors
                {
                    if (this.DMIREQIDDIS == 0)
                    {
                        logger.LogResult("Yes, multiple processors is not supported");
                        testResult = true;
                    }
                    else //DMIREQIDDIS==1
                    {
                        logger.LogResult("No, multiple processors is supported");
                        return false;
                    }
                }

                testResult = true;
                return testResult;
            }
            catch (Exception ex)
            {
                // Curly braces in the exception text are swapped for parentheses before it is
                // logged. If the logger still waits on an action, such as the question logged
                // above, the error becomes that action's result; otherwise a separate action and
                // result pair is written.
                var errMsg = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                // print the error 
                if (logger.WaitingAction)
                {
                    logger.LogResult(errMsg);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", errMsg);
                }

                testResult = false;
                return testResult;
            }
        }

        /// <summary>
        /// Displaying yes/no user question.
        /// </summary>
        /// <param name="questionMsg">question.</param>
        /// <returns>user's result</returns>
        private bool DisplayYesNoQuestion(string questionMsg)
        {
            // Any response other than Yes or No throws, which Exec's catch turns into a failed
            // result.
            var response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoQuestion, questionMsg, this.testBlockTitle);

            // check dialog result 
            if (response != DialogResponse.No && response != DialogResponse.Yes)
            {
                throw new Exception("User did not produce input to the presented question");
            }

            return response == DialogResponse.Yes ? true : false;
        }
    }
}
