/*
 * Checks the TPM-on-SPI soft strap and, when a TPM is present, its clock frequency strap. Exec
 * reads the answer source from the automation settings and either hands off to a FIT TestFlow or
 * asks whether a TPM is connected to the SPI controller. For a yes it also needs a frequency
 * choice, read from the answer sheet or from _formAnswers. CreateAndDisplayGUI fills _formAnswers
 * from a ClockFrequencyForTPM form after Exec asks the dialog manager to display GUI index 1. The
 * chosen index is matched to an expected strap code, and both the frequency labels and one of the
 * codes depend on whether LPH is "TGL".
 */
namespace PIPSS
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Intel.PeTS.TDK; 
    using Utils; 
    using Utils.FIT; 
    using Utils.ResultsLog;

    using PIPSS.PSSForms;

    [TestBlock(Name = "TPMOnSPITest", Description = "Verify TPM on SPI is correctly configured. Check the (TPM Over SPI Bus Enable and TPM Clock Frequency) configrations on the platform.", Manual = true)]
    class TBTPMOnSPITest : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Must be 1 when the answer says a TPM is present, and 0 otherwise.
        /// </summary>
        [TestStepParameter(Name = "TPMOnSPI", IsCustomizable = false)]
        public UInt32 TPMOnSPI { get; set; }
        /// <summary>
        /// Strap code checked in Exec: 6 for the first frequency choice, 4 for the second, and for
        /// the third 1 on TGL or 2 elsewhere.
        /// </summary>
        [TestStepParameter(Name = "ClockFrequencyForTPM", IsCustomizable = false)]
        public UInt32 ClockFrequencyForTPM { get; set; }
        
        [TestStepParameter(Name = "Use Answer Sheet")]
        public bool UseAnswerSheet { get; set; }

        [TestStepParameter(Name = "Answer Sheet Path")]
        public string AnswerSheetPath { get; set; }

        /// <summary>
        /// Only the exact string "TGL" changes the frequency labels and the third expected code;
        /// null is handled as non-TGL.
        /// </summary>
        [TestStepParameter(Name = "LPH")]
        public string LPH { get; set; }

        /// <summary>
        /// Set from the automation settings on each Exec call; a failed parse leaves the previous
        /// value.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }

        [TestStepParameter(Name = "Test FlowSheet Path")]
        public string TestFlowSheetPath { get; set; }

        [TestStepParameter(Name = "Image Path")]
        public string ImagePath { get; set; }
        private bool LoadAnswerSheetEnabled { get; set; }
        /// <summary>
        /// Returns true only when the presence strap and, for a TPM, the frequency strap both
        /// match. The first mismatch returns false before any later check is logged.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // An unknown source name makes Enum.Parse throw. The catch only logs it, and the
                // switch then uses the earlier value.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    // Image mode delegates to TestFlow under the TPM soft strap step name and
                    // returns its result unchanged.
                    return new Utils.FIT.TestFlow(TestFlowSheetPath, FitStepsName.StepsName.FwrTPMOnSPISoftStrapCheck, ImagePath, this).Exec(ref logger);
                case TestAnswersSource.QuestionsToUser:
                // Every source except ImageValues takes the interactive path.
                default:
                    bool ret = false;
                    LoadAnswerSheetEnabled = this.UseAnswerSheet;
                    bool yesNo; //by default
                    try
                    {
                        logger.LogAction("Does this platform have a TPM connected to SPI controller?");
                        yesNo = false;
                        if (LoadAnswerSheetEnabled)
                        {
                            AnswerSheet answer = new AnswerSheet(AnswerSheetPath);
                            // Any nonzero integer in the first sheet entry means a TPM is present;
                            // a non-integer entry throws into the catch.
                            yesNo = Convert.ToBoolean(Convert.ToInt32(answer.LoadAnswersFromFile(AnswerSheet.SKLStepNames.TPMOnSPI)[0]));
                        }
                        else
                        {
                            // A response other than Yes or No throws, which fails the step through
                            // the catch.
                            yesNo = DisplayYesNoQuestion("Does this platform have a TPM connected to SPI controller?");
                        }
                        logger.LogResult((yesNo) ? "Yes" : "No");

                        logger.LogAction("Check with Soft Strap:");

                        if (yesNo)
                        {
                            // A reported TPM must be backed by a strap value of exactly 1.
                            if (TPMOnSPI == 1)
                            {
                                logger.LogResult("Pass. This platform has a TPM connected to SPI controller");
                                ret = true;
                            }
                            else
                            {
                                logger.LogResult("Fail. This platform doesn't have a TPM connected to SPI controller");
                                return false;
                            }

                            logger.LogAction("What Clock Frequency is being used for TPM on SPI?");
                            // The below list of frequency values should be synced with ClockFrequencyForTPM.
                            List<String> frqList = new List<string> { "17MHz", "30MHz", "48MHz" }; // WHL and Purley
                            // On TGL the first two labels differ, but the expected codes for
                            // indexes 0 and 1 stay 6 and 4. The label order must match the index
                            // checks below.
                            if (LPH != null && LPH.Equals("TGL"))
                                frqList = new List<string> { "14MHz", "25MHz", "48MHz" };

                            // Both sources leave the chosen index as the first element of
                            // _formAnswers.
                            if (LoadAnswerSheetEnabled)
                            {
                                AnswerSheet answer = new AnswerSheet(AnswerSheetPath);
                                _formAnswers = answer.LoadAnswersFromFile(AnswerSheet.SKLStepNames.TPMClockFrequency);
                            }
                            else
                            {
                                // Index 1 is the only GUI request CreateAndDisplayGUI acts on; it
                                // shows the frequency form.
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                            }
                            // If _formAnswers is still null, this throws and the catch reports the
                            // step as failed; a non-integer entry throws the same way.
                            int index = Convert.ToInt32(_formAnswers[0]);
                            // -1 means no choice was made. Any other index outside the three
                            // labels, such as 3 or -2, makes frqList[index] throw and also ends in
                            // the catch.
                            if (index != -1)
                            {
                                logger.LogResult(frqList[index]);
                            }
                            else
                            {
                                logger.LogResult("USER DIDNOT ENTER INPUT");
                                return false;
                            }

                            logger.LogAction("Verify Clock Frequency is being used for TPM on SPI ; check softstrap(s):");

                            // Example: choosing index 0 passes only when the strap is 6, which is
                            // logged as "110b" because Convert.ToString writes the value in base
                            // 2.
                            if (index == 0)
                            {
                                if (ClockFrequencyForTPM == 0x06)
                                {
                                    logger.LogResult("Pass. TPM Clock Frequency value is {0}b.", Convert.ToString(ClockFrequencyForTPM, 2));
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail. TPM Clock Frequency value is {0}b.", Convert.ToString(ClockFrequencyForTPM, 2));
                                    return false;
                                }
                            }
                            else if (index == 1)
                            {
                                if (ClockFrequencyForTPM == 0x04)
                                {
                                    logger.LogResult("Pass. TPM Clock Frequency value is {0}b.", Convert.ToString(ClockFrequencyForTPM, 2));
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail. TPM Clock Frequency value is {0}b.", Convert.ToString(ClockFrequencyForTPM, 2));
                                    return false;
                                }

                            }
                            else if (LPH == "TGL" && ClockFrequencyForTPM == 0x01)
                            {
                            }
                            else if (LPH != "TGL" && ClockFrequencyForTPM == 0x02)
                            {
                                // A third choice on non-TGL platforms expects code 2; on TGL the
                                // branch above accepts code 1 instead.
                                logger.LogResult("Pass. TPM Clock Frequency value is {0}b.", Convert.ToString(ClockFrequencyForTPM, 2));
                                ret = true;

                            }
                            else
                            {
                                // Any other combination fails, including a third choice with the
                                // wrong code for the platform.
                                logger.LogResult("Fail. TPM Clock Frequency value is {0}b.", Convert.ToString(ClockFrequencyForTPM, 2));
                                return false;
                            }

                        }
                        else
                        {
                            // Without a TPM, the strap must be exactly 0.
                            if (TPMOnSPI == 0)
                            {
                                logger.LogResult("Pass. This platform doesn't have a TPM connected to SPI controller");
                                ret = true;
                            }
                            else
                            {
                                logger.LogResult("Fail. This platform has a TPM connected to SPI controller");
                                return false;
                            }
                        }

                        // Reached only when no check returned false.
                        ret = true;
                    }
                    catch (Exception ex)
                    {
                        // Braces become parentheses because LogResult takes format arguments, as
                        // the {0} calls above show.
                        string res = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                        // An open action line gets the error as its result; otherwise a full
                        // action and result pair is written.
                        if (logger.WaitingAction)
                        {
                            logger.LogResult(res);
                        }
                        else
                        {
                            logger.LogActionAndResult("Error has been found while running the Test Step", res);
                        }
                        ret = false;
                    }

                    return ret;
            }
        }

        /// <summary>
        /// Maps the dialog response to a bool and throws for anything but Yes or No, so Exec fails
        /// the step.
        /// </summary>
        private bool DisplayYesNoQuestion(string questionMsg)
        {
            DialogResponse response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.eUDT_YesNoQuestion, questionMsg, this.testBlockTitle);
            if (response != DialogResponse.eDR_YES && response != DialogResponse.eDR_NO)
            {
                throw new Exception("User did not produce input to the presented question");
            }
            return (response == DialogResponse.eDR_YES ? true : false);
        }

        /// <summary>
        /// Chosen frequency answers, from the form or the answer sheet. Reset to null on each GUI
        /// request and read by Exec right after the request.
        /// </summary>
        private ArrayList _formAnswers;

        /// <summary>
        /// Handles display requests that carry GUIEventArgs. Any other EventArgs type, or an index
        /// other than 1, returns with _formAnswers left null.
        /// </summary>
        public void CreateAndDisplayGUI(EventArgs args)
        {
            this._formAnswers = null;
            GUIEventArgs eventArgs = args as GUIEventArgs;
            if (eventArgs == null)
                return;

            if (eventArgs.Index == 1)
            {
                // The form receives the title and LPH. Answers is copied before the using block
                // disposes the form.
                using (ClockFrequencyForTPM form = new ClockFrequencyForTPM(this.testBlockTitle, this.LPH))
                {
                    form.Text = this.testBlockTitle;
                    form.ShowDialog();
                    this._formAnswers = form.Answers;
                }
            }
        }

        /// <summary>
        /// Carries which GUI to show; Exec only sends index 1.
        /// </summary>
        private class GUIEventArgs : EventArgs
        {
            public GUIEventArgs(int index)
            {
                Index = index;
            }
            public int Index { get; set; }
        }
        #region IManualOrAutomatedTeststep Members

        /// <summary>
        /// Manual or automated mode comes from the shared IsManualPSS helper.
        /// </summary>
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
