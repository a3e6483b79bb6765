/*
 * Checks the Flexible I/O soft strap for PCIe controller 4 against the layout the user says the
 * board uses. Exec reads the answer source from the automation settings. For image values it hands
 * the whole check to a FIT TestFlow. Otherwise it gets answers from an answer-sheet file or from
 * the PCIeLanes dialog, which CreateAndDisplayGUI shows and stores in _formAnswers. The first
 * answer picks one of four lane layouts, each tied to one expected strap value, and the 1x4 layout
 * also compares the stated lane reversal with the reversal strap. When LPH is "Purley", the
 * question and log text use ports 12-15 instead of 13-16.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Intel.PeTS.TDK;
using log4net;
using TDKLib = Intel.PeTS.TDK;
using PIPSS.PSSForms;
using Utils;
using Utils.ResultsLog;
/// <summary>
/// Class for Test Block FlexibleIOTestPCIeController4
/// </summary>
namespace PIPSS
{
    /// <summary>
    /// TB FlexibleIOTestPCIeController4
    /// </summary>
    [TestBlock(Name = @"FlexibleIOTestPCIeController4", Description = @"Verify correct configuration of Flexible I/O SoftStraps. Check how PCIe Controller 4 configured", Manual = true)]
    class TBFlexibleIOTestPCIeController4 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Title handed to the PCIeLanes dialog by CreateAndDisplayGUI; nothing else reads it.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Question shown in the dialog. Exec replaces it with the 12-15 wording when LPH is
        /// "Purley" and never sets it back, so later runs on the same instance keep that wording.
        /// It must be set before the dialog is requested, because CreateAndDisplayGUI reads it at
        /// that point.
        /// </summary>
        private string questionText = "How do you have PCIe Controller 4 (Port 13-16) configured?";
        /// <summary>
        /// Answers for the current run. Index 0 holds the chosen layout: 0 to 3, or -1 for no
        /// input. Index 1 is read only for the 1x4 layout and holds the lane-reversal answer as 0
        /// or nonzero. It is filled from the answer sheet or by CreateAndDisplayGUI, which first
        /// sets it to null.
        /// </summary>
        private ArrayList _formAnswers;

        #region TDK parameter
        /// <summary>
        /// Soft strap value for controller 4. Exec passes only when it equals 3 minus the chosen
        /// layout index; for example, layout 1 (2x2) needs 2, which is logged as "10b".
        /// </summary>
        public uint PCIeController4 { get; set; }
        /// <summary>
        /// Lane-reversal strap, checked only for the 1x4 layout. It must be exactly 1 when the user
        /// says the lanes are reversed and exactly 0 when not, so any other value fails either way.
        /// </summary>
        public uint PCIeController4LaneReversal { get; set; }

        /// <summary>
        /// When true, answers come from the file at AnswerSheetPath and no dialog is shown. Exec
        /// copies it into LoadAnswerSheetEnabled at the start of each question run.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Platform name, compared with ordinal case-sensitive equality, so only the exact text
        /// "Purley" switches the port range. It is also passed to the dialog.
        /// </summary>
        public string LPH { get; set; }

        /// <summary>
        /// Set from the automation settings on each Exec; ImageValues selects the FIT check and any
        /// other value selects the question path.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Used only on the ImageValues path, together with ImagePath, to build the FIT TestFlow.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }




        /// <summary>
        /// Snapshot of UseAnswerSheet taken by Exec; this copy decides between the file and the
        /// dialog.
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
            // Enum.Parse is case-sensitive and throws on an unknown name or null. On failure the
            // setting is logged but execution goes on, and the switch runs on whatever
            // TestAnswerSource already held; on a new instance that is the enum's default value.
            try
            {
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window "+
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            #endregion
            // Only ImageValues leaves the question path; QuestionsToUser and any other value fall
            // into the default block.
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    {
                        // The FIT TestFlow receives this block and does the whole check. Its
                        // result is returned unchanged, and none of the question logic below runs.
                        return new Utils.FIT.TestFlow(TestFlowSheetPath, Utils.FIT.FitStepsName.StepsName.Flexible_I_O_Controller_4, ImagePath, this).Exec(ref logger);
                    }
                case TestAnswersSource.QuestionsToUser:
                default:
                    {
                        bool result = false;
                        LoadAnswerSheetEnabled = UseAnswerSheet;

                        try
                        {
                            #region Display QT to Silicon engineer
                            // questionText is changed here, before the dialog is requested below,
                            // so the form shows the same port range that goes to the log.
                            if (LPH == "Purley")
                            {
                                questionText = "How do you have PCIe Controller 4 (Port 12-15) configured?";
                                logger.LogAction("How do you have PCIe Controller 4 (Port 12-15) configured? (Requires schematic review and platform PCIe design requirements) ");
                            }
                            else
                                logger.LogAction("How do you have PCIe Controller 4 (Port 13-16) configured? (Requires schematic review and platform PCIe design requirements) ");

                            // With the answer sheet, the stored answers for this step are loaded
                            // and no form appears. Otherwise the dialog manager is asked for GUI
                            // index 1, the only index CreateAndDisplayGUI acts on; that method
                            // leaves the form's answers in _formAnswers.
                            if (LoadAnswerSheetEnabled)
                            {
                                _formAnswers = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlexibleIOTestPCIeController4);
                            }
                            else
                            {
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                            }
                            #endregion

                            #region Verify Response
                            // Layout labels indexed by _formAnswers[0]. Their order fixes the
                            // expected strap value, which runs from 3 for index 0 down to 0 for
                            // index 3.
                            List<string> performedSteps = new List<string>
                        {
                            "1x4 – one 4 lane PCIe* port",
                            "2x2 – two 2 lane PCIe* Port",
                            "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port",
                            "4x1: Ports (1-4) (x1)"

                        };
                            // If _formAnswers is null, or the value lies outside -1 to 3, the null
                            // access or the list lookup throws, and the catch below turns that
                            // into a failed step.
                            int num_val = Convert.ToInt32(_formAnswers[0]);
                            if (num_val != -1)
                                logger.LogResult(performedSteps[num_val]);
                            else
                            {
                                // -1 means no layout was chosen, so the step fails before any
                                // strap is read.
                                logger.LogResult("USER DID NOT ENTER INPUT");
                                return false;
                            }

                            if (LPH == "Purley")
                                logger.LogAction("Verify PCIe* Lanes 12-15 configured as '{0}'; check softstrap(s) and Check PCIe Controller 4 (Port 12-15) value?", performedSteps[num_val]);
                            else
                                logger.LogAction("Verify PCIe* Lanes 13-16 configured as '{0}'; check softstrap(s) and Check PCIe Controller 4 (Port 13-16) value?", performedSteps[num_val]);

                            // Only this 1x4 branch goes on to the lane-reversal question; the
                            // other layouts pass on the controller value alone.
                            if (0 == num_val)
                            {
                                // Each mismatch returns false at once, so later checks and the
                                // final result assignment are skipped.
                                if (PCIeController4 == 3)
                                {
                                    // Convert.ToString with base 2 prints the strap in binary; for
                                    // example, 3 is logged as "11b".
                                    logger.LogResult("Pass, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    return false;
                                }

                                // The second answer is read as an integer, and any nonzero value
                                // counts as reversed.
                                bool _isPCIeLaneReversed = Convert.ToBoolean(Convert.ToInt32(_formAnswers[1]));
                                logger.LogAction("Is PCIe lane reversed? (Requires schematic/layout review) ");
                                logger.LogResult(_isPCIeLaneReversed ? "Yes" : "No");

                                if (_isPCIeLaneReversed)
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are reversed?");
                                    if (PCIeController4LaneReversal == 1)
                                    {
                                        // The logged text repeats the comparison just made, so it
                                        // reads "Yes" here and "No" in the failing branch below.
                                        logger.LogResult(PCIeController4LaneReversal == 1 ? "Yes" : "No");
                                        result = true;

                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController4LaneReversal == 1 ? "Yes" : "No");
                                        return false;
                                    }
                                }
                                else
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are not reversed?");
                                    // Lanes reported as not reversed need the strap at exactly 0.
                                    if (PCIeController4LaneReversal == 0)
                                    {
                                        logger.LogResult(PCIeController4LaneReversal == 0 ? "Yes" : "No");
                                        result = true;
                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController4LaneReversal == 0 ? "Yes" : "No");
                                        return false;
                                    }

                                }
                            }
                            else if (1 == num_val)
                            {
                                // Layout 1, two x2 ports: the strap must read 2, logged as "10b".
                                if (PCIeController4 == 2)
                                {
                                    logger.LogResult("Pass, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    result = true;

                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    return false;
                                }
                            }
                            else if (2 == num_val)
                            {
                                // Layout 2, one x2 port plus two x1 ports: the strap must read 1,
                                // logged as "1b".
                                if (PCIeController4 == 1)
                                {
                                    logger.LogResult("Pass, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    return false;
                                }
                            }
                            else
                            {

                                // Reached only with index 3, because -1 has already returned and
                                // larger values threw at the list lookup. The 4x1 layout needs
                                // strap 0.
                                if (PCIeController4 == 0)
                                {
                                    logger.LogResult("Pass, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 4 value is {0}b.", Convert.ToString(PCIeController4, 2));
                                    return false;
                                }
                            }

                            // Any path that reaches this point has passed all of its checks.
                            result = true;
                            #endregion

                        }
                        catch (Exception exc)
                        {
                            // Braces in the exception text become parentheses, so the message
                            // cannot be read as placeholders by the logger's format-style calls
                            // such as the {0} lines above.
                            string error = string.Format("Test Step Failed [{0}]", exc.Message.Replace('{', '(').Replace('}', ')'));
                            // If the logger is still waiting on an action, the error becomes that
                            // action's result; otherwise an action line and its result are written
                            // together.
                            if (logger.WaitingAction)
                            {
                                logger.LogResult(error);
                            }
                            else
                                logger.LogActionAndResult("Error has been found while running the Test Step",
                                    error);
                            result = false;
                        }

                        // Reached after a pass or after the catch; the early false returns skip
                        // it.
                        return result;
                    }

            }
        }
        #endregion

        #region Manual or automated teststep
        public bool IsManual
        {
            // Manual or automated mode comes from the shared PSS setting, not from anything in
            // this block.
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
            // Cleared first, so a call that shows no form leaves no answers from an earlier run;
            // Exec then fails on the null.
            _formAnswers = null;
            GUIEventArgs argument = args as GUIEventArgs;
            // Arguments of any type other than this block's own GUIEventArgs are ignored.
            if (argument == null) { return; }


            if (argument.Index == 1)
            {
                // The form receives the current questionText and LPH, so the Purley wording set by
                // Exec must already be in place.
                using (PCIeLanes _qrPCIeLanes = new PCIeLanes(testBlockTitle, questionText,LPH))
                {
                    _qrPCIeLanes.ShowDialog();
                    // Answers are copied out before the using block disposes the form.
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
            /// Index chooses which form CreateAndDisplayGUI opens; 1 is the only value it handles.
            /// </summary>
            public GUIEventArgs(int index) { this.Index = index; }

            public int Index
            {
                get; set;
            }
        }
    }
}
