/*
 * Checks that a BIOS boot block size soft strap value matches the size the user expects. Exec
 * reads the answer source from the automation parameters. For ImageValues it hands the whole check
 * to a TestFlow built with this block; for any other source it obtains a choice index from an
 * AnswerSheet step or from a dialog request. Exec reads _formAnswers right after that request
 * returns, and CreateAndDisplayGUI is the method here that fills it from the BiosBlockSize form.
 * The chosen index is then compared directly with BIOSBootBlocksize, which must hold its value
 * before Exec runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using Utils;
using Utils.FIT;
using Utils.ResultsLog;
using PIPSS.PSSForms;

namespace PIPSS
{
    [TestBlock(Name = @"BIOSBootBlocksizeTest", Description = @"Verify BIOS boot-block size of correctly setup.SoftStraps/Registers settings in this step should match to the configurations in the target system.",
        Manual = true)]
    internal class TBBIOSBootBlocksizeTest : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        #region Private Members
        /// <summary>
        /// Answers for the current run. Element 0 is converted to an index into the choices list,
        /// with -1 meaning no input. Filled by AnswerSheet.LoadAnswersFromFile or by
        /// CreateAndDisplayGUI, which first resets it to null.
        /// </summary>
        private ArrayList _formAnswers;
        private string testBlockTitle = "Flash Descriptor Soft Strap Check";

        #endregion Private Members

        #region Public Members
        /// <summary>
        /// Expected to equal the chosen index, from 0 for 64 KB up to 7 for 8 MB. It is logged in
        /// binary without leading zeros, so 5 prints as 101b.
        /// </summary>
        public uint BIOSBootBlocksize { get; set; }
        /// <summary>
        /// Copied into LoadAnswerSheetEnabled on each non-image run to choose between the answer
        /// sheet and the dialog.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Only the exact string "TGL" widens the choice list from five to eight sizes; the value
        /// is also passed to the dialog.
        /// </summary>
        public string LPH { get; set; }
        private bool LoadAnswerSheetEnabled { get; set; }
        private TestAnswersSource TestAnswerSource { get; set; }
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }

        #endregion Public Members

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Enum.Parse is case-sensitive and throws on a name that is not a
                // TestAnswersSource member. The catch only logs, so the switch below runs with
                // whatever value TestAnswerSource already held.
                TestAnswerSource = (TestAnswersSource)System.Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            bool res = false;

            switch (TestAnswerSource)
            {
                // Nothing after this case runs: the TestFlow's result becomes the block's result.
                case TestAnswersSource.ImageValues:
                    return new

                          TestFlow(this.TestFlowSheetPath, FitStepsName.StepsName.BIOSBootBlocksizeTest, this.ImagePath,
                                 this).Exec(ref logger);

                // Every source other than ImageValues asks the question and answers it from the
                // sheet or the dialog.
                default:
                    res = false;
                    LoadAnswerSheetEnabled = UseAnswerSheet;
                    try
                    {

                        logger.LogAction("What size is your SPI flash BIOS boot block?");
                        // The sheet is read from AnswerSheetPath as given.
                        // FillAnswerSheetProperties is not called, so no results file overrides
                        // the path.
                        if (LoadAnswerSheetEnabled)
                        {
                            _formAnswers = new AnswerSheet(this.AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.BiosBlockSize);
                        }
                        else
                        {
                            // If no answer was stored, _formAnswers is null and indexing it below
                            // throws into the catch, which logs a failed step.
                            UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                        }
                        // List position is the index compared with BIOSBootBlocksize, so
                        // reordering or inserting sizes changes which strap value passes.
                        List<string> choices = new List<string> { @"64 KB", @"128 KB", @"256 KB", @"512 KB", @"1 MB" };

                        if (LPH == "TGL")
                        {
                            choices = new List<string> { @"64 KB", @"128 KB", @"256 KB", @"512 KB", @"1 MB",
                                @"2 MB",@"4 MB", @"8 MB"};
                        }

                        // Convert.ToInt32 accepts numeric strings and boxed numbers alike. For
                        // example, an answer of "2" selects "256 KB" and expects BIOSBootBlocksize
                        // 2, logged as 10b. Indexes 5 to 7 without "TGL", or any negative value
                        // other than -1, throw at choices[index] and end in the catch.
                        int index = System.Convert.ToInt32(_formAnswers[0]);

                        if (index != -1)
                        {
                            logger.LogResult(choices[index]);
                        }
                        else
                        {
                            logger.LogResult("USER DIDNOT ENTER INPUT");
                            return false;
                        }

                        logger.LogAction("Verify boot BIOS block size is configured as '{0}'; check softstrap(s):", choices[index]);

                        // Each branch passes only when BIOSBootBlocksize equals its own index. For
                        // example, index 3 (512 KB) needs the value 3, logged as 11b; any other
                        // value logs Fail and returns false at once.
                        if (index == 0)
                        {
                            // 64KB 
                            if (BIOSBootBlocksize == 0)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }
                        else if (index == 1)
                        {
                            // 128KB 
                            if (BIOSBootBlocksize == 1)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }
                        else if (index == 2)
                        {
                            // 256KB 
                            if (BIOSBootBlocksize == 2)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }
                        else if (index == 3)
                        {
                            // 512KB 
                            if (BIOSBootBlocksize == 3)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }
                        else if (index == 4)
                        {
                            // 1MB 
                            if (BIOSBootBlocksize == 4)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }

                        else if (index == 5)
                        {
                            // 2MB 
                            if (BIOSBootBlocksize == 5)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }
                        else if (index == 6)
                        {
                            // 4MB 
                            if (BIOSBootBlocksize == 6)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }
                        else if (index == 7)
                        {
                            // 8MB 
                            if (BIOSBootBlocksize == 7)
                            {
                                logger.LogResult("Pass, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                res = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Top Swap Block size value is {0}b.", System.Convert.ToString(BIOSBootBlocksize, 2));
                                return false;
                            }
                        }

                        // Reached only after a passing branch, since every index from 0 to 7 has a
                        // branch and other values returned or threw earlier.
                        return true;
                    }
                    catch (System.Exception e)
                    {

                        // Braces in the exception text become parentheses because the log calls
                        // here take format strings with {0} placeholders.
                        string msg = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));
                        // If the logger has an action awaiting its result, such as the question
                        // logged above, the message becomes that result. Otherwise a new action
                        // and result pair is written.
                        if (logger.WaitingAction)
                        {
                            logger.LogResult(msg);
                        }
                        else
                        {
                            logger.LogActionAndResult("Error has been found while running the Test Step", msg);
                        }

                        res = false;
                    }

                    return res;
            }
        }

        #region ITBHandleGUI Members
        /// <summary>
        /// Resets _formAnswers so an earlier run's answers cannot be read when no form is shown.
        /// Arguments that are not this block's GUIEventArgs, or an Index other than 1, leave it
        /// null. The form is modal, so Answers is read after the user closes it and before the
        /// using block disposes it.
        /// </summary>
        public void CreateAndDisplayGUI(System.EventArgs args)
        {
            _formAnswers = null;
            var guiArgs = args as GUIEventArgs;

            if (guiArgs == null)
                return;

            if (guiArgs.Index == 1)
            {
                using (BiosBlockSize bios_Block_Size = new BiosBlockSize(testBlockTitle, LPH))
                {
                    bios_Block_Size.ShowDialog();
                    _formAnswers = bios_Block_Size.Answers;
                }
            }
        }

        /// <summary>
        /// The answer comes from ManualOrAutomatedTeststep.IsManualPSS at each read, not from the
        /// Manual flag in the attribute.
        /// </summary>
        public bool IsManual
        {
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }
        #endregion ITBHandleGUI Members

        #region Private Classes
        /// <summary>
        /// Private, so only this block builds the arguments that CreateAndDisplayGUI acts on; Index
        /// selects which form to show.
        /// </summary>
        private class GUIEventArgs : System.EventArgs
        {
            public GUIEventArgs(int index)
            {
                Index = index;
            }

            public int Index
            {
                get;
                set;
            }
        }
        #endregion Private Classes
    }
}
