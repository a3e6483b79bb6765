/*
 * Asks how PCIe Multi VC Controller 2 (ports 2-5) is set up, either from the tester or from an
 * answer sheet, then checks the strap values held in this block's properties against what that
 * setup needs. Exec first reads the AnswerSource setting. For ImageValues it hands the whole step
 * to a TestFlow and returns that result. Otherwise it builds Choices, gets the chosen index into
 * _formAnswers from the sheet or through the GUI request that CreateAndDisplayGUI answers, and
 * runs the one branch of checks for that index. Each branch stops at the first mismatch and
 * returns false.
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
    /// <summary>
    /// Implements ITBHandleGUI so that the dialog request made in Exec with this instance can be
    /// served by CreateAndDisplayGUI on the same object.
    /// </summary>
    [TestBlock(Name = "PCIeMultiVCController2", 
               Description = "Verify correct configuration of  PCIe  Multi VC Controller 2 (Ports 2-5)",
               Manual = true)]
    internal class TBPCIeMultiVCController2: ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        #region Test Variables
        /// <summary>
        /// Filled by the answer sheet or by the form. Element 0 is read as the index of the chosen
        /// entry in Choices, and -1 means no input was given.
        /// </summary>
        ArrayList _formAnswers;
        /// <summary>
        /// Title and question are handed unchanged to PSSForm in CreateAndDisplayGUI.
        /// </summary>
        string testBlockTitle = "Flash Descriptor Soft Strap Check";
        string questionText = "How do you have PCIe Multi VC Controller 2 (Ports 2-5) configured?";
        /// <summary>
        /// The positions in this list are the indexes the validation branches test (0 to 4).
        /// Reordering the strings changes which checks each answer runs.
        /// </summary>
        List<string> Choices;

        /// <summary>
        /// Must be 0 for choices 0 and 1, and 1 for choices 2 and 3. Choice 4 does not read it.
        /// </summary>
        public uint PCIeMultiVCController2 { get; set; }
        /// <summary>
        /// PCIeMultiVCController2 position 2 
        /// </summary>       
        public uint FIA_LOSL2{ get; set; }
        /// <summary>
        /// Checked only for choice 2 (must be 11) and choice 4 (must be 1).
        /// </summary>
        public uint FIA_LOSL3{ get; set; }
        
        /// <summary>
        /// Must be 11 for choices 1 and 3, and 5 for choice 4.
        /// </summary>
        public uint FIA_LOSL4{ get; set; }
        /// <summary>
        /// Checked for choice 3 (must be 11) and choice 4 (must be 5).
        /// </summary>
        public uint FIA_LOSL5{ get; set; }

        /// <summary>
        /// When true, the manual path reads its answer from the file at AnswerSheetPath under the
        /// PCIeMultiVCController2 step name, and no dialog is shown.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }

        public string LPH { get; set; }
        #endregion

        #region Flow Related

        /// <summary>
        /// Set on each Exec from the AnswerSource entry of the SPI/PSS Automation section. Only
        /// ImageValues takes the automated path, and every other value falls to the manual path.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// TestFlowSheetPath and ImagePath are read only on the ImageValues path, where they go to
        /// TestFlow together with this block.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }
        /// <summary>
        /// Snapshot of UseAnswerSheet taken at the start of the manual path.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            // Stays false until the chosen branch has matched every value. The catch sets it back
            // to false.
            bool PassResult = false;

            //Check How this TB is run. Manual or By Automation Image
            #region TestAnswerSource

            try
            {
                // Enum.Parse here is case-sensitive and throws for text that names no
                // TestAnswersSource member. The catch only logs that text, so TestAnswerSource
                // keeps the value it held before and the switch still runs on it.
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
                    // Returns the TestFlow result directly, skipping the question, the answer
                    // sheet and every check below. The step name given is
                    // FlashDescriptorSoftStrap.
                    return new TestFlow(TestFlowSheetPath, FitStepsName.StepsName.FlashDescriptorSoftStrap, ImagePath,this).Exec(ref logger);
                //In case of manual testing
                default:

                    LoadAnswerSheetEnabled = UseAnswerSheet;

                    #region Logger
                    try
                    {
                        logger.LogAction("How do you have PCIe Multi VC Controller 2 (Ports 2-5) configured? ");

                        // Built before either answer source is used, because CreateAndDisplayGUI
                        // passes this list to the form and the log line below indexes into it.
                        Choices = new List<string>()
                    {
                        "1x1 PCIe* Port on lane 2",
                        "1x1 PCIe* Port on lane 4" ,
                        "1x1 PCIe* Port on lane 2 and 3",
                        "1x2 PCIe Port on Lanes 4 and 5",
                        "Disabled"
                    };


                        #region AnswerSheet
                        if (LoadAnswerSheetEnabled)
                        {
                            // The sheet must supply the index as element 0, in a form
                            // Convert.ToInt32 accepts.
                            _formAnswers = new AnswerSheet(this.AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.PCIeMultiVCController2);
                        }
                        else
                        {
                            // CreateAndDisplayGUI acts only on index 1: it clears _formAnswers and
                            // refills it from the form. If _formAnswers is still null afterwards,
                            // the read below throws, and the catch logs that as a failed step.
                            UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                        }

                        #endregion
                        //Check the user answer
                        int RetValue = Convert.ToInt32(_formAnswers[0]);
                        // Only -1 is treated as no input. Any other index outside 0 to 4 makes
                        // Choices[RetValue] throw ArgumentOutOfRangeException, which the catch
                        // turns into a failed step.
                        if (RetValue != -1)
                        {
                            logger.LogResult(Choices[RetValue]);
                        }
                        else
                        {
                            logger.LogResult("USER DID NOT ENTER INPUT");

                            return false;
                        }



                        // Choice 0 (x1 port on lane 2): the controller field must be 0 and
                        // FIA_LOSL2 must be 11. The literal is decimal, so a passing 11 is logged
                        // through Convert.ToString(value, 2) as 1011b.
                        if (RetValue == 0)
                        {
                            logger.LogAction("Check PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                            if (PCIeMultiVCController2 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController2 value is {0}b. ", Convert.ToString(PCIeMultiVCController2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL2 value");
                            if (FIA_LOSL2 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL2 value is {0}b. ", Convert.ToString(FIA_LOSL2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL2 value is {0}b.", Convert.ToString(FIA_LOSL2, 2));
                                return false;
                            }
                        }

                        else if (RetValue == 1)
                        {
                            // Choice 1 (x1 port on lane 4): the controller field must be 0 and
                            // FIA_LOSL4 must be 11. FIA_LOSL2 is not looked at.
                            logger.LogAction("Check PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                            if (PCIeMultiVCController2 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController2 value is {0}b. ", Convert.ToString(PCIeMultiVCController2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL4 value");
                            if (FIA_LOSL4 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL4 value is {0}b. ", Convert.ToString(FIA_LOSL4, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL4 value is {0}b.", Convert.ToString(FIA_LOSL4, 2));
                                return false;
                            }
                        }
                        else if (RetValue == 2)
                        {
                            // Choice 2 needs the controller field at 1 and both FIA_LOSL2 and
                            // FIA_LOSL3 at 11. Checking stops at the first mismatch, so later
                            // fields are neither checked nor logged.
                            logger.LogAction("Check PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                            if (PCIeMultiVCController2 == 1)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController2 value is {0}b. ", Convert.ToString(PCIeMultiVCController2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL2 value ");
                            if (FIA_LOSL2 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL2 value is {0}b. ", Convert.ToString(FIA_LOSL2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL2 value is {0}b.", Convert.ToString(FIA_LOSL2, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL3 value ");
                            if (FIA_LOSL3 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL3 value is {0}b. ", Convert.ToString(FIA_LOSL3, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL3 value is {0}b.", Convert.ToString(FIA_LOSL3, 2));
                                return false;
                            }
                        }
                        else if (RetValue == 3)
                        {
                            // Choice 3 follows the same pattern on lanes 4 and 5: controller field
                            // 1, then FIA_LOSL4 and FIA_LOSL5 both 11.
                            logger.LogAction("Check PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                            if (PCIeMultiVCController2 == 1)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController2 value is {0}b. ", Convert.ToString(PCIeMultiVCController2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController2 value is {0}b.", Convert.ToString(PCIeMultiVCController2, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL4 value");
                            if (FIA_LOSL4 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL4 value is {0}b. ", Convert.ToString(FIA_LOSL4, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL4 value is {0}b.", Convert.ToString(FIA_LOSL4, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL5  value");
                            if (FIA_LOSL5 == 11)
                            {
                                logger.LogResult("Pass, FIA_LOSL5  value is {0}b. ", Convert.ToString(FIA_LOSL5, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL5  value is {0}b.", Convert.ToString(FIA_LOSL5, 2));
                                return false;
                            }
                        }
                        else if (RetValue == 4)
                        {
                            // Choice 4 (Disabled) skips the controller field. Lanes 2 and 3 must
                            // hold 1 (logged as 1b), and lanes 4 and 5 must hold 5 (logged as
                            // 101b).
                            logger.LogAction("Check FIA_LOSL2 value ");
                            if (FIA_LOSL2 == 1)
                            {
                                logger.LogResult("Pass, FIA_LOSL2 value is {0}b. ", Convert.ToString(FIA_LOSL2, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL2 value is {0}b.", Convert.ToString(FIA_LOSL2, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL3 value ");
                            if (FIA_LOSL3 == 1)
                            {
                                logger.LogResult("Pass, FIA_LOSL3 value is {0}b. ", Convert.ToString(FIA_LOSL3, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL3 value is {0}b.", Convert.ToString(FIA_LOSL3, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL4 value");
                            if (FIA_LOSL4 == 5)
                            {
                                logger.LogResult("Pass, FIA_LOSL4 value is {0}b. ", Convert.ToString(FIA_LOSL4, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL4 value is {0}b.", Convert.ToString(FIA_LOSL4, 2));
                                return false;
                            }
                            logger.LogAction("Check FIA_LOSL5  value");
                            if (FIA_LOSL5 == 5)
                            {
                                logger.LogResult("Pass, FIA_LOSL5  value is {0}b. ", Convert.ToString(FIA_LOSL5, 2));
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL5  value is {0}b.", Convert.ToString(FIA_LOSL5, 2));
                                return false;
                            }
                        }

                        // Reached only after every check of the chosen branch matched, because
                        // each mismatch has already returned false.
                        PassResult = true;
                    }
                    catch (Exception ex)
                    {
                        // The logger takes {0}-style placeholders, as the calls above show. Braces
                        // in the exception text are therefore swapped for parentheses so they are
                        // not read as placeholders.
                        string errString = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                        // If an action was logged and still waits for its result, the error
                        // becomes that result. Otherwise a new action and result pair is written.
                        if (logger.WaitingAction)
                            logger.LogResult(errString);
                        else
                            logger.LogActionAndResult("Error has been found while running the Test Step", errString);

                        PassResult = false;
                    }

                    #endregion

                    return PassResult;
            }
        }

        /// <summary>
        /// Tells CreateAndDisplayGUI which dialog to build. Only Index 1 is handled.
        /// </summary>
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
            // Cleared first so that an answer from an earlier run is never reused when the args
            // are of another type or carry another index.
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
                    // ShowDialog blocks until the form closes. Answers is read before the using
                    // block disposes the form.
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
                // Comes from the shared ManualOrAutomatedTeststep setting, not from any state of
                // this block.
                return ManualOrAutomatedTeststep.IsManualPSS();
            }
        }
        #endregion
    }
}
