/*
 * Checks the Flexible I/O soft strap for PCIe controller 5 against the lane layout the user
 * reports. Exec reads the answer source from the automation settings. ImageValues delegates the
 * check to a FIT TestFlow. Any other source collects answers from an answer-sheet file or from the
 * PCIeLanes dialog, which CreateAndDisplayGUI opens and saves into _formAnswers. The first answer
 * selects one of four layouts, each tied to one expected strap value, and only the 1x4 layout adds
 * a lane-reversal comparison. LPH equal to "Purley" moves the port range in the question and log
 * text from 17-20 to 16-19.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Intel.PeTS.TDK;
using PIPSS.PSSForms;
using Utils;
using Utils.ResultsLog;

/// <summary>
/// Class for Test Block FlexibleIOTestPCIeController5 / FIT 0.1.0 TDK v2
/// </summary>
namespace PIPSS
{
  
    /// <summary>
    /// TB FlexibleIOTestPCIeController5
    /// </summary>
    [TestBlock(Name = @"FlexibleIOTestPCIeController5", Description = @"Verify correct configuration of Flexible I/O SoftStraps. Check how PCIe Controller 5 configured", Manual = true)]
    class TBFlexibleIOTestPCIeController5 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Title passed to the PCIeLanes form by CreateAndDisplayGUI.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Question shown in the form. Exec swaps in the 16-19 wording for "Purley" and never
        /// restores it, so the change lasts for the life of the instance. It has to be set before
        /// the dialog request, because the form is built from it then.
        /// </summary>
        private string questionText = "How do you have PCIe Controller 5 (Port 17-20) configured?";
        /// <summary>
        /// Answers for one run. Slot 0 is the layout index (0 to 3, or -1 when nothing was picked).
        /// Slot 1 is read only for the 1x4 layout and is the reversal answer, where nonzero means
        /// reversed. CreateAndDisplayGUI resets it to null before showing the form.
        /// </summary>
        private ArrayList _formAnswers;

        #region TDK parameter
        /// <summary>
        /// Controller 5 strap value. The expected value is 3 minus the layout index; for example,
        /// layout 2 (1x2 plus 2x1) needs 1, logged as "1b".
        /// </summary>
        public uint PCIeController5 { get; set; }
        /// <summary>
        /// Reversal strap, checked only for the 1x4 layout: it must be 1 for reversed lanes and 0
        /// otherwise, and any other value fails both cases.
        /// </summary>
        public uint PCIeController5LaneReversal { get; set; }

        /// <summary>
        /// Chooses the answer file over the dialog; Exec copies it into LoadAnswerSheetEnabled for
        /// each question run.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Platform name. Only the exact, case-sensitive text "Purley" changes the port wording,
        /// and the value is also given to the form.
        /// </summary>
        public string LPH { get; set; }

        /// <summary>
        /// Refreshed from the automation settings on each Exec; ImageValues selects the FIT path
        /// and any other value selects the questions.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Read only on the ImageValues path, along with ImagePath, to construct the FIT TestFlow.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }




        /// <summary>
        /// Per-run copy of UseAnswerSheet that actually selects the answer source.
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
            // Enum.Parse is case-sensitive and throws on unknown or null text. The catch only
            // logs, so the switch still runs on the property's earlier value, which for a fresh
            // instance is the enum's default.
            try
            {
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " +
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            #endregion
            // Only ImageValues is handled separately; QuestionsToUser and any unlisted value go to
            // the default block.
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    {
                        // Returns the FIT TestFlow's result directly; this block is passed in, and
                        // none of the question checks run.
                        return new Utils.FIT.TestFlow(TestFlowSheetPath, Utils.FIT.FitStepsName.StepsName.Flexible_I_O_Controller_5, ImagePath, this).Exec(ref logger);
                    }
                case TestAnswersSource.QuestionsToUser:
                default:
                    {
                        bool result = false;
                        LoadAnswerSheetEnabled = UseAnswerSheet;

                        try
                        {
                            #region Display QT to Silicon engineer
                            // questionText is updated before the dialog request below, so the form
                            // and the log show the same port range.
                            if (LPH == "Purley")
                            {
                                questionText = "How do you have PCIe Controller 5 (Port 16-19) configured?";
                                logger.LogAction("How do you have PCIe Controller 5 (Port 16-19) configured? (Requires schematic review and platform PCIe design requirements) ");
                            }
                            else
                                logger.LogAction("How do you have PCIe Controller 5 (Port 17-20) configured? (Requires schematic review and platform PCIe design requirements) ");

                            // The answer file supplies stored answers for this step without a
                            // form. Otherwise GUI index 1 is requested, which is the only index
                            // CreateAndDisplayGUI responds to, and it fills _formAnswers.
                            if (LoadAnswerSheetEnabled)
                            {
                                _formAnswers = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlexibleIOTestPCIeController5);
                            }
                            else
                            {
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                            }
                            #endregion

                            #region Verify Response
                            // Layout labels. Their position is the answer index and sets the
                            // required strap: index 0 needs 3, 1 needs 2, 2 needs 1 and 3 needs 0.
                            List<string> performedSteps = new List<string>
                        {
                            "1x4 – one 4 lane PCIe* port",
                            "2x2 – two 2 lane PCIe* Port",
                            "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port",
                            "4x1: Ports (1-4) (x1)"

                        };
                            // A null _formAnswers, or an index outside -1 to 3, throws here or at
                            // the list lookup below, and the catch records a failed step.
                            int num_val = Convert.ToInt32(_formAnswers[0]);
                            if (num_val != -1)
                                logger.LogResult(performedSteps[num_val]);
                            else
                            {
                                // No layout was picked, so the step fails without comparing any
                                // strap.
                                logger.LogResult("USER DID NOT ENTER INPUT");
                                return false;
                            }

                            if (LPH == "Purley")
                                logger.LogAction("Verify PCIe* Lanes 16-19 configured as '{0}'; check softstrap(s) and Check PCIe Controller 5 (Port 16-19) value?", performedSteps[num_val]);
                            else
                                logger.LogAction("Verify PCIe* Lanes 17-20 configured as '{0}'; check softstrap(s) and Check PCIe Controller 5 (Port 17-20) value?", performedSteps[num_val]);

                            // The lane-reversal question follows only for the 1x4 layout.
                            if (0 == num_val)
                            {
                                // Each wrong strap returns false immediately, skipping the rest of
                                // the checks.
                                if (PCIeController5 == 3)
                                {
                                    // Base-2 formatting logs the strap in binary; for example, 3
                                    // appears as "11b".
                                    logger.LogResult("Pass, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    return false;
                                }

                                // The reversal answer is converted to int and then to bool, so 0
                                // is "not reversed" and any other number is "reversed".
                                bool _isPCIeLaneReversed = Convert.ToBoolean(Convert.ToInt32(_formAnswers[1]));
                                logger.LogAction("Is PCIe lane reversed? (Requires schematic/layout review) ");
                                logger.LogResult(_isPCIeLaneReversed ? "Yes" : "No");

                                if (_isPCIeLaneReversed)
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are reversed?");
                                    if (PCIeController5LaneReversal == 1)
                                    {
                                        // The logged Yes or No repeats the test just made, so this
                                        // branch always logs "Yes" and the else branch logs "No".
                                        logger.LogResult(PCIeController5LaneReversal == 1 ? "Yes" : "No");
                                        result = true;

                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController5LaneReversal == 1 ? "Yes" : "No");
                                        return false;
                                    }
                                }
                                else
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are not reversed?");
                                    // Not-reversed lanes require the strap at exactly 0.
                                    if (PCIeController5LaneReversal == 0)
                                    {
                                        logger.LogResult(PCIeController5LaneReversal == 0 ? "Yes" : "No");
                                        result = true;
                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController5LaneReversal == 0 ? "Yes" : "No");
                                        return false;
                                    }

                                }
                            }
                            else if (1 == num_val)
                            {
                                // Layout 1, two x2 ports, needs strap 2, logged as "10b".
                                if (PCIeController5 == 2)
                                {
                                    logger.LogResult("Pass, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    result = true;

                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    return false;
                                }
                            }
                            else if (2 == num_val)
                            {
                                // Layout 2, one x2 port and two x1 ports, needs strap 1.
                                if (PCIeController5 == 1)
                                {
                                    logger.LogResult("Pass, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    return false;
                                }
                            }
                            else
                            {

                                // Only index 3 gets here, since -1 returned earlier and larger
                                // indexes threw. The 4x1 layout needs strap 0, logged as "0b".
                                if (PCIeController5 == 0)
                                {
                                    logger.LogResult("Pass, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    result = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 5 value is {0}b.", Convert.ToString(PCIeController5, 2));
                                    return false;
                                }
                            }

                            // Every path arriving here has passed its comparisons.
                            result = true;
                            #endregion

                        }
                        catch (Exception exc)
                        {
                            // Braces are replaced with parentheses so the exception text is not
                            // read as placeholders by the logger's format-style calls.
                            string error = string.Format("Test Step Failed [{0}]", exc.Message.Replace('{', '(').Replace('}', ')'));
                            // A pending action gets the error as its result; with no pending
                            // action, the action text and the error are logged as a pair.
                            if (logger.WaitingAction)
                            {
                                logger.LogResult(error);
                            }
                            else
                                logger.LogActionAndResult("Error has been found while running the Test Step",
                                    error);
                            result = false;
                        }

                        // Reached after a pass or the catch; mismatches have already returned
                        // false.
                        return result;
                    }

            }
        }

        #endregion

        #region Manual or automated teststep
        /// <summary>
        /// Determine Manual Mode
        /// </summary>
        public bool IsManual
        {
            // The mode is decided by the shared PSS setting.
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
            // Reset first, so a call that does not open the form leaves null rather than earlier
            // answers, and Exec then fails.
            _formAnswers = null;
            GUIEventArgs argument = args as GUIEventArgs;
            // Only this block's own GUIEventArgs is acted on; other argument types return at once.
            if (argument == null) { return; }


            if (argument.Index == 1)
            {
                // The form is built from the current questionText and LPH, so Exec's Purley change
                // must come first. The using block disposes the form afterwards.
                using (PCIeLanes _qrPCIeLanes = new PCIeLanes(testBlockTitle, questionText, LPH))
                {

                    _qrPCIeLanes.ShowDialog();
                    // Answers are taken before the form is disposed.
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
            /// Index tells CreateAndDisplayGUI which form to open; it handles only 1.
            /// </summary>
            public GUIEventArgs(int index) { this.Index = index; }

            public int Index
            {
                get; set;
            }
        }
    }
}
