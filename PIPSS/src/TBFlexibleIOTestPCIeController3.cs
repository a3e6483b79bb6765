/*
 * Runs a manual check that asks how PCIe Controller 3 splits its lanes and compares the answer
 * with the controller's soft strap value. Exec reads the answer source first. In image mode it
 * returns the result of a FIT test flow. Otherwise it gets the answers from an answer sheet or
 * from the dialog that CreateAndDisplayGUI opens. The split index and reversal flag then sit in
 * the shared _formAnswers list. The lane reversal strap is checked only for the 1x4 split, inline
 * in Exec and on every platform. LPH only changes the port numbers in the texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;
using Utils;
using Intel.PeTS.TDK;

using Utils.ResultsLog;
using AMT_SW_GUI;

namespace PIPSS
{
    /// <summary>
    /// The attribute marks the step manual, while IsManual asks
    /// ManualOrAutomatedTeststep.IsManualPSS at run time.
    /// </summary>
    [TestBlock(
        Name = "FlexibleIOTestPCIeController3",
        Description = "Verify correct configuration of Flexible I/O SoftStraps. Check how PCIe Controller 3 configured",
        Manual = true)]
    class TBFlexibleIOTestPCIeController3 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Title handed to the PCIeLanes dialog; never changed.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Default question; Exec replaces it only for Purley, and no branch puts it back, so later
        /// runs on this instance keep the Purley text.
        /// </summary>
        private string questionText = "How do you have PCIe Controller 3 (Port 9-12) configured?";

        /// <summary>
        /// Item 0 is the split index, with -1 for no input, and item 1 the reversal flag, read only
        /// for the 1x4 split. It stays null if CreateAndDisplayGUI stores nothing, and the read in
        /// Exec then throws into the catch block.
        /// </summary>
        private ArrayList _formAnswers = null;

        // Get the value of PCIe Controller 3 and its Lane Reversal
        public uint PCIeController3 { get; set; }
        /// <summary>
        /// 1 matches a reversed answer and 0 a not reversed one; any other value fails the 1x4
        /// check under both answers.
        /// </summary>
        public uint PCIeController3LaneReversal { get; set; }

        /// <summary>
        /// Takes answers from the sheet at AnswerSheetPath instead of the dialog; Exec copies it
        /// into LoadAnswerSheetEnabled.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Only "Purley" has an effect, moving the ports from 9-12 to 8-11 in the texts; the value
        /// is also passed on to the dialog.
        /// </summary>
        public string LPH { get; set; }                                 //LPH

        /// <summary>
        /// Parsed from the AnswerSource setting on each run; a failed parse keeps the last value,
        /// or the enum's default on a first run.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Used only by the ImageValues branch, where this path and ImagePath go to
        /// Utils.FIT.TestFlow.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }

        /// <summary>
        /// Copy of UseAnswerSheet made at the start of the default branch.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }

        /// <summary>
        /// Returns true only when the strap value fits the chosen split and, for 1x4, the reversal
        /// strap fits the reversal answer. Each mismatch returns false at once. Exceptions in the
        /// default branch are logged and give false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {

            try
            {
                // Enum.Parse throws on a setting that is not a TestAnswersSource member name; the
                // catch logs the value and carries on to the switch.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource),
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " +
                      AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            // ImageValues passes the step and its result to the FIT test flow; all other values
            // take the default branch.
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    {
                        return new Utils.FIT.TestFlow(TestFlowSheetPath, Utils.FIT.FitStepsName.StepsName.FlexibleIOTestPCIeController3, ImagePath, this).Exec(ref logger);
                    }
                default:
                    {
                        // Stays false unless a branch below passes, so it is true at the final
                        // return only after a full pass.
                        bool returnedValue = false;

                        LoadAnswerSheetEnabled = UseAnswerSheet;

                        try
                        {
                            // Purley shifts the ports to 8-11 in both the log line and the dialog
                            // question; every other value logs ports 9-12.
                            if (LPH == "Purley")                                //LPH
                            {
                                questionText = "How do you have PCIe Controller 3 (Port 8-11) configured?";
                                logger.LogAction("How do you have PCIe Controller 3 (Port 8-11) configured? (Requires schematic review and platform PCIe design requirements) ");
                            }
                            else
                            {
                                logger.LogAction("How do you have PCIe Controller 3 (Port 9-12) configured? (Requires schematic review and platform PCIe design requirements) ");
                            }
                            
                            // Answers must be stored before item 0 is read below.
                            if (LoadAnswerSheetEnabled)
                            {
                                AnswerSheet answers = new AnswerSheet(AnswerSheetPath);
                                _formAnswers = answers.LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlexibleIOTestPCIeController3);
                            }
                            else
                            {
                                // For index 1 CreateAndDisplayGUI opens the modal PCIeLanes dialog
                                // and stores its answers when the user closes it.
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1/*The Index of the GUI that will be displyed*/));
                            }

                            // The list position is the answer index: 0 is 1x4, 1 is 2x2, 2 is 1x2,
                            // 2x1 and 3 is 4x1, with expected strap values 3, 2, 1 and 0.
                            List<string> cases = new List<string>() { "1x4 – one 4 lane PCIe* port", "2x2 – two 2 lane PCIe* Port", "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port", "4x1: Ports (1-4) (x1)" };
                            // A value Convert.ToInt32 cannot convert throws into the catch block.
                            int index = Convert.ToInt32(_formAnswers[0]);

                            // -1 fails the step as missing input; any other index outside 0 to 3
                            // makes cases[index] throw, and the catch block logs a failure.
                            if (index != -1)
                            {
                                logger.LogResult(cases[index]);
                            }
                            else
                            {
                                logger.LogResult("USER DID NOT ENTER INPUT");
                                return false;
                            }

                            // Logs the check about to run, with the split filled in and the port
                            // numbering that fits LPH.
                            if (LPH == "Purley")                                    //LPH
                            {
                                logger.LogAction("Verify PCIe* Lanes 8-11 configured as '{0}'; check softstrap(s) and Check PCIe Controller 3 (Port 8-11) value?", cases[index]);
                            }
                            else
                            {
                                logger.LogAction("Verify PCIe* Lanes 9-12 configured as '{0}'; check softstrap(s) and Check PCIe Controller 3 (Port 9-12) value?", cases[index]);
                            }

                            // Example: answer 1x4 with strap 3 logs "Pass, PCIe Controller 3 value
                            // is 11b." and goes on to the reversal check; strap 2 logs 10b and
                            // returns false.
                            if (index == 0)
                            {
                                if (PCIeController3 == 3)
                                {
                                    logger.LogResult("Pass, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    returnedValue = true;
                                }
                                else 
                                {
                                    logger.LogResult("Fail, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    return false;
                                }

                                // Any nonzero item 1 means reversed; a list without item 1 throws,
                                // and the catch block fails the step.
                                bool reversalArray = Convert.ToBoolean(Convert.ToInt32(_formAnswers[1]));
                                logger.LogAction("Is PCIe lane reversed? (Requires schematic/layout review) ");
                                logger.LogResult(reversalArray ? "Yes" : "No");

                                // Test PCIeController3's Lane Reversal when user indicates it is reversed
                                if (reversalArray == true)
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are reversed?");
                                    // A reversed answer passes only when the strap is exactly 1;
                                    // the logged Yes or No tells whether the strap matched.
                                    if (PCIeController3LaneReversal == 1)
                                    {
                                        logger.LogResult(PCIeController3LaneReversal == 1 ? "Yes" : "No");
                                        returnedValue = true;
                                    }
                                    else 
                                    {
                                        logger.LogResult(PCIeController3LaneReversal == 1 ? "Yes" : "No");
                                        return false;
                                    }
                                }
                                // Test PCIeController3's Lane Reversal when user indicates it is not reversed
                                else
                                {
                                    logger.LogAction("Check softstrap(s): Check if the lanes are not reversed?");
                                    // A not reversed answer passes only when the strap is exactly
                                    // 0, so a strap of 2 fails whichever answer was given.
                                    if (PCIeController3LaneReversal == 0)
                                    {
                                        logger.LogResult(PCIeController3LaneReversal == 0 ? "Yes" : "No");
                                        returnedValue = true;
                                    }
                                    else
                                    {
                                        logger.LogResult(PCIeController3LaneReversal == 0 ? "Yes" : "No");
                                        return false;
                                    }
                                }
                            }
                            else if (index == 1)
                            {
                                // The 2x2 and 1x2, 2x1 splits check the strap value only, with no
                                // reversal check.
                                if (PCIeController3 == 2)
                                {
                                    logger.LogResult("Pass, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    returnedValue = true;
                                }
                                else 
                                {
                                    logger.LogResult("Fail, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    return false;
                                }
                            }
                            else if (index == 2)
                            {
                                if (PCIeController3 == 1)
                                {
                                    logger.LogResult("Pass, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    returnedValue = true;
                                }
                                else 
                                {
                                    logger.LogResult("Fail, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    return false;
                                }
                            }
                            else
                            {
                                // Only index 3, the 4x1 split, reaches this else, because larger
                                // indexes already threw.
                                if (PCIeController3 == 0)
                                {
                                    logger.LogResult("Pass, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, PCIe Controller 3 value is {0}b.", Convert.ToString(PCIeController3, 2));
                                    return false;
                                }
                            }
                        }
                        catch (Exception e)
                             {
                            // Braces in the exception text become parentheses so the logger's
                            // format-style methods do not read them as format items.
                            var errorMsg = String.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));
                            if (logger.WaitingAction)//we've got an exception during reading - but we've not opened the action line
                            {
                                logger.LogResult(errorMsg);
                            }
                            else
                            {
                                logger.LogActionAndResult("Error has been found while running the Test Step", errorMsg);
                            }
                            returnedValue = false;
                        }
                        // True only when a branch passed without returning early; false after a
                        // caught exception.
                        return returnedValue;
                }
            }
            
        }

        /// <summary>
        /// Handles the GUI request from Exec: it clears the answers, ignores arguments that are not
        /// GUIEventArgs and shows the dialog only for index 1.
        /// </summary>
        public void CreateAndDisplayGUI(EventArgs args)
        {
            // Clearing first keeps answers from an earlier run from being read when no dialog
            // opens.
            _formAnswers = null;

            var guiArgs = args as GUIEventArgs;

            if (guiArgs == null)
                return;

            if (guiArgs.Index == 1)
            {
                using (PIPSS.PSSForms.PCIeLanes ws5100AForm = new PIPSS.PSSForms.PCIeLanes(testBlockTitle, questionText, LPH))        //LPH
                {                   
                    // ShowDialog blocks until the form is closed, so Answers holds the final
                    // choice, and the using block disposes the form afterwards.
                    ws5100AForm.ShowDialog();

                    _formAnswers = ws5100AForm.Answers;
                }
            }
        }     

        /// <summary>
        /// Private argument type that carries the GUI index from Exec to CreateAndDisplayGUI.
        /// </summary>
        private class GUIEventArgs : EventArgs
        {
            public GUIEventArgs(int index)
            {
                this.Index = index;
            }

            public int Index { get; set; }
        }

        public bool IsManual
        {
            // Manual mode is decided by the shared PSS setting, not by this step.
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
    }
}
