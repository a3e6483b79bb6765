/*
 * Checks the SMBus Alert Sending Device soft straps against whether the platform has such a
 * device. Exec first reads the answer source from the automation settings. In image mode it hands
 * the whole check to a FIT TestFlow. Otherwise it gets a yes/no answer from an answer sheet or
 * from a dialog shown by DisplayYesNoQuestion. That answer decides which strap fields must match:
 * the enable bit set when a device is present, or the address and ID fields zeroed and the enable
 * bit clear when not, with the zeroed fields chosen by the LPH platform name. The first mismatch
 * ends the step with false, and any exception is logged and also yields false.
 */
namespace PIPSS
{
    using System;
    using Intel.PeTS.TDK;
    using Utils;
    using Utils.FIT;
    using Utils.ResultsLog;
    [TestBlock(Name = "SMBusASDAddressTest", Description = "To verify Intel® ME SMBus ASD enable and address bits are correctly configured. Check the (Intel® ME SMBus ASD Address and Intel® ME SMBus Subsystem Vendor ID for ASF) configrations on the platform.", Manual = true)]
    class TBSMBusASDAddressTest : ITestBlock, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Caption for the yes/no dialog; the other test blocks here pass the same text.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";
        /// <summary>
        /// Strap inputs. Exec compares each one only against 0 or 1, so any other value counts as a
        /// mismatch.
        /// </summary>
        [TestStepParameter(Name = "MESMASDA used on Purley", IsCustomizable = false)]
        public UInt32 MESMASDA { get; set; }
        [TestStepParameter(Name = "MESMASDEN", IsCustomizable = false)]
        public UInt32 MESMASDEN { get; set; }
        [TestStepParameter(Name = "MESMA2UDID", IsCustomizable = false)]
        public UInt32 MESMA2UDID { get; set; }
        [TestStepParameter(Name = "MESMSVID", IsCustomizable = false)]
        public UInt32 SMBusSubsystemVendorID { get; set; }
        [TestStepParameter(Name = "MESMSSID", IsCustomizable = false)]
        public UInt32 SMBusSubsystemDeviceID { get; set; }
        /// <summary>
        /// Platform name. Only the exact string "Purley" selects the Purley field set in Exec; any
        /// other value, including null, takes the other branch.
        /// </summary>
        [TestStepParameter(Name = "LPH")]
        public string LPH { get; set; }
        /// <summary>
        /// Address field checked in the non-Purley branch instead of MESMASDA.
        /// </summary>
        [TestStepParameter(Name = "MESMASDA used on TGL", IsCustomizable = false)]
        public UInt32 MESMASDA1 { get; set; }

        /// <summary>
        /// When true, Exec reads the device answer from AnswerSheetPath instead of asking the user.
        /// </summary>
        [TestStepParameter(Name = "Use Answer Sheet")]
        public bool UseAnswerSheet { get; set; }

        [TestStepParameter(Name = "Answer Sheet Path")]
        public string AnswerSheetPath { get; set; }

        /// <summary>
        /// Set from the automation settings on each Exec call; if parsing fails it keeps whatever
        /// it held before.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }

        [TestStepParameter(Name = "Test FlowSheet Path")]
        public string TestFlowSheetPath { get; set; }

        [TestStepParameter(Name = "Image Path")]
        public string ImagePath { get; set; }
        /// <summary>
        /// Copy of UseAnswerSheet taken when the question path starts.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }
        /// <summary>
        /// Returns true only when every strap check on the chosen path passes. A failing check
        /// returns false at once, so later checks are neither run nor logged.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Enum.Parse throws for a name that is not a TestAnswersSource member. The catch
                // logs the bad value but does not stop, so the switch below runs with the earlier
                // value.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:
                    // Image mode gives reading and judging the strap to TestFlow under the
                    // SMBusASDAddress step name and returns its result as is; nothing below runs.
                    return new Utils.FIT.TestFlow(TestFlowSheetPath, FitStepsName.StepsName.SMBusASDAddress, ImagePath, this).Exec(ref logger);
                case TestAnswersSource.QuestionsToUser:
                // Any source other than ImageValues, QuestionsToUser included, uses the
                // interactive check.
                default:
                    bool ret = false;
                    LoadAnswerSheetEnabled = this.UseAnswerSheet;
                    bool yesNo; //by default
                    try
                    {
                        logger.LogAction("Is there an Alert Sending Device (ASD) on Host SMBus?");
                        yesNo = false;
                        if (LoadAnswerSheetEnabled)
                        {
                            AnswerSheet answer = new AnswerSheet(AnswerSheetPath);
                            // The first sheet entry is parsed as an integer, and any nonzero value
                            // means a device is present: "1" gives true and "0" gives false. A
                            // non-integer entry throws and is reported by the catch.
                            yesNo = Convert.ToBoolean(Convert.ToInt32(answer.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SMBusASDAddress)[0]));
                        }
                        else
                        {
                            // Throws if the dialog returns anything but Yes or No, which ends the
                            // step through the catch with false.
                            yesNo = DisplayYesNoQuestion("Is there an Alert Sending Device (ASD) on Host SMBus?");
                        }
                        logger.LogResult((yesNo) ? "Yes" : "No");

                        // With a device present, only the enable bit is checked, and it must be 1.
                        if (yesNo)
                        {
                            logger.LogAction("Check if Intel® ME SMBus ASD Address is Enabled");
                            if (MESMASDEN == 1)
                            {
                                // Yes and No here say whether the strap holds the expected value,
                                // not what the user answered.
                                logger.LogResult((MESMASDEN == 1) ? "Yes" : "No");
                                ret = true;
                            }
                            else
                            {
                                logger.LogResult((MESMASDEN == 1) ? "Yes" : "No");
                                return false;
                            }
                        }
                        else
                        {
                            // Without a device, the address and ID fields must be 0. Which fields
                            // are checked depends on the platform name, and the enable bit is
                            // checked last.
                            if (LPH == "Purley")
                            {
                                logger.LogAction("Check Intel® ME SMBus ASD Address value");
                                if (MESMASDA == 0)
                                {
                                    logger.LogResult((MESMASDA == 0) ? "Yes" : "No");
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult((MESMASDA == 0) ? "Yes" : "No");
                                    return false;
                                }
                                logger.LogAction("Check Intel® ME SMBus Subsystem Vendor ID for ASF");
                                if (SMBusSubsystemVendorID == 0)
                                {
                                    logger.LogResult((SMBusSubsystemVendorID == 0) ? "Yes" : "No");
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult((SMBusSubsystemVendorID == 0) ? "Yes" : "No");
                                    return false;
                                }
                                logger.LogAction("Check Intel® ME SMBus Subsystem Device ID for ASF");
                                if (SMBusSubsystemDeviceID == 0)
                                {
                                    logger.LogResult((SMBusSubsystemDeviceID == 0) ? "Yes" : "No");
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult((SMBusSubsystemDeviceID == 0) ? "Yes" : "No");
                                    return false;
                                }
                            }
                            else
                            {
                                // Non-Purley platforms check MESMASDA1 and MESMA2UDID instead of
                                // MESMASDA and the two subsystem IDs.
                                logger.LogAction("Check Intel® ME SMBus ASD Address value");
                                if (MESMASDA1 == 0)
                                {
                                    logger.LogResult((MESMASDA1 == 0) ? "Yes" : "No");
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult((MESMASDA1 == 0) ? "Yes" : "No");
                                    return false;
                                }
                                logger.LogAction("Check Intel® ME SMBus Subsystem Vendor ID for ASF");
                                if (MESMA2UDID == 0)
                                {
                                    logger.LogResult((MESMA2UDID == 0) ? "Yes" : "No");
                                    ret = true;
                                }
                                else
                                {
                                    logger.LogResult((MESMA2UDID == 0) ? "Yes" : "No");
                                    return false;
                                }
                            }

                            // Reached only after every zero check above has passed.
                            logger.LogAction("Check if Intel® ME SMBus ASD Address is Disabled");
                            if (MESMASDEN == 0)
                            {
                                logger.LogResult((MESMASDEN == 0) ? "Yes" : "No");
                                ret = true;
                            }
                            else
                            {
                                logger.LogResult((MESMASDEN == 0) ? "Yes" : "No");
                                return false;
                            }
                        }
                        // Reached only when no check returned false, so the step passes.
                        ret = true;
                    }
                    catch (Exception ex)
                    {
                        // Braces in the exception text become parentheses, because LogResult also
                        // takes format arguments (the TPM block passes {0} strings). A stray brace
                        // could otherwise be read as a placeholder.
                        string res = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                        // If an action line is open, the error fills its result. Otherwise a new
                        // action and result pair is written, so the error still has an action.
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
        /// Asks a yes/no question through the framework's dialog manager and maps the response to a
        /// bool. Any response other than Yes or No throws, so Exec records the step as failed.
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
        /// Whether the step runs as manual is decided by the shared IsManualPSS helper, not by this
        /// class.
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
