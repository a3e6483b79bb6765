/*
 * Checks one PCH combo port setting against an answer saying whether the port is used as USB3 or
 * as PCIe. Where that answer comes from is chosen by the AnswerSource value in the "SPI/PSS
 * Automation" section of the automation parameters. For image values, the whole check is handed to
 * a TestFlow built from the flow sheet, the image path and this block. Otherwise the answer comes
 * from an answer sheet or a Yes/No dialog, and on that path Exec returns true only when
 * USBPCIeComboPortValue equals the expected value for the answer given.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using System.ComponentModel;
using Utils.ResultsLog;
using Utils;
using Utils.FIT;



namespace PIPSS
{
    [Intel.PeTS.TDK.TestBlock(Name = "USBPCIeComboPort", Description = "Check if current platform use PCH PCIe port as USB3 or PCIe. Check the (USB3 / PCIe Combo Port ) configration on the platform.",Manual=true)]
    public class TBUSBPCIeComboPort: ITestBlock,Intel.PeTS.TDK.IManualOrAutomatedTeststep
    {
        #region Properties
        [TestBlockCommand(Name = "USBPCIeComboPortName", Description = "The current configration name. ")]
        public string USBPCIeComboPortName { get; set; }
        [TestBlockCommand(Name = "USBPCIeComboPortValue", Description = "The input value.")]
        public UInt32 USBPCIeComboPortValue { get; set; }
        /// <summary>
        /// Value compared with USBPCIeComboPortValue when the answer is Yes (port used as USB3);
        /// the constructor sets it to 0x00 when unset.
        /// </summary>
        [TestBlockCommand(Name = "USBPCIeComboPortExpectedValue_Yes", Description = "The configration expected value.")]
        public UInt32? USBPCIeComboPortExpectedValue_Yes { get; set; }
        /// <summary>
        /// Value compared with USBPCIeComboPortValue when the answer is No (port used as PCIe); the
        /// constructor sets it to 0x01 when unset.
        /// </summary>
        [TestBlockCommand(Name = "USBPCIeComboPortExpectedValue_No", Description = "The configration expected value.")]
        public UInt32? USBPCIeComboPortExpectedValue_No { get; set; }
        [TestBlockCommand(Name = "USBPCIeComboPortQuestion", Description = "The question sent to the user for hardware configuration.")]
        public string USBPCIeComboPortQuestion { get; set; }
        [TestBlockCommand(Name = "USBPortNumber", Description = "The USB port which configured as USB3.")]
        public UInt32 USBPortNumber { get; set; }
        [TestBlockCommand(Name = "PCIePortNumber", Description = "The PCIe port which configured as USB3 or PCIe.")]
        public UInt32 PCIePortNumber { get; set; }

        /// <summary>
        /// When true, the question path reads the answer from the sheet at AnswerSheetPath instead
        /// of opening a dialog.
        /// </summary>
        [TestBlockCommand(Name = " UseAnswerSheet", Description = "Determine if to use the answer sheet.")]
        public bool UseAnswerSheet { get; set; }
        [TestBlockCommand(Name = "AnswerSheetPath", Description = "Answer sheet path.")]
        public string AnswerSheetPath { get; set; }

        /// <summary>
        /// Set at the start of each Exec from the automation parameters and used to pick the
        /// branch.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        [TestBlockCommand(Name = "TestFlowSheetPath", Description = "Filepath of the TestFlow sheet file.")]
        public string TestFlowSheetPath { get; set; }
        [TestBlockCommand(Name = "ImagePath", Description = "Filepath of the image to read values from.")]
        public string ImagePath { get; set; }
        #endregion

        private bool LoadAnswerSheetEnabled { get; set; }
        /// <summary>
        /// Used as the title of the Yes/No dialog.
        /// </summary>
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";

        /// <summary>
        /// Fills in default expected values, 0x00 for Yes and 0x01 for No, for any that are still
        /// null.
        /// </summary>
        public TBUSBPCIeComboPort()
        {
            if (USBPCIeComboPortExpectedValue_Yes == null)
            {
                this.USBPCIeComboPortExpectedValue_Yes = 0x00;
            }
            if (USBPCIeComboPortExpectedValue_No == null)
            {
                this.USBPCIeComboPortExpectedValue_No = 0x01;
            }
        }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // If the parameter does not parse as a TestAnswersSource, the catch logs the raw
                // text and execution goes on to the switch with whatever value the property
                // already holds.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult(String.Format("Failed: Worng AnswersSource was given in Automation Configuration Window {0}", AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource")));
            }
            switch (TestAnswerSource)
            {
                case TestAnswersSource.ImageValues:

                    // The step name is parsed case-insensitively from USBPCIeComboPortName. This
                    // parse sits outside any try in this method, so a name that is not a step name
                    // throws out of Exec.
                    return new TestFlow(TestFlowSheetPath, (FitStepsName.StepsName)Enum.Parse(typeof(FitStepsName.StepsName), USBPCIeComboPortName, true), ImagePath, this).Exec(ref logger);

                case TestAnswersSource.QuestionsToUser:
                default:

                    bool ans = false;
                    // The flag is copied here, so a change to UseAnswerSheet takes effect on the
                    // next Exec.
                    LoadAnswerSheetEnabled = UseAnswerSheet;
                    try
                    {

                        logger.LogAction(USBPCIeComboPortQuestion);

                        ans = false;
                        if (LoadAnswerSheetEnabled)
                        {
                            AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
                            // The first loaded answer is converted to an integer, then to a
                            // boolean, and inverted. An entry that converts to 0 counts as Yes and
                            // any nonzero entry counts as No.
                            ans = !Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile((AnswerSheet.SKLStepNames)Enum.Parse(typeof(AnswerSheet.SKLStepNames), USBPCIeComboPortName, true))[0]));
                        }
                        else
                        {
                            ans = DisplayYesNoQuestion(USBPCIeComboPortQuestion);
                        }
                        logger.LogResult(ans ? "Yes" : "No");
                        // Yes means the port should be USB3 and is checked against the Yes value;
                        // No means PCIe and is checked against the No value. With the defaults, a
                        // Yes answer and a value of 0 passes, while a Yes answer and a value of 1
                        // fails. A null expected value never compares equal, so that case fails.
                        if (ans)
                        {
                            logger.LogAction("Check if PCH PCIe Port {0} is configured as USB3", PCIePortNumber);
                            if (USBPCIeComboPortValue == USBPCIeComboPortExpectedValue_Yes)
                            {
                                logger.LogResult(USBPCIeComboPortValue == USBPCIeComboPortExpectedValue_Yes ? "Pass, PCH PCIe* Port {0} configured as USB3" : "Fail, PCH PCIe* Port {0} isn't configured as USB3", PCIePortNumber);
                                ans = true;
                            }
                            else
                            {
                                logger.LogResult(USBPCIeComboPortValue == USBPCIeComboPortExpectedValue_Yes ? "Pass, PCH PCIe* Port {0} configured as USB Port3" : "Fail, PCH PCIe* Port {0} isn't configured as USB3", PCIePortNumber);
                                ans = false;
                            }
                        }
                        else
                        {
                            logger.LogAction("Check if PCH PCIe Port {0} is configured as PCIe", PCIePortNumber);
                            if (USBPCIeComboPortValue == USBPCIeComboPortExpectedValue_No)
                            {
                                logger.LogResult(USBPCIeComboPortValue == USBPCIeComboPortExpectedValue_No ? "Pass, PCH PCIe* Port {0} configured as PCIe" : "Fail, PCH PCIe* Port {0} isn't configured as PCIe", PCIePortNumber);
                                ans = true;
                            }
                            else
                            {
                                logger.LogResult(USBPCIeComboPortValue == USBPCIeComboPortExpectedValue_No ? "Pass, PCH PCIe* Port {0} configured as PCIe*" : "Fail, PCH PCIe* Port {0} isn't configured as PCIe", PCIePortNumber);
                                ans = false;
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        // Any exception on this path, such as a bad step name, an unreadable sheet
                        // or a dialog closed without Y or N, ends here. Braces in the exception
                        // text are swapped for parentheses before the text goes into the log
                        // message.
                        string message = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                        // A pending action gets the failure as its result; otherwise an action and
                        // result pair is written, so each result has an action in the log.
                        if (logger.WaitingAction) // check if the logger has any action waiting to be logged
                            logger.LogResult(message);
                        else // if not, log action and result
                            logger.LogActionAndResult("Error has been found while running the Test Step", message);

                        ans = false;
                    }
                    return ans;
            }
        }

        /// <summary>
        /// Shows a Yes/No dialog titled with testBlockTitle. Any response other than Y or N throws,
        /// which Exec turns into a logged failure and a false result.
        /// </summary>
        private bool DisplayYesNoQuestion(string questionMsg)
        {
            DialogResponse response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, questionMsg, testBlockTitle);
            if ((response != DialogResponse.Y) && (response != DialogResponse.N))
            {
                throw new Exception("User did not produce input to the presented question");
            }
            else
            {
                return response == DialogResponse.Y;
            }
        }




        /// <summary>
        /// Reports manual mode through ManualOrAutomatedTeststep.IsManualPSS instead of a stored
        /// flag.
        /// </summary>
        public bool IsManual
        {
            get 
            {
                return ManualOrAutomatedTeststep.IsManualPSS();
            }
            
        }
    }
}
