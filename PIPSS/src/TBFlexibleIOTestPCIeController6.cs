/*
 * Checks the Flexible I/O soft strap for PCIe controller 6 against the lane layout reported for
 * ports 21-24. Exec reads the answer source from the automation settings and fills in a missing
 * LPH with "LP". ImageValues sends the check to a FIT TestFlow; otherwise answers come from an
 * answer-sheet file or from the PCIeLanes dialog, which CreateAndDisplayGUI shows and stores in
 * _formAnswers. The first answer picks one of four layouts, each tied to one expected strap value,
 * and the 1x4 layout also checks lane reversal. The port text here is the same for every LPH
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Intel.PeTS.TDK;
using PIPSS.PSSForms;
using Utils;
using Utils.ResultsLog;

/// <summary>
/// Class for Test Block FlexibleIOTestPCIeController6 / FIT 0.1.0 TDK v2
/// </summary>
namespace PIPSS
{

    /// <summary>
    /// TB FlexibleIOTestPCIeController6
    /// </summary>
    [TestBlock(Name = @"FlexibleIOTestPCIeController6", Description = @"Verify correct configuration of Flexible I/O SoftStraps. Check how PCIe Controller 6 configured", Manual = true)]
    class TBFlexibleIOTestPCIeController6 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Title given to the PCIeLanes form by CreateAndDisplayGUI.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Question shown in the form. Nothing in this block changes it, so ports 21-24 appear for
        /// every platform.
        /// </summary>
        private string questionText = "How do you have PCIe Controller 6 (Port 21-24) configured?";
        /// <summary>
        /// Answers for the current run. Entry 0 is the layout index: 0 to 3, or -1 for no choice.
        /// Entry 1 is read only for the 1x4 layout and is the reversal answer, where nonzero means
        /// reversed. CreateAndDisplayGUI nulls it before showing the form.
        /// </summary>
        private ArrayList _formAnswers;

        #region TDK parameter
        /// <summary>
        /// Controller 6 strap. It must equal 3 minus the layout index; for example, layout 0 (1x4)
        /// needs 3, logged as "11b".
        /// </summary>
        public uint PCIeController6 { get; set; }
        /// <summary>
        /// Reversal strap, used only for the 1x4 layout: it must be 1 for reversed lanes and 0 for
        /// normal ones, so any other value fails either way.
        /// </summary>
        public uint PCIeController6LaneReversal { get; set; }

        /// <summary>
        /// Chooses the answer file at AnswerSheetPath over the dialog; Exec copies it into
        /// LoadAnswerSheetEnabled.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Platform name, forwarded to the form. Exec replaces null with "LP" but does not
        /// otherwise use it here.
        /// </summary>
        public string LPH { get; set; }

        /// <summary>
        /// Refreshed from the automation settings on each Exec; it chooses between the FIT path and
        /// the questions.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Read only on the ImageValues path, along with ImagePath, to create the FIT TestFlow.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }



        /// <summary>
        /// Per-run copy of UseAnswerSheet that selects file or dialog.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }
        #endregion

        #region ITestBlock Members
        /// <summary>
        /// This is an method for running specific sequences during the execution of Tesblock.
        /// It sets the steps to be performed in the execution of the Testblock.
        /// It needs to return a bool indicating pass or fail of the test.
        /// </summary>
        /// <param name="logger"></param>
        /// <returns>Success(TRUE) or Failure(FALSE)</returns>
        public bool Exec(ref IResultLogger logger)
        {
            #region Test Answer Source
            try
            {
                // Enum.Parse is case-sensitive and throws on unknown or null text. The catch only
                // logs, so the switch uses whatever TestAnswerSource held before, which for a new
                // instance is the enum's default.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " +
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            #endregion

            // Declared before the switch; it stays false unless the question path reaches its
            // final assignment.
            bool result = false;
            // The "LP" default applies before either path, so the form never receives a null
            // platform name.
            if (LPH == null)
                LPH = "LP";


            LoadAnswerSheetEnabled = UseAnswerSheet;

            // ImageValues is the only source handled separately; QuestionsToUser and any unlisted
            // value take the question path.
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    {
                        // The FIT TestFlow's result is returned directly and none of the checks
                        // below run.
                        return new Utils.FIT.TestFlow(TestFlowSheetPath, Utils.FIT.FitStepsName.StepsName.Flexible_I_O_Controller_6, ImagePath, this).Exec(ref logger);
                    }

                case TestAnswersSource.QuestionsToUser:
                default:
                    {
                        LoadAnswerSheetEnabled = UseAnswerSheet;

                            try
                            {
                            #region Display QT to Silicon engineer
                            logger.LogAction("How do you have PCIe Controller 6 (Port 21-24) configured? (Requires schematic review and platform PCIe design requirements) ");
                            

                            // The answer file supplies stored answers for this step without any
                            // form. Otherwise GUI index 1 is requested, the only index
                            // CreateAndDisplayGUI handles, and that call fills _formAnswers.
                            if (LoadAnswerSheetEnabled)
                            {
                                _formAnswers = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlexibleIOTestPCIeController6);
                            }
                            else
                            {
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                            }
                            #endregion

                            #region Verify Response
                            // Labels indexed by the answer, with expected straps of 3, 2, 1 and 0
                            // in that order.
                            List<string> performedSteps = new List<string>
                        {
                            "1x4 – one 4 lane PCIe* port",
                            "2x2 – two 2 lane PCIe* Port",
                            "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port",
                            "4x1: Ports (1-4) (x1)"

                        };
                            // A null _formAnswers, or an index outside -1 to 3, throws here or at
                            // the lookup below, and the catch reports a failed step.
                            int num_val = Convert.ToInt32(_formAnswers[0]);
                            if (num_val != -1)
                                logger.LogResult(performedSteps[num_val]);
                            else
                            {
                                // Nothing was chosen, so the step fails before any strap
                                // comparison.
                                logger.LogResult("USER DID NOT ENTER INPUT");
                                return false;
                            }

                            logger.LogAction("Verify PCIe* Lanes 21-24 configured as '{0}'; check softstrap(s) and Check PCIe Controller 6 (Port 21-24) value?", performedSteps[num_val]);

                            // Only the 1x4 layout continues to the lane-reversal question.
                            if (0 == num_val)
                            {
                                // Each mismatch returns false immediately and skips the remaining
                                // checks.
                                if (PCIeController6 == 3)
                                {
                                    // Base-2 formatting logs the strap as binary digits followed
                                    // by "b".
                                    logger.LogResult("Pass, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    return false;
                                }

                                // The reversal answer goes through int to bool, so 0 is "not
                                // reversed" and any other number is "reversed".
                                bool _isPCIeLaneReversed = Convert.ToBoolean(Convert.ToInt32(_formAnswers[1]));
                                logger.LogAction("Is PCIe lane reversed? (Requires schematic/layout review) ");
                                logger.LogResult(_isPCIeLaneReversed ? "Yes" : "No");

                                if (_isPCIeLaneReversed)
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are reversed?");
                                    if (PCIeController6LaneReversal == 1)
                                    {
                                        // The logged text repeats the comparison, so it is "Yes"
                                        // here and "No" in the else branch.
                                        logger.LogResult(PCIeController6LaneReversal == 1 ? "Yes" : "No");
                                        result = true;
                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController6LaneReversal == 1 ? "Yes" : "No");
                                        return false;
                                    }
                                }
                                else
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are not reversed?");
                                    // Normal lanes require the strap at exactly 0.
                                    if (PCIeController6LaneReversal == 0)
                                    {
                                        logger.LogResult(PCIeController6LaneReversal == 0 ? "Yes" : "No");
                                        result = true;
                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController6LaneReversal == 0 ? "Yes" : "No");
                                        return false;
                                    }

                                }
                            }
                            else if (1 == num_val)
                            {
                                // Layout 1 (two x2 ports) needs strap 2, logged as "10b".
                                if (PCIeController6 == 2)
                                {
                                    logger.LogResult("Pass, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    result = true;

                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    return false;
                                }
                            }
                            else if (2 == num_val)
                            {
                                // Layout 2 (one x2 port, two x1 ports) needs strap 1.
                                if (PCIeController6 == 1)
                                {
                                    logger.LogResult("Pass, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    return false;
                                }
                            }
                            else
                            {

                                // Only index 3 reaches this branch, because -1 returned and larger
                                // values threw. The 4x1 layout needs strap 0.
                                if (PCIeController6 == 0)
                                {
                                    logger.LogResult("Pass, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 6 value is {0}b.", Convert.ToString(PCIeController6, 2));
                                    return false;
                                }
                            }

                            // Each path arriving here has passed its comparisons.
                            result = true;
                            #endregion 
                            }
                            catch (Exception exc)
                            {
                                // Braces become parentheses so the exception text is not taken as
                                // placeholders by the logger's format-style calls.
                                string error = string.Format("Test Step Failed [{0}]", exc.Message.Replace('{', '(').Replace('}', ')'));
                                // With an action still waiting, the error is logged as its result;
                                // otherwise an action line and the error are written together.
                                if (logger.WaitingAction)
                                {
                                    logger.LogResult(error);
                                }
                                else
                                    logger.LogActionAndResult("Error has been found while running the Test Step",
                                        error);
                                result = false;
                            }

                        // Reached after a pass or the catch; failed checks have already returned
                        // false.
                        return result;
                    }

            }
        }

        #endregion

        #region Manual or automated teststep
        public bool IsManual
        {
            // Taken from the shared PSS manual setting.
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
        #endregion
        #region Handle GUI
        /// <summary>
        /// CreateAndDisplayGUI - Test Blocks use this to create and display a GUI if and only if it may need to prompt the user
        /// </summary>
        /// <param name="args"></param>
        public void CreateAndDisplayGUI(EventArgs args)
        {
            // Cleared first, so a call that shows no form leaves null instead of older answers,
            // and Exec then fails.
            _formAnswers = null;
            GUIEventArgs argument = args as GUIEventArgs;
            // Arguments of any other type are ignored.
            if (argument == null) { return; }


            if (argument.Index == 1)
            {
                // The form is built with the fixed questionText and the LPH value, which Exec has
                // already defaulted to "LP" if it was null.
                using (PCIeLanes _qrPCIeLanes = new PCIeLanes(testBlockTitle, questionText, LPH))
                {
                    _qrPCIeLanes.ShowDialog();
                    // Answers are copied before the using block disposes the form.
                    _formAnswers = _qrPCIeLanes.Answers;
                }
            }
        }
        #endregion
        /// <summary>
        /// Nested Class for GUIEventArguments that is used to decide which from to open and what question to ask
        /// </summary>
        class GUIEventArgs : EventArgs
        {
            /// <summary>
            /// Index chooses which form CreateAndDisplayGUI opens; only 1 is handled.
            /// </summary>
            public GUIEventArgs(int index) { this.Index = index; }

            public int Index
            {
                get; set;
            }
        }
    }
}
