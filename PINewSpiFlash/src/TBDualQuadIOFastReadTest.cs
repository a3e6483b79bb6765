/*
 * Checks whether the Dual and Quad I/O Fast Read softstrap bits agree with whether the flash
 * supports that feature. Exec first reads the answer source from the automation settings. When
 * that source is FITAutomatedSteps, the whole check is handed to a TestFlow. Otherwise the support
 * answer comes from an answer sheet or a Yes/No dialog. The softstrap inputs are then judged by a
 * rule chosen from the platform in ConfigMeEntity: FLCOMP bits for CNL and later, Dual/Quad bits 1
 * and 3 for ICL, and all four Dual/Quad bits for the rest. Any exception on the manual path is
 * logged and becomes false.
 */
using System;
using Intel.PeTS.TDK;
using ConfigMe.DataStructure.Entiteis;
using Utils;
using APSCommon;
using Utils.ResultsLog;
using Utils.FIT;
using log4net;

namespace PINewSpiFlash
{
    /// <summary>
    /// The inputs below are single softstrap bits compared against 1 and 0; a value other than 0 or
    /// 1 matches neither test.
    /// </summary>
    [TestBlock(
        Name = @"DualQuadIOFastReadTest",
        Description = @"Verify that the flash parts will support Dual or Quad I/O Fast Read. This step used for SKL++ platforms.",
        Manual = true
        )]
    class TBDualQuadIOFastReadTest : Intel.PeTS.TDK.ITestBlock, Intel.PeTS.TDK.IManualOrAutomatedTeststep
    {
        //Test block Title
        private string testBlockTitle = "Dual and Quad I/O Fast Read Check";

        //FLCOMP 13 Bit
        [TestBlockParamAttribute(Name = "FLCOMP13", Description = "FLCOMP 13 Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint FLCOMP13 { get; set; }
        //FLCOMP 15 Bit
        [TestBlockParamAttribute(Name = "FLCOMP15", Description = "FLCOMP 15 Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint FLCOMP15 { get; set; }

        //FLCOMP 20 Bit
        [TestBlockParamAttribute(Name = "FLCOMP20", Description = "FLCOMP 20 Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint FLCOMP20 { get; set; }

        // ISL Softstrap
        [TestBlockParamAttribute(Name = "ISL", Description = "ISL Softstrap", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint ISL { get; set; }

        // Dual or Quad I/O Fast Read 0th Bit
        [TestBlockParamAttribute(Name = "DualQuadIObit0", Description = "Dual or Quad I/O Fast Read 0th Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint DualQuadIObit0 { get; set; }
        // Dual or Quad I/O Fast Read 1th Bit
        [TestBlockParamAttribute(Name = "DualQuadIObit1", Description = "Dual or Quad I/O Fast Read 1th Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint DualQuadIObit1 { get; set; }
        // Dual or Quad I/O Fast Read 2th Bit
        [TestBlockParamAttribute(Name = "DualQuadIObit2", Description = "Dual or Quad I/O Fast Read 2th Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint DualQuadIObit2 { get; set; }
        // Dual or Quad I/O Fast Read 3th Bit
        [TestBlockParamAttribute(Name = "DualQuadIObit3", Description = "Dual or Quad I/O Fast Read 3th Bit", Direction = Intel.PeTS.TDK.ParamDirection.Input, Type = typeof(uint), DefaultValue = "0", Optional = false)]
        public uint DualQuadIObit3 { get; set; }

        /// <summary>
        /// When true, answers come from the file at AnswerSheetPath instead of dialogs; Exec copies
        /// this into LoadAnswerSheetEnabled before any question is asked.
        /// </summary>
        [TestBlockParamAttribute(Name = FormsInitialization.UseAnswerSheet, Description = FormsInitialization.UseAnswerSheet, Optional = true, DefaultValue = "false")]
        public bool UseAnswerSheet { get; set; }

        [TestBlockParamAttribute(Name = FormsInitialization.AnswerSheetPath, Description = FormsInitialization.AnswerSheetPath, Optional = true)]
        public string AnswerSheetPath { get; set; }

        /// <summary>
        /// Set from the automation settings at the start of each Exec; if parsing fails, the value
        /// it already held is what the switch uses.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }

        /// <summary>
        /// Used only on the FITAutomatedSteps path, to build the TestFlow.
        /// </summary>
        [FITStepParameter(FITStepsParamName.TestFlowSheetPath)]
        public string TestFlowSheetPath { get; set; }

        [FITStepParameter(FITStepsParamName.TestImagePath)]
        public string ImagePath { get; set; }

        private bool LoadAnswerSheetEnabled { get; set; }

        /// <summary>
        /// Supplies the platform version that selects the softstrap rule; it is read inside the
        /// try, so a null entity becomes a logged failure instead of an unhandled exception.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Enum.Parse throws for a missing or unknown name; the catch logs the raw setting
                // and carries on rather than stopping the step.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), Utils.AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + Utils.AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }

            switch (TestAnswerSource)
            {
                case TestAnswersSource.FITAutomatedSteps:
                    // The FIT path returns TestFlow's result directly, skipping the answer sheet,
                    // the dialogs and every check below; this block instance is passed to the
                    // flow.
                    TestFlow flow = new TestFlow(TestFlowSheetPath, FitStepsName.StepsName.DualQuadIOFastReadTest, ImagePath, this);
                    return flow.Exec(ref logger);
                default:
                    break;
            }

            // status becomes true only on a Pass branch; every Fail branch returns false at once,
            // so the final return sees either that true or the catch's false.
            bool status = false;

            LoadAnswerSheetEnabled = UseAnswerSheet;

            try
            {
                logger.LogAction("Is Dual or Quad I/O Fast Read supported?");
                bool isDualQuadIOFastReadSupported = false;

                if (LoadAnswerSheetEnabled)
                {
                    AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
                    // The first answer for the step is parsed as an integer, and any nonzero value
                    // means supported: "1" gives true, "0" gives false; non-numeric text throws
                    // and ends in the catch as a failure.
                    isDualQuadIOFastReadSupported = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.DualQuadIOFastRead)[0]));
                }
                else
                {
                    // A response other than Yes or No makes DisplayYesNoQuestion throw, which ends
                    // in the catch.
                    isDualQuadIOFastReadSupported = DisplayYesNoQuestion("Is Dual or Quad I/O Fast Read supported?");
                }
                logger.LogResult(isDualQuadIOFastReadSupported ? "Yes" : "No");

                if (isDualQuadIOFastReadSupported == true)
                {
                    // The CNL-or-later test runs before the ICL equality test, so the ICL branch
                    // is reached only when ICL compares below CNL.
                    if (ConfigMeEntity.SystemBlock.PlatformData.Platform >= APSCommon.General.PlatformVersion.CNL)
                    {
                        logger.LogAction("Check Softstraps: ");
                        // On CNL and later, reported support passes when bit 13 is set, or when
                        // bits 15 and 20 are both set; for example 13=0, 15=1, 20=0 fails.
                        if (FLCOMP13 == 1 || (FLCOMP15 == 1 && FLCOMP20 == 1))
                        {
                            logger.LogResult("Pass, FLCOMP bit bit 13 is " + FLCOMP13.ToString() + ", FLCOMP bit 15 is " + FLCOMP15.ToString() + " and FLCOMP bit 20 is " + FLCOMP20.ToString());
                            status = true;
                        }
                        else
                        {
                            logger.LogResult("Fail, FLCOMP bit bit 13 is " + FLCOMP13.ToString() + ", FLCOMP bit 15 is " + FLCOMP15.ToString() + " and FLCOMP bit 20 is " + FLCOMP20.ToString());
                            return false;
                        }
                    }
                    else if (ConfigMeEntity.SystemBlock.PlatformData.Platform == APSCommon.General.PlatformVersion.ICL)
                    {
                        logger.LogAction("Check Softstraps: ");
                        // ICL passes with Dual bit 1, or with Quad bit 3 together with FLCOMP bit
                        // 20; bits 0 and 2 are not checked.
                        if (DualQuadIObit1 == 1 || (DualQuadIObit3 == 1 && FLCOMP20 == 1))
                        {
                            logger.LogResult("Pass");
                            status = true;
                        }
                        else
                        {
                            logger.LogResult("Fail, Dual I/O fast read bit 1 is " + DualQuadIObit1.ToString() + ", Quad I/O fast read bit 3 is " + DualQuadIObit3.ToString() + " and FLCOMP bit 20 is " + FLCOMP20.ToString());
                            return false;
                        }
                    }
                    else
                    {
                        // Only the remaining platforms ask this extra SFDP question, and only when
                        // support was reported; a No answer fails whatever the softstrap bits are.
                        logger.LogAction("Check if SFDP is supported to verify that all flash parts in the system support 'Dual or Quad I/O Fast Read'.");
                        bool isSFDPSupported = false;

                        if (LoadAnswerSheetEnabled)
                        {
                            AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
                            isSFDPSupported = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlashPartsSupportDualQuadIOFastRead)[0]));
                        }
                        else
                        {
                            isSFDPSupported = DisplayYesNoQuestion("All flash parts in the system support 'Dual and Quad I/O Fast Read' (using SFDP - Serial Flash Discovery Parameters)?");
                        }
                        logger.LogResult(isSFDPSupported ? "Yes" : "No");

                        logger.LogAction("Check Softstraps: ");
                        if (isSFDPSupported == true)
                        {
                            // Passes when Dual bits 0 and 1 are both set, or when Quad bits 2 and
                            // 3 are set with FLCOMP bit 20; for example 0=1, 1=0, 2=1, 3=1, 20=1
                            // passes through the second group.
                            if ((DualQuadIObit0 == 1 && DualQuadIObit1 == 1) || (DualQuadIObit2 == 1 && DualQuadIObit3 == 1 && FLCOMP20==1))
                            {
                                logger.LogResult("Pass");
                                status = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, Dual I/O fast read bit 1 is " + DualQuadIObit1.ToString() + ", Quad I/O fast read bit 3 is " + DualQuadIObit3.ToString() + " and FLCOMP bit 20 is " + FLCOMP20.ToString());
                                return false;
                            }

                        }
                        else
                        {
                            logger.LogResult("Fail, Dual and Quad I/O Fast Read are not supported");
                            return false;
                        }
                    }
                }
                else
                {
                    logger.LogAction("Check Softstraps: ");

                    // FLCOMP bit 20 plays no part in the unsupported check for CNL and later.
                    if (ConfigMeEntity.SystemBlock.PlatformData.Platform >= APSCommon.General.PlatformVersion.CNL)
                    {
                        // When support is reported as absent, both bit 13 and bit 15 must be
                        // clear.
                        if (FLCOMP13 == 0 && FLCOMP15 == 0)
                        {
                            logger.LogResult("Pass, FLCOMP bit bit 13 is " + FLCOMP13.ToString() + ", FLCOMP bit bit 15 is " + FLCOMP15.ToString());
                            status = true;
                        }
                        else
                        {
                            logger.LogResult("Fail, FLCOMP bit bit 13 is " + FLCOMP13.ToString() + ", FLCOMP bit bit 15 is " + FLCOMP15.ToString());
                            return false;
                        }
                    }
                    else if (ConfigMeEntity.SystemBlock.PlatformData.Platform == APSCommon.General.PlatformVersion.ICL)
                    {
                        // Passes when either bit 1 or bit 3 is clear, so it fails only when both
                        // are 1; for example 1=1, 3=0 passes.
                        if (DualQuadIObit1 == 0 || DualQuadIObit3 == 0)
                        {
                            logger.LogResult("Pass");
                            status = true;
                        }
                        else
                        {
                            logger.LogResult("Fail, Dual I/O fast read bit 1 is " + DualQuadIObit1.ToString() + ", Quad I/O fast read bit 3 is " + DualQuadIObit3.ToString());
                            return false;
                        }
                    }
                    else
                    {
                        // Passes when Dual bits 0 and 1 are both clear, or when Quad bits 2 and 3
                        // are both clear with FLCOMP bit 20 set; for example 0=0, 1=1, 2=0, 3=0,
                        // 20=0 fails both groups.
                        if ((DualQuadIObit0 == 0 && DualQuadIObit1 == 0) || (DualQuadIObit2 == 0 && DualQuadIObit3 == 0 && FLCOMP20 == 1))
                        {
                            logger.LogResult("Pass");
                            status = true;
                        }
                        else
                        {
                            logger.LogResult("Fail, Dual I/O fast read bit 0 is " + DualQuadIObit0.ToString() + ", Dual I/O fast read bit 1 is " + DualQuadIObit1.ToString() + ", Quad I/O fast read bit 2 is " + DualQuadIObit2.ToString() + ", Quad I/O fast read bit 3 is " + DualQuadIObit3.ToString() + " and FLCOMP bit 20 is " + FLCOMP20.ToString());
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string result = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                // If an action, such as an unanswered question, is still waiting for its result,
                // the error is logged as that result; otherwise a new action is opened to hold it.
                if (logger.WaitingAction)
                    logger.LogResult(result);
                else
                    logger.LogActionAndResult("Error has been found while running the Test Step", result);
                status = false;
            }
            return status;
        }
        /// <summary>
        /// The question text doubles as the dialog message; any response other than Yes or No
        /// throws, and Exec's catch turns that into a failed step.
        /// </summary>
        bool DisplayYesNoQuestion(string questionMsg)
        {
            DialogResponse res = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, questionMsg, testBlockTitle);

            if (res != DialogResponse.Yes && res != DialogResponse.No)
                throw new System.Exception("User did not produce input to the presented question");

            return res == DialogResponse.Yes;
        }

        public bool IsManual
        {
            get
            {
                // Whether the step is manual comes from the shared PSS setting, not from this
                // block's own parameters.
                return ManualOrAutomatedTeststep.IsManualPSS();
            }
        }
    }
}
