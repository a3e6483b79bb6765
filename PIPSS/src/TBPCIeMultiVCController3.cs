/*
 * Asks how PCIe Multi VC Controller 3 (ports 6-7) is set up and checks the controller and lane 6
 * and 7 strap values against that answer. The flow matches the controller 2 block. An AnswerSource
 * of ImageValues hands the step to TestFlow. Any other source builds a three-entry Choices list
 * and gets the chosen index from an answer sheet or from the form shown by CreateAndDisplayGUI. It
 * then runs the branch of checks for that index, returning false at the first mismatch.
 */
using System;
using System.Collections;
using System.Linq;
using Intel.PeTS.TDK;
using System.Collections.Generic;
using Utils.ResultsLog;
using Utils.FIT;
using PIPSS.PSSForms;
using Utils;


namespace PIPSS
{
    [TestBlock(Name = "PCIeMultiVCController3",
               Description = "Verify correct configuration of PCIe Multi VC Controller 3 (Ports 6-7)",
               Manual = true)]
    internal class TBPCIeMultiVCController3 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        #region Test Variables
        /// <summary>
        /// Element 0 holds the chosen index into Choices, and -1 means no input was given.
        /// </summary>
        ArrayList _formAnswers;
        string testBlockTitle = "Flash Descriptor Soft Strap Check";
        string questionText = "How do you have PCIe Multi VC Controller 3 (Ports 6-7) configured?";
        /// <summary>
        /// Positions 0 to 2 select the validation branches below, so the order of the strings
        /// decides which checks run.
        /// </summary>
        List<string> Choices;

        /// <summary>
        /// Must be 0 for both choice 0 and choice 1. Choice 2 does not read it.
        /// </summary>
        public uint PCIeMultiVCController3 { get; set; }
        /// <summary>
        /// PCIeMultiVCController3 position 6 
        /// </summary>       
        public uint FIA_LOSL6 { get; set; }
        /// <summary>
        /// Checked for choice 1 (must be 11) and choice 2 (must be 5). Choice 0 leaves it alone.
        /// </summary>
        public uint FIA_LOSL7 { get; set; }

        /// <summary>
        /// When true, answers come from the file at AnswerSheetPath under the
        /// PCIeMultiVCController3 step name, and no dialog is shown.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }

        public string LPH { get; set; }
        #endregion

        #region Flow Related

        /// <summary>
        /// Re-read on every Exec. Only ImageValues takes the automated path.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }
        private bool LoadAnswerSheetEnabled { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            bool PassResult = false;

            //Check How this TB is run. Manual or By Automation Image
            #region TestAnswerSource

            try
            {
                // If parsing fails, the catch only logs the text, so TestAnswerSource keeps its
                // earlier value and the switch runs on that.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource),
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            #endregion

            switch (TestAnswerSource)
            {
                //In case it is from Image
                case TestAnswersSource.ImageValues:
                    // Returns the TestFlow result with step name FlashDescriptorSoftStrap, and
                    // none of the manual checks run.
                    return new TestFlow(TestFlowSheetPath, FitStepsName.StepsName.FlashDescriptorSoftStrap, ImagePath, this).Exec(ref logger);
                //In case of manual testing
                default:

                    LoadAnswerSheetEnabled = UseAnswerSheet;

                    #region Logger
                    try
                    {
                        logger.LogAction("How do you have PCIe Multi VC Controller 3 (Ports 6-7) configured?");

                        // Must exist before the dialog opens, because CreateAndDisplayGUI hands
                        // this list to PSSForm.
                        Choices = new List<string>()
                    {
                        "1x1 PCIe* Port on lane 6",
                        "1x1 PCIe* Port on lane 6 and 7" ,
                        "Disabled"
                  };


                        #region AnswerSheet
                        if (LoadAnswerSheetEnabled)
                        {
                            _formAnswers = new AnswerSheet(this.AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.PCIeMultiVCController3);
                        }
                        else
                        {
                            // Index 1 is the only one CreateAndDisplayGUI acts on. A null
                            // _formAnswers after this makes the next read throw, which the catch
                            // logs as a failed step.
                            UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                        }

                        #endregion
                        //Check the user answer
                        int RetValue = Convert.ToInt32(_formAnswers[0]);
                        // An index of 3 or more makes Choices[RetValue] throw, and that ends in
                        // the catch with a false result.
                        if (RetValue != -1)
                        {
                            logger.LogResult(Choices[RetValue]);
                        }
                        else
                        {
                            logger.LogResult("USER DID NOT ENTER INPUT");

                            return false;
                        }
                        #region Validation Code

                        // Choice 0 (lane 6 only): the controller field must be 0 and FIA_LOSL6
                        // must be 11, which the log shows as 1011b.
                        if (RetValue == 0)
                        {
                            logger.LogAction("Check PCIeMultiVCController3 value is {0}b.", Convert.ToString(PCIeMultiVCController3, 2));
                            if (PCIeMultiVCController3 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController3 value is {0}b. ", Convert.ToString(PCIeMultiVCController3, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController3 value is {0}b.", Convert.ToString(PCIeMultiVCController3, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL6 value");
                            if (FIA_LOSL6 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL6 value is {0}b. ", Convert.ToString(FIA_LOSL6, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL6 value is {0}b.", Convert.ToString(FIA_LOSL6, 2));
                                return false;
                            }
                        }

                        else if (RetValue == 1)
                        {
                            // Choice 1 expects the same controller value 0 as choice 0, and adds
                            // FIA_LOSL7 = 11 for lane 7.
                            logger.LogAction("Check PCIeMultiVCController3 value is {0}b.".ToString(), Convert.ToString(PCIeMultiVCController3, 2));
                            if (PCIeMultiVCController3 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController3 value is {0}b. ", Convert.ToString(PCIeMultiVCController3, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController3 value is {0}b.", Convert.ToString(PCIeMultiVCController3, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL6 value");
                            if (FIA_LOSL6 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL6 value is {0}b. ", Convert.ToString(FIA_LOSL6, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL6 value is {0}b.", Convert.ToString(FIA_LOSL6, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL7 value");
                            if (FIA_LOSL7 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL7 value is {0}b. ", Convert.ToString(FIA_LOSL7, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL7 value is {0}b.", Convert.ToString(FIA_LOSL7, 2));
                                return false;
                            }
                        }
                        else if (RetValue == 2)
                        {
                            // Choice 2 (Disabled) checks only the two lane fields, and each must
                            // be 5 (101b in the log).
                            logger.LogAction("Check FIA_LOSL6 value");
                            if (FIA_LOSL6 == 5)
                            {
                                logger.LogResult("Pass, FIA_LOSL6 value is {0}b. ", Convert.ToString(FIA_LOSL6, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL6 value is {0}b.", Convert.ToString(FIA_LOSL6, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL7 value");
                            if (FIA_LOSL7 == 5)
                            {
                                logger.LogResult("Pass, FIA_LOSL7 value is {0}b. ", Convert.ToString(FIA_LOSL7, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL7 value is {0}b.", Convert.ToString(FIA_LOSL7, 2));
                                return false;
                            }
                        }


                        // Reached only when all checks of the chosen branch matched.
                        PassResult = true;
                    }
                    catch (Exception ex)
                    {
                        // Braces in the exception text become parentheses because the logger
                        // treats {n} as placeholders.
                        string errString = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                        // An action still waiting for a result gets the error as its result.
                        // Otherwise a fresh action and result pair is logged.
                        if (logger.WaitingAction)
                            logger.LogResult(errString);
                        else
                            logger.LogActionAndResult("Error has been found while running the Test Step", errString);

                        PassResult = false;
                    }

                        #endregion
                        #endregion

                        return PassResult;
                    }
        }

        private class GUIEventArgs : EventArgs
        {
            public GUIEventArgs(int index)
            {
                this.Index = index;
            }
            public int Index { get; set; }

        }
        public void CreateAndDisplayGUI(EventArgs args)
        {
            // Reset so that a stale answer is never reused when the args are not a GUIEventArgs
            // with Index 1.
            _formAnswers = null;
            GUIEventArgs e = args as GUIEventArgs;
            if (e == null)
            {
                return;
            }

            if (e.Index == 1)
            {
                //This TB uses the sasndards FormGeneral 
                using (PSSForm form = new PSSForm(this.testBlockTitle, this.questionText, Choices))
                {
                    // Answers is read before the using block disposes the form.
                    form.ShowDialog();
                    _formAnswers = form.Answers;
                }
            }
        }
        #region IManualOrAutomatedTeststep
        public bool IsManual
        {
            get
            {
                // Taken from the shared ManualOrAutomatedTeststep setting rather than from this
                // block.
                return ManualOrAutomatedTeststep.IsManualPSS();
            }
        }
        #endregion
    }
}
