/*
 * Checks the soft strap values for PCIe Multi VC Controller 1 and its lanes 7 to 11 against the
 * configuration the user reports. Exec reads the answer source from the automation parameters;
 * ImageValues hands the check to a TestFlow. Any other source builds the six choices, then takes a
 * choice index from an AnswerSheet step or from the PSSForm dialog that CreateAndDisplayGUI shows.
 * Single-lane answers need controller value 0 and 1011b on that lane, and two-lane answers need 1
 * and 1011b on both lanes. Disabled needs 0101b on lanes 7 to 9 and 111b on lanes 10 and 11, and
 * the first mismatch ends the block with false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using Utils;
using Utils.FIT;
using Utils.ResultsLog;
using PIPSS.PSSForms;

namespace PIPSS
{
    [TestBlock(Name = @"PCIeMultiVCController1", Description = @"Verify correct configuration of PCIe Multi VC Controller 1 (Ports 7-11) configured", Manual = true)]
    internal class TBPCIeMultiVCController1 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        #region Private Members
        /// <summary>
        /// Element 0 is the chosen index into Choices, with -1 meaning no input. Set by
        /// AnswerSheet.LoadAnswersFromFile or by CreateAndDisplayGUI, which clears it first.
        /// </summary>
        private ArrayList _formAnswers;
        private string testBlockTitle = @"Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Used both as the logged action and as the dialog's question, so the log and the form
        /// show the same text.
        /// </summary>
        private string questionText = @"How do you have PCIe Multi VC Controller 1 (Ports 7-11) configured?";
        /// <summary>
        /// Built in Exec on each non-image run and read by CreateAndDisplayGUI, so the form gets
        /// the choices only after Exec has assigned them.
        /// </summary>
        private List<string> Choices;

        #endregion Private Members

        #region Public Members
        /// <summary>
        /// Expected to be 0 for the single-lane answers and 1 for the two-lane answers; it is not
        /// compared for Disabled.
        /// </summary>
        public uint PCIeMultiVCController1 { get; set; }
        /// <summary>
        /// Lane values: 1011b (11) on each lane the chosen port uses. For Disabled, 0101b (5) on
        /// lanes 7 to 9 and 111b (7) on lanes 10 and 11. They are logged in binary without leading
        /// zeros, so 5 prints as 101b.
        /// </summary>
        public uint FIA_LOSL7 { get; set; }
        public uint FIA_LOSL8 { get; set; }
        public uint FIA_LOSL9 { get; set; }
        public uint FIA_LOSL10 { get; set; }
        public uint FIA_LOSL11 { get; set; }
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        public string LPH { get; set; }
        private TestAnswersSource TestAnswerSource { get; set; }
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }
        private bool LoadAnswerSheetEnabled { get; set; }

        #endregion Public Memebrs

        #region ITestBlock Members
        public bool Exec(ref IResultLogger logger)
        {
            // Stays false on the exception path and is returned after the catch.
            var res = false;
            try
            {
                // Enum.Parse is case-sensitive and throws on an unknown name. The catch only logs,
                // so the switch runs with the value TestAnswerSource already held.
                TestAnswerSource = (TestAnswersSource)System.Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    // The TestFlow's result is the block's result; none of the checks below run.
                    return new TestFlow(this.TestFlowSheetPath, FitStepsName.StepsName.PCIeMultiVCController1, this.ImagePath,
                                 this).Exec(ref logger);

                default:
                    // Each run chooses anew between the answer sheet and the dialog from
                    // UseAnswerSheet.
                    LoadAnswerSheetEnabled = UseAnswerSheet;
                    try
                    {

                        // Logged before the answer is obtained, so a failure while loading it
                        // leaves this action waiting for its result, which the catch then
                        // supplies.
                        logger.LogAction(questionText);
                        // Must be assigned before the dialog request below, because
                        // CreateAndDisplayGUI hands Choices to the form. The position in this list
                        // is the index each branch tests.
                        Choices = new List<string> 
                        { @"1x1 PCIe* Port on lane 7", @"1x1 PCIe* Port on lane 8", @"1x1 PCIe* Port on lane 10", 
                            @"1x2 PCIe Port on Lanes 8 and 9", @"1x2 PCIe Port on Lanes 10 and 11",@"Disabled" 
                        };
                        if (LoadAnswerSheetEnabled)
                        {
                            // Read from AnswerSheetPath as given, looking up the
                            // PCIeMultiVCController1 step.
                            _formAnswers = new AnswerSheet(this.AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.PCIeMultiVCController1);
                        }
                        else
                        {
                            // If no answer is stored, _formAnswers stays null and indexing it
                            // below throws into the catch.
                            UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                        }
                        // For example, an answer of "3" selects "1x2 PCIe Port on Lanes 8 and 9".
                        // A negative value other than -1, or any value above 5, throws at
                        // Choices[index] and ends in the catch.
                        int index = System.Convert.ToInt32(_formAnswers[0]);
                        if (index != -1)
                        {
                            logger.LogResult(Choices[index]);
                        }
                        else
                        {
                            logger.LogResult("USER DID NOT ENTER INPUT");
                            return false;
                        }

                        // Answers 0 to 2 share one pattern: the controller value must be 0, then
                        // only the lane named in the answer must be 1011b. For index 0, controller
                        // 0 and FIA_LOSL7 = 11 pass whatever lanes 8 to 11 hold.
                        if (index == 0)
                        {
                            /// Answer= 1x1 PCIe* Port on lane 7
                            logger.LogAction("Check PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));

                            if (PCIeMultiVCController1 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController1 value is {0}b. ", System.Convert.ToString(PCIeMultiVCController1, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL7 value");
                            if (FIA_LOSL7 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL7 value is {0}b. ", System.Convert.ToString(FIA_LOSL7, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL7 value is {0}b.", System.Convert.ToString(FIA_LOSL7, 2));
                                return false;
                            }
                        }
                        else if (index == 1)
                        {
                            /// Answer= 1x1 PCIe* Port on lane 8
                            logger.LogAction("Check PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));

                            if (PCIeMultiVCController1 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController1 value is {0}b. ", System.Convert.ToString(PCIeMultiVCController1, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL8 value");
                            // Only lane 8 is examined for this answer; lanes 7, 9, 10 and 11 are
                            // not compared.
                            if (FIA_LOSL8 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL8 value is {0}b. ", System.Convert.ToString(FIA_LOSL8, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL8 value is {0}b.", System.Convert.ToString(FIA_LOSL8, 2));
                                return false;
                            }
                        }
                        else if (index == 2)
                        {
                            /// Answer= 1x1 PCIe* Port on lane 10                           

                            logger.LogAction("Check PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));

                            if (PCIeMultiVCController1 == 0)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController1 value is {0}b. ", System.Convert.ToString(PCIeMultiVCController1, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL10 value ");
                            // Lane 10 is checked alone here, while the two-lane answer for lanes
                            // 10 and 11 also checks lane 11.
                            if (FIA_LOSL10 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL10 value is {0}b. ", System.Convert.ToString(FIA_LOSL10, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL10 value is {0}b.", System.Convert.ToString(FIA_LOSL10, 2));
                                return false;
                            }
                        }
                        else if (index == 3)
                        {
                            /// Answer=1x2 PCIe Port on Lanes 8 and 9
                            logger.LogAction("Check PCIeMultiVCController1 value");
                            // Two-lane answers need the controller value 1 (1b) rather than 0,
                            // then 1011b on both lanes.
                            if (PCIeMultiVCController1 == 0b1)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController1 value is {0}b. ", System.Convert.ToString(PCIeMultiVCController1, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL8 value");
                            if (FIA_LOSL8 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL8 value is {0}b. ", System.Convert.ToString(FIA_LOSL8, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL8 value is {0}b.", System.Convert.ToString(FIA_LOSL8, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL9 value ");
                            // Lane 9 is checked only after lane 8 passed; a mismatch on lane 8
                            // returns before lane 9 is examined.
                            if (FIA_LOSL9 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL9 value is {0}b. ", System.Convert.ToString(FIA_LOSL9, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL9 value is {0}b.", System.Convert.ToString(FIA_LOSL9, 2));
                                return false;
                            }
                        }
                        else if (index == 4)
                        {
                            /// Answer=1x2 PCIe Port on Lanes 10 and 11
                            logger.LogAction("Check PCIeMultiVCController1 value");
                            if (PCIeMultiVCController1 == 0b1)
                            {
                                logger.LogResult("Pass, PCIeMultiVCController1 value is {0}b. ", System.Convert.ToString(PCIeMultiVCController1, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PCIeMultiVCController1 value is {0}b.", System.Convert.ToString(PCIeMultiVCController1, 2));
                                return false;
                            }


                            logger.LogAction("Check FIA_LOSL10 value");
                            if (FIA_LOSL10 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL10 value is {0}b. ", System.Convert.ToString(FIA_LOSL10, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL10 value is {0}b.", System.Convert.ToString(FIA_LOSL10, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL11 value");
                            // Lane 11 is checked only after lane 10 passed.
                            if (FIA_LOSL11 == 0b1011)
                            {
                                logger.LogResult("Pass, FIA_LOSL11 value is {0}b. ", System.Convert.ToString(FIA_LOSL11, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL11 value is {0}b.", System.Convert.ToString(FIA_LOSL11, 2));
                                return false;
                            }
                        }
                        else if (index == 5)
                        {
                            /// Answer=Disabled:
                            logger.LogAction("Check PCIeMultiVCController1 value is {0}b.",
                                System.Convert.ToString(PCIeMultiVCController1, 2));

                            // As for controllers 2 and 3, the controller value is not compared
                            // for Disabled; the lane values below are.
                            logger.LogResult("Done");

                            logger.LogAction("Check FIA_LOSL7 value");
                            // For Disabled, lanes 7 to 9 must each be 0101b (5), and each is
                            // checked only after the previous one passed.
                            if (FIA_LOSL7 == 0b0101)
                            {
                                logger.LogResult("Pass, FIA_LOSL7 value is {0}b. ", System.Convert.ToString(FIA_LOSL7, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL7 value is {0}b.", System.Convert.ToString(FIA_LOSL7, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL8 value");
                            if (FIA_LOSL8 == 0b0101)
                            {
                                logger.LogResult("Pass, FIA_LOSL8 value is {0}b. ", System.Convert.ToString(FIA_LOSL8, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL8 value is {0}b.", System.Convert.ToString(FIA_LOSL8, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL9  value");
                            if (FIA_LOSL9 == 0b0101)
                            {
                                logger.LogResult("Pass, FIA_LOSL9 value is {0}b. ", System.Convert.ToString(FIA_LOSL9, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL9 value is {0}b.", System.Convert.ToString(FIA_LOSL9, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL10  value");
                            // Lanes 10 and 11 expect 0b111 (7), a different value from lanes 7 to
                            // 9. For example, FIA_LOSL10 = 5 fails here even though that value
                            // passes on lane 9.
                            if (FIA_LOSL10 == 0b111)
                            {
                                logger.LogResult("Pass, FIA_LOSL10 value is {0}b. ", System.Convert.ToString(FIA_LOSL10, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL10 value is {0}b.", System.Convert.ToString(FIA_LOSL10, 2));
                                return false;
                            }

                            logger.LogAction("Check FIA_LOSL11  value");
                            if (FIA_LOSL11 == 0b111)
                            {
                                logger.LogResult("Pass, FIA_LOSL11 value is {0}b. ", System.Convert.ToString(FIA_LOSL11, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, FIA_LOSL11 value is {0}b.", System.Convert.ToString(FIA_LOSL11, 2));
                                return false;
                            }
                        }
                        // Reached only after a passing branch: every index from 0 to 5 has one,
                        // and other values returned or threw earlier.
                        return true;
                    }
                    catch (System.Exception e)
                    {

                        // Braces become parentheses because the log calls here take format strings
                        // with {0} placeholders.
                        string msg = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));
                        // With an action pending, such as the question logged before the answer,
                        // the message becomes its result; otherwise a new action and result pair
                        // is written.
                        if (logger.WaitingAction)
                        {
                            logger.LogResult(msg);
                        }
                        else
                        {
                            logger.LogActionAndResult("Error has been found while running the Test Step", msg);
                        }

                        res = false;
                    }

                    return res;
            }

        }
        #endregion ITestBlock members

        #region ITBHandleGUI Members
        /// <summary>
        /// Clears _formAnswers so answers from an earlier run cannot be reused. Arguments other
        /// than this block's GUIEventArgs with Index 1 are ignored. Otherwise it shows the PSSForm
        /// modally with questionText and the Choices that Exec built, and reads Answers after the
        /// dialog closes and before the using block disposes the form.
        /// </summary>
        public void CreateAndDisplayGUI(System.EventArgs args)
        {
            _formAnswers = null;

            var guiArgs = args as GUIEventArgs;

            if (guiArgs == null)
                return;

            if (guiArgs.Index == 1)
            {
                using (PSSForm disAbleDAMChannel = new PSSForm(testBlockTitle, questionText, Choices))
                {
                    disAbleDAMChannel.ShowDialog();
                    _formAnswers = disAbleDAMChannel.Answers;

                }
            }
        }

        /// <summary>
        /// Decided by ManualOrAutomatedTeststep.IsManualPSS at each read, not by the attribute's
        /// Manual flag.
        /// </summary>
        public bool IsManual
        {
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
        #endregion ITBHandleGUI Members

        #region Private Classes
        /// <summary>
        /// Private, so only this block creates the arguments CreateAndDisplayGUI acts on; Index 1
        /// is the only value it handles.
        /// </summary>
        private class GUIEventArgs : System.EventArgs
        {
            public GUIEventArgs(int index)
            {
                Index = index;
            }

            public int Index
            {
                get;
                set;
            }
        }
        #endregion Private Classes
    }
}
