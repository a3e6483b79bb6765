/*
 * Checks whether a combo port is set up as USB3, PCIe or disabled by comparing
 * USBPCIeComboPortValue with the expected value for the answer given. In image mode, the step name
 * for TestFlow is parsed from USBPCIeComboPortName. In manual mode the dialog is always shown,
 * with no answer sheet. Its answer index picks one of three expected values, two of which the
 * constructor defaults to 0 (USB3) and 1 (PCIe).
 */
using Intel.PeTS.TDK;
using PIPSS.PSSForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utils.FIT;
using Utils.ResultsLog;
using Utils;

namespace PIPSS
{
    [TestBlock(Name = "USBPCIeComboPortCheck",
               Description = "Check if current platform use PCH PCIe port as USB3 or PCIe. Check the (USB3 / PCIe Combo Port ) configration on the platform.",
               Manual = true)]
    public class TBUSBPCIeComboPortCheck : ITestBlock ,ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Element 0 holds the chosen index into Choices, and -1 means no input was given.
        /// </summary>
        ArrayList _formAnswers;
        /// <summary>
        /// Auto-properties start as null, so both defaults are applied on every construction.
        /// Values assigned after construction, such as by an object initializer, replace them.
        /// </summary>
        public TBUSBPCIeComboPortCheck()
        {
            if (!USBPCIeComboPortExpectedValue_USB3.HasValue)
            {
                this.USBPCIeComboPortExpectedValue_USB3 = 0;
            }
            if (!USBPCIeComboPortExpectedValue_PCIe.HasValue)
            {
                this.USBPCIeComboPortExpectedValue_PCIe = 1;
            }
        }

        public string USBPCIeComboPortName { get; set; }

        public uint USBPCIeComboPortValue { get; set; }

        public uint? USBPCIeComboPortExpectedValue_USB3 { get; set; }

        public uint? USBPCIeComboPortExpectedValue_PCIe { get; set; }
        /// <summary>
        /// Has no default. Comparing a uint with a null uint? gives false, so choice 2 fails until
        /// this is set.
        /// </summary>
        public uint? USBPCIeComboPortExpectedValue_Disabled { get; set; }      

        public string LPH { get; set; }

        /// <summary>
        /// Used both as the dialog question and as the logged action text.
        /// </summary>
        public string USBPCIeComboPortQuestion { get; set; }
      
        public string formTitle = "USB PCIe ComboPort Check";
        public uint USBPortNumber { get; set; }
        public uint PCIePortNumber { get; set; }
        #region Flow Related

        private TestAnswersSource TestAnswerSource { get; set; }
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }
        #endregion

        List<string> Choices;
        public bool Exec(ref IResultLogger logger)
        {
            bool PassResult = false;

            //Check How this TB is run. Manual or By Automation Image
            #region TestAnswerSource

            try
            {
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource),
                    AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogActionAndResult("Failed:", "Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            #endregion

            switch (TestAnswerSource)
            {
                //In case it is from Image
                case TestAnswersSource.ImageValues:
                    // The step name is parsed case-insensitively from USBPCIeComboPortName. A name
                    // that matches no StepsName member throws ArgumentException, which nothing
                    // here catches.
                    return new TestFlow(TestFlowSheetPath, (FitStepsName.StepsName)Enum.Parse(typeof(FitStepsName.StepsName), USBPCIeComboPortName, true), ImagePath, this).Exec(ref logger);
                //In case of manual testing
                default:
                    PassResult = false;

                    Choices = new List<string>()
                {
                    "YES, configured as USB3",
                    "NO, configured as PCIe",
                     "Disabled"
                };

                    // Always shows the form. CreateAndDisplayGUI refills _formAnswers only for
                    // index 1.
                    UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                    #region Logger
                    //Check the user answer
                    int RetValue = Convert.ToInt32(_formAnswers[0]);

                    // The question is logged after the answer has been read, so the action line
                    // comes before the answer result.
                    logger.LogAction(this.USBPCIeComboPortQuestion);

                    if (RetValue != -1)
                        logger.LogResult(Choices[RetValue]);
                    else
                    {
                        logger.LogResult("USER DID NOT ENTER INPUT");

                        return false;
                    }


                    #endregion

                    #region Validation Code
                    try
                    {
                        // Index 0 compares against the USB3 expectation, index 1 against PCIe, and
                        // index 2 against Disabled.
                        if (RetValue == 0)
                        {
                            logger.LogAction("Check if PCH PCIe Port {0} is configured as USB3", this.PCIePortNumber);
                            if (this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_USB3)
                            {
                                // Inside this branch the values already match, so the Pass text is
                                // the one logged, with {0} filled by PCIePortNumber.
                                logger.LogResult((this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_USB3) ? "Pass, PCH PCIe* Port {0} configured as USB3" : "Fail, PCH PCIe* Port {0} isn't configured as USB3", this.PCIePortNumber);
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult((this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_USB3) ? "Pass, PCH PCIe* Port {0} configured as USB Port3" : "Fail, PCH PCIe* Port {0} isn't configured as USB3", this.PCIePortNumber);
                                return false;
                            }
                        }

                        else if (RetValue == 1)
                        {
                            logger.LogAction("Check if PCH PCIe Port {0} is configured as PCIe", this.PCIePortNumber);
                            if (this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_PCIe)
                            {
                                logger.LogResult((this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_PCIe) ? "Pass, PCH PCIe* Port {0} configured as PCIe" : "Fail, PCH PCIe* Port {0} isn't configured as PCIe", this.PCIePortNumber);
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult((this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_PCIe) ? "Pass, PCH PCIe* Port {0} configured as PCIe*" : "Fail, PCH PCIe* Port {0} isn't configured as PCIe", this.PCIePortNumber);
                                return false;
                            }
                        }
                        else if (RetValue == 2)
                        {
                            logger.LogAction("Check if PCH PCIe Port {0} is configured as PCIe", this.PCIePortNumber);
                            if (this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_Disabled)
                            {
                                logger.LogResult((this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_Disabled) ? "Pass, PCH PCIe* Port {0} is Disabled" : "Fail, PCH PCIe* Port {0} isn't Disabled", this.PCIePortNumber);
                                PassResult = true;
                            }
                            else
                            {
                                logger.LogResult((this.USBPCIeComboPortValue == this.USBPCIeComboPortExpectedValue_Disabled) ? "Pass, PCH PCIe* Port {0} Disabled" : "Fail, PCH PCIe* Port {0} isn't Disabled", this.PCIePortNumber);
                                return false;
                            }
                        }


                        // Reached only when the chosen comparison matched.
                        PassResult = true;
                    }
                    catch (Exception ex)
                    {
                        // Braces in the exception text are swapped for parentheses so the logger
                        // does not treat them as placeholders.
                        string errString = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                        if (logger.WaitingAction)
                            logger.LogResult(errString);
                        else
                            logger.LogActionAndResult("Error has been found while running the Test Step", errString);

                        // An exception in the checks always ends the step with false.
                        return false;
                    }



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
            // Cleared so that no earlier answer survives a call with other args.
            _formAnswers = null;
            GUIEventArgs e = args as GUIEventArgs;
            if (e == null)
            {
                return;
            }

            if (e.Index == 1)
            {
                //This TB uses the sasndards FormGeneral 
                using (PSSGeneralForm form = new PSSGeneralForm(this.formTitle, this.USBPCIeComboPortQuestion, Choices))
                {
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
                return ManualOrAutomatedTeststep.IsManualPSS();
            }
        }
        #endregion

    }
}
