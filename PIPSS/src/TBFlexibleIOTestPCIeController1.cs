/*
 * Runs a manual check that asks how PCIe Controller 1 splits its lanes and compares the answer
 * with the controller's soft strap value. On some splits it also compares a lane reversal answer
 * with the reversal strap. Exec reads the answer source from the automation settings first. In
 * image mode it hands the whole step to a FIT test flow. Otherwise it takes the answers from an
 * answer sheet file, or from a dialog that CreateAndDisplayGUI, the ITBHandleGUI handler, opens
 * for GUI index 1. Both paths fill the shared _formAnswers list, and Exec and LaneReversalCheck
 * read it afterwards. LPH only changes port numbers in texts and decides which splits get the
 * reversal check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;

using log4net;
using Utils;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using AMT_SW_GUI;

namespace PIPSS
{
    /// <summary>
    /// The TestBlock attribute names the step and marks it manual, while IsManual below gives the
    /// run-time answer from ManualOrAutomatedTeststep.IsManualPSS.
    /// </summary>
    [TestBlock(
        Name = "FlexibleIOTestPCIeController1",
        Description = "Verify correct configuration of Flexible I/O SoftStraps. Check how PCIe Controller 1 configured",
        Manual = true)]
    class TBFlexibleIOTestPCIeController1 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Title handed to the PCIeLanes dialog in CreateAndDisplayGUI; nothing changes it at run
        /// time.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Question shown in the dialog; Exec replaces it for the Purley and JSLA values of LPH
        /// before the dialog opens, and no branch sets it back, so the replaced text stays on this
        /// instance for later runs.
        /// </summary>
        private string questionText = "How do you have PCIe Controller 1 (Port 1-4) configured?";

        /// <summary>
        /// Answers for the current run: item 0 is the chosen split as an index into the cases list
        /// in Exec, with -1 for no input, and item 1 is the reversal flag read by
        /// LaneReversalCheck. If nothing stores answers it stays null, reading item 0 throws, and
        /// Exec's catch block turns that into a failed step.
        /// </summary>
        private ArrayList _formAnswers = null;

        // Get the value of PCIe Controller 1 and its Lane Reversal
        public uint PCIeController1 { get; set; }
        /// <summary>
        /// Reversal strap: 1 matches a reversed answer and 0 a not reversed one, so
        /// LaneReversalCheck fails any other value whichever answer was given.
        /// </summary>
        public uint PCIeController1LaneReversal { get; set; }

        /// <summary>
        /// When true the answers come from the sheet at AnswerSheetPath instead of the dialog; Exec
        /// copies it into LoadAnswerSheetEnabled on each run.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Compared as exact strings: "Purley" and "JSLA" change the port numbers in the question
        /// and log text. "JSLA" also moves the reversal check from the 1x4 case to the 2x2 and 1x2,
        /// 2x1 cases. Any other value, null included, keeps the port 1-4 text. It is also passed on
        /// to the dialog.
        /// </summary>
        public string LPH { get; set; }                                 //LPH

        /// <summary>
        /// Set at the start of every Exec from the AnswerSource setting; if parsing fails the
        /// assignment is skipped, and the previous value, or the enum's default on a first run,
        /// picks the branch.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Used only in the ImageValues branch, where this path and ImagePath are handed to
        /// Utils.FIT.TestFlow.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }

        /// <summary>
        /// Run-local copy of UseAnswerSheet that picks between the answer sheet and the dialog.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }

        /// <summary>
        /// Returns true only when the strap value matches the chosen split and, where it is
        /// checked, the reversal strap matches the reversal answer. Each failed comparison returns
        /// false at once. Any exception in the answer-driven branch is logged and also gives false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool returnedValue = false;

            try
            {
                // Enum.Parse throws when the setting is not a member name of TestAnswersSource,
                // for example an empty string; the catch logs the bad value but lets the step go
                // on.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource),
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " +
                      AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            // ImageValues delegates the step and its result to the FIT test flow; every other
            // value goes through the default branch.
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    {
                        return new Utils.FIT.TestFlow(TestFlowSheetPath, Utils.FIT.FitStepsName.StepsName.FlexibleIOTestPCIeController1, ImagePath, this).Exec(ref logger);
                    }
                default:
                    {
                            LoadAnswerSheetEnabled = UseAnswerSheet;

                            try
                            {
                                // Only texts change here: Purley moves the ports to 0-3 and JSLA
                                // names controller A on ports 5-8, and both set the dialog
                                // question before it is shown.
                                if (LPH == "Purley")                                //LPH
                                {
                                    questionText = "How do you have PCIe Controller 1 (Port 0-3) configured?";
                                    logger.LogAction("How do you have PCIe Controller 1 (Port 0-3) configured? (Requires schematic review and platform PCIe design requirements) ");
                                }
                               else if(LPH == "JSLA")
                                {
                                    questionText = "How do you have PCIe Controller A (Port 5-8) configured ?";
                                    logger.LogAction("How do you have PCIe Controller A (Port 5-8) configured? ");              //Ltp.jsla.3945877
                                }
                                else
                                {
                                    logger.LogAction("How do you have PCIe Controller 1 (Port 1-4) configured? (Requires schematic review and platform PCIe design requirements) ");
                                }

                            
                                // The answers must be in _formAnswers before item 0 is read below,
                                // so this step has to come first.
                                if (LoadAnswerSheetEnabled)
                                {
                                    AnswerSheet answers = new AnswerSheet(AnswerSheetPath);
                                    _formAnswers = answers.LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlexibleIOTestPCIeController1);
                                }
                                else
                                {
                                    // Index 1 is the only value for which CreateAndDisplayGUI
                                    // opens the PCIeLanes dialog, which is modal and stores its
                                    // answers in _formAnswers once closed.
                                    UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1/*The Index of the GUI that will be displyed*/));
                                }

                                // The list order fixes the answer index: 0 is 1x4, 1 is 2x2, 2 is
                                // 1x2, 2x1 and 3 is 4x1, and the checks below expect strap values
                                // 3, 2, 1 and 0 for them.
                                List<string> cases = new List<string>() { "1x4 – one 4 lane PCIe* Port", "2x2 – two 2 lane PCIe* Port", "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port", "4x1: Ports (1-4) (x1)" };
                                // Convert.ToInt32 takes the stored answer as a number or numeric
                                // string; a value it cannot convert throws into the catch block.
                                int index = Convert.ToInt32(_formAnswers[0]);

                                // -1 means no choice and fails the step; any other value outside 0
                                // to 3 makes cases[index] throw ArgumentOutOfRangeException, which
                                // the catch block logs as a failure.
                                if (index != -1)
                                {
                                    logger.LogResult(cases[index]);
                                }
                                else
                                {
                                    logger.LogResult("USER DID NOT ENTER INPUT");
                                    return false;
                                }

                            // Logs what is about to be checked, with the chosen split filled in
                            // and the same port numbering as the question.
                            if (LPH == "Purley")                                    //LPH
                            {
                                    logger.LogAction(" Verify PCIe* Lanes 0-3 configured as '{0}'; check softstrap(s) and Check PCIe Controller 1 (Port 0-3) value",cases[index]);
                            }

                            else if(LPH == "JSLA")         
                            {
                                    logger.LogAction(" Verify PCIe* Lanes 5-8 configured as '{0}'; check softstrap(s) and Check PCIe Controller A (Port 5-8) value", cases[index]);
                            }

                            else
                            {
                                    logger.LogAction(" Verify PCIe* Lanes 1-4 configured as '{0}'; check softstrap(s) and Check PCIe Controller 1 (Port 1-4) value", cases[index]);

                            }

                            // Example: answer 0 (1x4) with strap 3 logs "Pass, PCIe Controller 1
                            // value is 11b.", since Convert.ToString with base 2 prints 3 as 11;
                            // strap 1 would log 1b and return false.
                            if (index == 0)                      
                            {
                                    if (PCIeController1 == 3)
                                {
                                        logger.LogResult("Pass, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                        return false;
                                }    

                                // For 1x4 the reversal check runs on every platform except JSLA;
                                // it overwrites returnedValue, so a reversal mismatch turns the
                                // pass above into false.
                                if (LPH != "JSLA")
                                    LaneReversalCheck(ref logger, ref returnedValue);

                                if (!returnedValue)
                                {
                                    return returnedValue;
                                }
                            }                   
                                    
                            else if(index==1)
                            {                                       
                            
                                    if (PCIeController1 == 2)
                                {
                                        logger.LogResult("Pass, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                        return false;
                                }

                                // For 2x2 the reversal check runs only on JSLA, the opposite of
                                // the 1x4 rule.
                                if (LPH == "JSLA")  
                                {
                                    LaneReversalCheck(ref logger, ref returnedValue);
                                    if (!returnedValue)
                                    {
                                        return returnedValue;
                                    }
                                }
                            }
                            else if (index == 2)
                            {
                                    if (PCIeController1 == 1)
                                {
                                        logger.LogResult("Pass, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                        return false;
                                }
                                // Same JSLA-only reversal check as for 2x2.
                                if (LPH == "JSLA")
                                {
                                    LaneReversalCheck(ref logger, ref returnedValue);
                                    if (!returnedValue)
                                    {
                                        return returnedValue;
                                    }
                                }
                            }
                            else
                            {
                                // Only index 3, the 4x1 case, reaches this else, since larger
                                // indexes already threw at cases[index]; no platform checks
                                // reversal here.
                                if (PCIeController1 == 0)
                                {
                                        logger.LogResult("Pass, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 1 value is {0}b.", Convert.ToString(PCIeController1, 2));
                                        return false;
                                }
                            }
                       
                                // Reached only when every check above passed, because each failure
                                // returns early.
                                returnedValue = true;
                            }

                            catch (Exception e)
                            {
                                // The logger methods take format strings, as the {0} calls above
                                // show, so braces in the exception text become parentheses and are
                                // not read as format items.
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
                        return returnedValue;
                }
            }      
        }           

        // Checks the lane reversal answer against the soft strap value
        private void LaneReversalCheck(ref IResultLogger logger, ref bool result)
        {
            // Item 1 is turned into an integer and then a bool, so any nonzero value means
            // reversed; a missing item throws and ends in the caller's catch block.
            bool reversalArray = Convert.ToBoolean(Convert.ToInt32(_formAnswers[1]));
            logger.LogAction("Are the lanes reversed");
            logger.LogResult(reversalArray ? "Yes" : "No");

            // Test PCIeController1's Lane Reversal when user indicates it is reversed
            if (reversalArray)
            {
                logger.LogAction("Check softstrap(s): Check if the lanes are reversed?");
                // The strap must be exactly 1 to match a reversed answer; result is set in both
                // branches, replacing whatever the caller passed in, and the logged Yes or No
                // tells whether the strap matched.
                if (PCIeController1LaneReversal == 1)
                {
                    logger.LogResult(PCIeController1LaneReversal == 1 ? "Yes" : "No");
                    result = true;
                }
                else
                {
                    logger.LogResult(PCIeController1LaneReversal == 1 ? "Yes" : "No");
                    result = false;
                }
            }
            // Test PCIeController1's Lane Reversal when user indicates it is not reversed
            else
            {
                logger.LogAction("Check softstrap(s): Check if the lanes are not reversed?");
                // Here the strap must be exactly 0, so a value such as 2 fails under both answers.
                if (PCIeController1LaneReversal == 0)
                {
                    logger.LogResult(PCIeController1LaneReversal == 0 ? "Yes" : "No");
                    result = true;
                }
                else
                {
                    logger.LogResult(PCIeController1LaneReversal == 0 ? "Yes" : "No");
                    result = false;
                }
            }
        }

        /// <summary>
        /// Handles the GUI request from Exec: it clears the old answers, ignores arguments of any
        /// other type and opens the PCIeLanes dialog only for index 1.
        /// </summary>
        public void CreateAndDisplayGUI(EventArgs args)
        {
            // Clearing first means an ignored request leaves null, not answers from an earlier
            // run.
            _formAnswers = null;

            var guiArgs = args as GUIEventArgs;

            if (guiArgs == null)
                return;

            if (guiArgs.Index == 1)
            {
                using (PIPSS.PSSForms.PCIeLanes ws5100AForm = new PIPSS.PSSForms.PCIeLanes(testBlockTitle, questionText,LPH))        //LPH
                {                   
                    // ShowDialog blocks until the form closes, so Answers is read only after the
                    // user is done; the using block then disposes the form.
                    ws5100AForm.ShowDialog();

                    _formAnswers = ws5100AForm.Answers;
                }
            }
        }     

        /// <summary>
        /// Carries the GUI index from Exec to CreateAndDisplayGUI; it is private, so only this
        /// class creates it.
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
            // Decided at run time by the shared PSS setting, not by this step.
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
    }
}
