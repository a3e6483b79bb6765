/*
 * Runs a manual check of PCIe Controller 2: the user says how its four lanes are split, and the
 * answer is compared with the controller's soft strap value. On the JSLB platform the reversal
 * answer is also compared with the reversal strap for every split except 4x1. Exec first reads
 * where answers come from. Image mode passes the step to a FIT test flow. Otherwise the answers
 * come from an answer sheet or from the modal dialog that CreateAndDisplayGUI opens. Either way
 * they land in _formAnswers, which Exec and LaneReversalCheck then read by position. LPH selects
 * port numbering and whether reversal is checked.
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
    /// Marked manual by the attribute; IsManual still asks ManualOrAutomatedTeststep.IsManualPSS at
    /// run time.
    /// </summary>
    [TestBlock(
        Name = "FlexibleIOTestPCIeController2",
        Description = "Verify correct configuration of Flexible I/O SoftStraps. Check how PCIe Controller 2 configured",
        Manual = true)]
    class TBFlexibleIOTestPCIeController2 : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Dialog title used by CreateAndDisplayGUI; nothing reassigns it.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Default dialog question. Exec overwrites it for Purley and JSLB before the dialog opens,
        /// and other LPH values do not restore it, so it keeps the last replaced text for later
        /// runs.
        /// </summary>
        private string questionText = "How do you have PCIe Controller 2 (Port 5-8) configured?";

        /// <summary>
        /// Item 0 holds the split index, or -1 for no input, and item 1 the reversal flag. It is
        /// null after CreateAndDisplayGUI resets it and nothing is stored, and then reading it in
        /// Exec throws into the catch block.
        /// </summary>
        private ArrayList _formAnswers = null;

        // Get the value of PCIe Controller 2 and its Lane Reversal
        public uint PCIeController2 { get; set; }
        /// <summary>
        /// 1 stands for reversed and 0 for not reversed in LaneReversalCheck; any other value
        /// mismatches both answers.
        /// </summary>
        public uint PCIeController2LaneReversal { get; set; }

        /// <summary>
        /// Chooses the answer sheet at AnswerSheetPath over the dialog; read once per run through
        /// LoadAnswerSheetEnabled.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Matched as exact strings: "Purley" moves the ports to 4-7, and "JSLB" names controller B
        /// on ports 1-4 and turns on the reversal check for splits 1x4, 2x2 and 1x2, 2x1. Any other
        /// value keeps ports 5-8 and skips reversal. It is also passed on to the dialog.
        /// </summary>
        public string LPH { get; set; }                                 //LPH

        /// <summary>
        /// Parsed from the AnswerSource setting on each run; after a failed parse it keeps its last
        /// value, or the enum's default on a first run.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Only the ImageValues branch uses this path and ImagePath, passing both to
        /// Utils.FIT.TestFlow.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }

        /// <summary>
        /// Copy of UseAnswerSheet taken at the start of the default branch.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }

        /// <summary>
        /// Returns true only when the strap value fits the chosen split and, on JSLB, the reversal
        /// strap fits the reversal answer. A mismatch returns false at once. An exception in the
        /// default branch is logged and gives false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool returnedValue = false;

            try
            {
                // A setting that is not a TestAnswersSource member name makes Enum.Parse throw;
                // the catch only logs the value and lets the switch below run.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource),
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " +
                      AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            // ImageValues hands both the work and the result to the FIT test flow; any other value
            // uses the dialog or sheet path below.
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    {
                        return new Utils.FIT.TestFlow(TestFlowSheetPath, Utils.FIT.FitStepsName.StepsName.FlexibleIOTestPCIeController2, ImagePath, this).Exec(ref logger);
                    }
                default:
                    {
                            LoadAnswerSheetEnabled = UseAnswerSheet;

                            try
                            {
                                // Purley and JSLB change the question before the dialog reads it
                                // and log their own port ranges; other values log the default
                                // ports 5-8.
                                if (LPH == "Purley")                                //LPH
                                {
                                    questionText = "How do you have PCIe Controller 2 (Port 4-7) configured?";
                                    logger.LogAction("How do you have PCIe Controller 2 (Port 4-7) configured? (Requires schematic review and platform PCIe design requirements) ");
                                }
                               else if(LPH == "JSLB")
                                {
                                    questionText = "How do you have PCIe Controller B (Port 1-4) configured ?";
                                    logger.LogAction("How do you have PCIe Controller B (Port 1-4) configured? ");              //Ltp.jsla.3945877
                                }
                                else
                                {
                                    logger.LogAction("How do you have PCIe Controller 2 (Port 5-8) configured? (Requires schematic review and platform PCIe design requirements) ");
                                }

                            
                                // Answers must be stored before item 0 is read a few lines below.
                                if (LoadAnswerSheetEnabled)
                                {
                                    AnswerSheet answers = new AnswerSheet(AnswerSheetPath);
                                    _formAnswers = answers.LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlexibleIOTestPCIeController2);
                                }
                                else
                                {
                                    // CreateAndDisplayGUI opens the modal PCIeLanes dialog only
                                    // for index 1 and stores its answers in _formAnswers when it
                                    // closes.
                                    UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1/*The Index of the GUI that will be displyed*/));
                                }

                                // Position in this list is the answer index: 0 is 1x4, 1 is 2x2, 2
                                // is 1x2, 2x1 and 3 is 4x1, and they need strap values 3, 2, 1 and
                                // 0.
                                List<string> cases = new List<string>() { "1x4 – one 4 lane PCIe* port", "2x2 – two 2 lane PCIe* Port", "1x2, 2x1 – One 2 lanes PCIe* Port, Two 1 lane PCIe* Port", "4x1- One 1 lane PCIe* Port" };
                                // An answer that Convert.ToInt32 cannot turn into a number throws
                                // into the catch block.
                                int index = Convert.ToInt32(_formAnswers[0]);

                                // -1 is the dialog's no-input marker and fails the step; indexes
                                // above 3 or below -1 make cases[index] throw, and the catch block
                                // logs that as a failure.
                                if (index != -1)
                                {
                                    logger.LogResult(cases[index]);
                                }
                                else
                                {
                                    logger.LogResult("USER DID NOT ENTER INPUT");
                                    return false;
                                }

                            // States the check about to be made, with the port numbering that fits
                            // LPH.
                            if (LPH == "Purley")                                    //LPH
                            {
                                    logger.LogAction("Verify PCIe* Lanes 4-7 configured as '{0}'; check softstrap(s) and Check PCIe Controller 2 (Port 4-7) value",cases[index]);
                            }

                            else if(LPH == "JSLB")         
                            {
                                    logger.LogAction(" Verify PCIe* Lanes 1-4 configured as '{0}'; check softstrap(s) and Check PCIe Controller B (Port 1-4) value", cases[index]);
                            }

                            else
                            {
                                    logger.LogAction("Verify PCIe* Lanes 5-8 configured as '{0}'; check softstrap(s) and Check PCIe Controller 2 (Port 5-8) value", cases[index]);
                            }

                            // Example: answer 1x4 with strap 3 logs "Pass, PCIe Controller 2 value
                            // is 11b."; with strap 0 it logs 0b and returns false.
                            if (index == 0)                      
                            {
                                    if (PCIeController2 == 3)
                                {
                                        logger.LogResult("Pass, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                        return false;
                                }                

                                // Only JSLB adds the reversal check; LaneReversalCheck overwrites
                                // returnedValue, so a mismatch returns false even though the strap
                                // value passed.
                                if (LPH == "JSLB")
                                {
                                    LaneReversalCheck(ref logger, ref returnedValue);
                                    if (!returnedValue)
                                    {
                                        return returnedValue;
                                    }

                                }
                            }                   
                                    
                            else if(index==1)
                            {                                       
                            
                                    if (PCIeController2 == 2)
                                {
                                        logger.LogResult("Pass, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                        return false;
                                }

                                // Same JSLB-only reversal check for the 2x2 split.
                                if (LPH == "JSLB")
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
                                    if (PCIeController2 == 1)
                                {
                                        logger.LogResult("Pass, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                        return false;
                                }

                                // Same JSLB-only reversal check for the 1x2, 2x1 split.
                                if (LPH == "JSLB")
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
                                // Only index 3 arrives here, since other indexes threw at
                                // cases[index]; the 4x1 split has no reversal check on any
                                // platform.
                                if (PCIeController2 == 0)
                                {
                                        logger.LogResult("Pass, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                    returnedValue = true;
                                }
                                else
                                {
                                        logger.LogResult("Fail, PCIe Controller 2 value is {0}b.", Convert.ToString(PCIeController2, 2));
                                        return false;
                                }
                            }
                                // Reached only after every check passed, because each failure has
                                // already returned.
                                returnedValue = true;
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
                        return returnedValue;
                }
            }
                
        }

        // Checks the lane reversal answer against the soft strap value
        private void LaneReversalCheck(ref IResultLogger logger, ref bool result)
        {
            // Any nonzero item 1 counts as reversed; if the list has no item 1, the ArrayList
            // indexer throws and Exec's catch block fails the step.
            bool reversalArray = Convert.ToBoolean(Convert.ToInt32(_formAnswers[1]));
            logger.LogAction("Are the lanes reversed");
            logger.LogResult(reversalArray ? "Yes" : "No");

            // Test PCIeController2's Lane Reversal when user indicates it is reversed
            if (reversalArray)
            {
                logger.LogAction("Check softstrap(s): Check if the lanes are reversed?");
                // A reversed answer needs the strap to be exactly 1; result is overwritten in both
                // branches, and the logged Yes or No shows whether the strap matched.
                if (PCIeController2LaneReversal == 1)
                {
                    logger.LogResult(PCIeController2LaneReversal == 1 ? "Yes" : "No");
                    result = true;
                }
                else
                {
                    logger.LogResult(PCIeController2LaneReversal == 1 ? "Yes" : "No");
                    result = false;
                }
            }
            // Test PCIeController2's Lane Reversal when user indicates it is not reversed
            else
            {
                logger.LogAction("Check softstrap(s): Check if the lanes are not reversed?");
                // A not reversed answer needs exactly 0, so a value of 2 or more fails whichever
                // answer was given.
                if (PCIeController2LaneReversal == 0)
                {
                    logger.LogResult(PCIeController2LaneReversal == 0 ? "Yes" : "No");
                    result = true;
                }
                else
                {
                    logger.LogResult(PCIeController2LaneReversal == 0 ? "Yes" : "No");
                    result = false;
                }
            }
        }

        /// <summary>
        /// Called for the GUI request Exec raises. It resets the answers, returns early for
        /// arguments that are not GUIEventArgs, and opens the dialog only for index 1.
        /// </summary>
        public void CreateAndDisplayGUI(EventArgs args)
        {
            // Resetting first keeps answers from a previous run from being reused when no dialog
            // is shown.
            _formAnswers = null;

            var guiArgs = args as GUIEventArgs;

            if (guiArgs == null)
                return;

            if (guiArgs.Index == 1)
            {
                using (PIPSS.PSSForms.PCIeLanes ws5100AForm = new PIPSS.PSSForms.PCIeLanes(testBlockTitle, questionText, LPH))        //LPH
                {                   
                    // ShowDialog is modal, so Answers is read only after the user closes the form,
                    // and the using block disposes it afterwards.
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
            // The shared PSS setting decides manual mode for this step at run time.
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
    }
}
