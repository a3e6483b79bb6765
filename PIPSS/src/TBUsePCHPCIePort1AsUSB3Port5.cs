/*
 * Manual test block that compares the USB3/PCIe combo port 0 soft strap with whether the platform
 * uses PCH PCIe port 1 as USB3 port 5. Exec gets a yes/no answer from an answer sheet or a dialog,
 * then expects a strap value of 0 for yes and 1 for no. A mismatch or an exception makes it return
 * false.
 */
namespace PIPSS
{
    using System;
    using Intel.PeTS.TDK;
    using Utils;
    using Utils.ResultsLog;

    [TestBlock(Name = "UsePCHPCIePort1AsUSB3Port5", Description = "Check if current platform use PCH PCIe port 1 as USB3 Port 5. Check the (USB3 / PCIe Combo Port 0) configration on the platform.", Manual = true)]
    class TBUsePCHPCIePort1AsUSB3Port5 : ITestBlock, IManualOrAutomatedTeststep
    {
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Only 0 and 1 can pass; any other value fails on both branches.
        /// </summary>
        [TestStepParameter(Name = "USB3PCIeComboPort0", IsCustomizable = false)]
        public UInt32 USB3PCIeComboPort0 { get; set; }

        [TestStepParameter(Name = "Use Answer Sheet")]
        public bool UseAnswerSheet { get; set; }

        [TestStepParameter(Name = "Answer Sheet Path")]
        public string AnswerSheetPath { get; set; }
        private bool LoadAnswerSheetEnabled { get; set; }

        /// <summary>
        /// Returns true only when the strap matches the answer; the mismatch branches return false
        /// right after logging.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool ret = false;
            LoadAnswerSheetEnabled = this.UseAnswerSheet;
            try
            {
                logger.LogAction("Does this platform use PCH PCIe port 1 as USB3 Port 5?");
                bool yesNo = false; //by default
                if (LoadAnswerSheetEnabled)
                {
                    AnswerSheet answer = new AnswerSheet(AnswerSheetPath);
                    // The sheet value is inverted here: an entry of "0" means yes and any nonzero
                    // integer means no. For example, "1" gives false, and the strap must then be
                    // 1.
                    yesNo = !Convert.ToBoolean(Convert.ToInt32(answer.LoadAnswersFromFile(AnswerSheet.SKLStepNames.UsePCHPCIePort1AsUSB3Port5)[0]));
                }
                else
                {
                    // Throws for a response other than Yes or No, which fails the step through the
                    // catch.
                    yesNo = DisplayYesNoQuestion("Does this platform use PCH PCIe port 1 as USB3 Port 5??");
                }
                logger.LogResult((yesNo) ? "Yes" : "No");

                if (yesNo)
                {
                    logger.LogAction("Check if PCH PCIe Port 1 is configured as USB3");
                    // USB3 use is shown by a strap value of 0.
                    if (USB3PCIeComboPort0 == 0)
                    {
                        logger.LogResult((USB3PCIeComboPort0 == 0) ? "Pass, PCH PCIe* Port 1 configured as USB 3.0" : "Fail, PCH PCIe* Port 1 isn't configured as USB 3.0");

                        ret = true;
                    }
                    else
                    {
                        logger.LogResult((USB3PCIeComboPort0 == 0) ? "Pass, PCH PCIe* Port 1 configured as USB 3.0" : "Fail, PCH PCIe* Port 1 isn't configured as USB 3.0");
                        return false;
                    }
                }
                else
                {
                    logger.LogAction("Check if PCH PCIe Port 1 is configured as PCIe");
                    // PCIe use is shown by a strap value of 1.
                    if (USB3PCIeComboPort0 == 1)
                    {
                        logger.LogResult((USB3PCIeComboPort0 == 1) ? "Pass, PCH PCIe* Port 1 configured as PCIe*" : "Fail, PCH PCIe* Port 1 isn't configured as PCIe*");

                        ret = true;
                    }
                    else
                    {
                        logger.LogResult((USB3PCIeComboPort0 == 1) ? "Pass, PCH PCIe* Port 1 configured as PCIe*" : "Fail, PCH PCIe* Port 1 isn't configured as PCIe*");

                        return false;
                    }
                }

                // Reached only when neither branch returned false.
                ret = true;
            }
            catch (Exception ex)
            {
                // Braces in the message become parentheses so the logger does not read them as
                // format placeholders.
                string res = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                // An open action line takes the error as its result; otherwise a new action and
                // result pair is written.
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
        /// <summary>
        /// Maps the dialog response to a bool and throws for anything but Yes or No.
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
