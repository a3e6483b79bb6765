/*
 * Checks that the DEEPSXPLTCFGSS strap value agrees with whether the platform supports Deep Sx
 * power states. Exec first reads the answer source from the automation parameters. With
 * ImageValues it hands the whole check to a TestFlow built from the flow sheet, the image path and
 * this block, and returns that result. Any other source takes the manual path: the answer comes
 * from the first answer sheet entry or from a yes/no dialog, and the check passes only when yes
 * pairs with 1 or no pairs with 0. IsManual reports the manual or automated mode through
 * ManualOrAutomatedTeststep.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using Utils.FIT;


namespace PIPSS
{  /// <summary>
   /// Manually Power State Deep Sx check
   /// </summary>
    [TestBlock(Name = "PowerStateDeepSxTest", Description = "Check if the platform support power state Deep Sx and verify the correct configuration of Power State Deep Sx.", Manual = true)]
    class TBPowerStateDeepSxTest : ITestBlock, IManualOrAutomatedTeststep
    {
        #region Test args
        /// <summary>
        /// Gets or sets the role for the supported Deep Sx    
        /// </summary>
        public uint DEEPSXPLTCFGSS { get; set; }
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        private TestAnswersSource TestAnswerSource { get; set; }
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }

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
            try
            {
                // Enum.Parse accepts a member name or a numeric string, so the configured text
                // must match one of those exactly; case matters with this overload.
                this.TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                // After a parse failure the run still goes on with whatever TestAnswerSource
                // already holds, which on a fresh instance is the enum's default value. The log
                // line reads the parameter again to show the rejected text.
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));

            }

            switch (this.TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    // The TestFlow result is returned as is, so neither the answer sheet nor the
                    // dialog below is used for this source.
                    return new TestFlow(this.TestFlowSheetPath, FitStepsName.StepsName.PowerStateDeepSx, this.ImagePath, this).Exec(ref logger);

                default:
                    bool testResult = false;
                    this.LoadAnswerSheetEnabled = this.UseAnswerSheet;

                    try
                    {
                        logger.LogAction("Does the platform support power state Deep Sx?");
                        bool deepSxSupported = false;

                        //Get bool from user
                        if (this.LoadAnswerSheetEnabled)
                        {
                            AnswerSheet answer = new AnswerSheet(this.AnswerSheetPath);
                            // A 0 in the sheet's first entry reads as no and any other integer
                            // reads as yes; an entry that can't be converted throws, and the catch
                            // below returns false.
                            deepSxSupported = Convert.ToBoolean(Convert.ToInt32(answer.LoadAnswersFromFile(AnswerSheet.SKLStepNames.PowerStateDeepSx)[0]));
                        }
                        else
                        {
                            deepSxSupported = this.DisplayYesNoQuestion("Does the platform support power state Deep Sx?");
                        }

                        logger.LogResult(deepSxSupported ? "Yes" : "No");

                        logger.LogAction("Check with Soft Strap:");

                        //Check with Soft Strap
                        if (deepSxSupported)
                        {
                            // Passing needs exactly 1 here and exactly 0 in the other branch, so a
                            // strap of, say, 2 fails for either answer.
                            if (this.DEEPSXPLTCFGSS == 1)
                            {
                                logger.LogResult("Yes, the platform supports power state Deep Sx");

                                testResult = true;
                            }
                            else //DEEPSXPLTCFGSS == 0  
                            {
                                logger.LogResult("No, the platform is not support power state Deep Sx");

                                return false;
                            }
                        }
                        else  //!deepSxSupported
                        {

                            if (this.DEEPSXPLTCFGSS == 0)
                            {
                                logger.LogResult("Yes, the platform is not support power state Deep Sx");
                                testResult = true;
                            }
                            else //DEEPSXPLTCFGSS==1
                            {
                                logger.LogResult("No, the platform supports power state Deep Sx");
                                return false;
                            }

                        }

                        testResult = true;
                        return testResult;
                    }
                    catch (Exception ex)
                    {
                        // Braces in the exception text become parentheses. If the logger has a
                        // pending action, the error is logged as its result; otherwise a new
                        // action and result pair is logged.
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
        }

        /// <summary>
        /// Displaying yes/no user question.
        /// </summary>
        /// <param name="questionMsg">question.</param>
        /// <returns>user's result</returns>
        private bool DisplayYesNoQuestion(string questionMsg)
        {
            // A dialog that ends with neither Yes nor No throws, and Exec's catch turns that into
            // a failed result.
            var response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoQuestion, questionMsg, this.testBlockTitle);

            // check dialog result 
            if (response != DialogResponse.No && response != DialogResponse.Yes)
            {
                throw new Exception("User did not produce input to the presented question");
            }

            return response == DialogResponse.Yes ? true : false;
        }

        /// <summary>
        /// The value is recomputed by ManualOrAutomatedTeststep.IsManualPSS on each read rather
        /// than stored.
        /// </summary>
        public bool IsManual
        {
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
    }
}
