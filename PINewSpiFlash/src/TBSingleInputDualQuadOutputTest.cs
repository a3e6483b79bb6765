/*
 * Test step that confirms single-input, dual- or quad-output fast read support matches bit values
 * held in the FLCOMP12/14/20/30, DualOutputRead and QuadOutputRead properties, which must be set
 * before Exec runs. Exec reads the answer source from the automation configuration and either
 * hands the whole step to a TestFlow or runs it here. When it runs here, each yes/no answer comes
 * from an answer-sheet file or from a dialog. Those answers and the configured platform pick which
 * property must equal 0 or 1. The first check that fails returns false at once.
 */
using System;

using Intel.PeTS.TDK;
using lanmeNia;
using APSCommon;
using APSCommon.General;
using ConfigMe;
using ConfigMe.DataStructure.Entiteis;
using ConfigCore.DataStructure.Entiteis;

using Utils;
using Utils.FIT;
using Utils.ResultsLog;

namespace PINewSpiFlash
{
    [TestBlock(Name = "SingleInputDualQuadOutputTest", Description = "Verify that the flash parts will support Single Input, Dual, or Quad Output fast read if selected. This step used for SKL++ platforms.", Manual = true)]
    class TBSingleInputDualQuadOutputTest : ITestBlock, IManualOrAutomatedTeststep
	{
        /// <summary>
        /// Each of these values is compared with exactly 0 or 1, so it must hold a single isolated
        /// bit; any other value fails every check that reads it.
        /// </summary>
        public uint FLCOMP12 { get; set; }
        public uint FLCOMP14 { get; set; }
        public uint FLCOMP20 { get; set; }
        public uint FLCOMP30 { get; set; }
        public uint ISL { get; set; }
        public uint DualOutputRead { get; set; }
        public uint QuadOutputRead { get; set; }
        public bool UseAnswerSheet { get; set; }
        public string AnswerSheetPath { get; set; }
        private TestAnswersSource TestAnswerSource { get; set; }
		public string TestFlowSheetPath { get; set; }
		public string ImagePath { get; set; }
        bool LoadAnswerSheetEnabled { get; set; }
        /// <summary>
        /// Used as the title of every yes/no dialog this step opens.
        /// </summary>
        private string testBlockTitle = "Single Input, Dual, or Quad Output fast read Check";

		/// <summary>
		/// Supplies the platform version that picks the branch; if it is null, the access throws,
		/// the catch handles it and the step returns false.
		/// </summary>
		[ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
				// Enum.Parse is case-sensitive and throws on an unknown name; after the catch, the
				// switch runs with whatever TestAnswerSource already held, which is the enum's
				// zero value on a fresh instance.
				TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
			}
			catch
			{
				logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
			
			switch (TestAnswerSource)
			{
				// The automation path ignores all the bit properties here and returns whatever the
				// TestFlow for the SKL step reports.
				case TestAnswersSource.automation: return new TestFlow(TestFlowSheetPath, FitStepsName.StepsName.TBSingleInputDualQuadOutput_SKL, ImagePath, this).Exec(ref logger);
				case TestAnswersSource.sheet:
				// The sheet value and every unlisted value share the manual path below.
				default:
					bool returnValue = false;
					// This choice is made once, so every question in this run reads from the same
					// source, either the file or the dialog.
					LoadAnswerSheetEnabled = UseAnswerSheet;

					try
					{
						logger.LogAction("Check if Single Input Dual or Quad Output Fast Read supported");

						bool answersFromUser = false;

						if (LoadAnswerSheetEnabled)
						{
							AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
							// Only the first answer of the step is used; it is converted to an int
							// and then to a bool, so "0" gives false and "1" or "2" gives true,
							// while non-numeric text makes Convert throw and the step fails in the
							// catch.
							answersFromUser = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SingleInputDualQuadOutput)[0]));
						}
						else
						{
							// Throws when the dialog is closed without Yes or No; the catch below
							// turns that into a failed step.
							answersFromUser = DisplayYesNoQuestion("Is Single Input Dual or Quad Output Fast Read supported?");
						}
						logger.LogResult((answersFromUser ? "Yes" : "No"));

						if (answersFromUser == true)
						{
							// Check FLCOMP bit 20, should be 1
							logger.LogAction("Check if FLCOMP bit 20 is set to 1");

							// Checked on every platform before the platform branch, so a mismatch
							// here ends the step before any softstrap question is asked.
							if (FLCOMP20 == 1)
							{
								logger.LogResult("Pass, FLCOMP bit 20 is set to 1");
								returnValue = true;
							}
							else
							{
								logger.LogResult("Fail, FLCOMP bit 20 is set to " + FLCOMP20.ToString());
								return false;
							}

							// Check if the platform is a SKL++ (or greater ) Platform return 13 is SKL++ Platform
							if (ConfigMeEntity.SystemBlock.PlatformData.Platform >= PlatformVersion.SKL_Plus_Plus)
							{
								// On SKL_Plus_Plus and later, a Yes to the softstrap question
								// requires FLCOMP12 to be 1. A No does not fail the step; it
								// switches the check to FLCOMP14 for quad output.
								logger.LogAction("Check if the softstraps are enabled to support Dual or Quad Output Fast Read Function");

								answersFromUser = false;

								if (LoadAnswerSheetEnabled)
								{
									AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
									answersFromUser = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SoftstrapsSupportSingleInputDualQuadOutput)[0]));
								}
								else
								{
									answersFromUser = DisplayYesNoQuestion("Are the softstraps enabled to support Dual output fast read function?");
								}
								logger.LogResult((answersFromUser ? "Yes" : "No"));

								if (answersFromUser == true)
								{
									logger.LogAction("Check Softstraps (Check if Dual Output Read is enabled):");

									if (FLCOMP12 == 1)
									{
										// {0:X} logs the value in hex, so a set bit prints as 1.
										logger.LogResult("Pass, Dual Output Read is enabled. FLCOMP bit 12 value is {0:X}", new object[] { FLCOMP12 });
										returnValue = true;
									}
									else
									{
										logger.LogResult("Fail, Dual Output Read is disabled. FLCOMP bit 12 value is {0:X}", new object[] { FLCOMP12 });
										return false;
									}
								}
								else
								{
									logger.LogAction("Check Softstraps (Check if Quad Output Read is enabled):");

									if (FLCOMP14 == 1)
									{
										logger.LogResult("Pass, Quad Output Read value is enabled. FLCOMP bit 14 value is {0:X}", new object[] { FLCOMP14 });
										returnValue = true;
									}
									else
									{
										logger.LogResult("Fail, Quad Output Read value is disabled. FLCOMP bit 14 value is {0:X}", new object[] { FLCOMP14 });
										return false;
									}
								}
							}
							else if (ConfigMeEntity.SystemBlock.PlatformData.Platform == PlatformVersion.ICL)
							{
								// Reached only when the platform is below SKL_Plus_Plus in enum
								// order and equals ICL. The question and its flow match the branch
								// above, but the properties checked are DualOutputRead and
								// QuadOutputRead, not FLCOMP12 and FLCOMP14.
								logger.LogAction("Check if the softstraps are enabled to support Dual or Quad Output Fast Read Function");

								answersFromUser = false;

								if (LoadAnswerSheetEnabled)
								{
									AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
									answersFromUser = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SoftstrapsSupportSingleInputDualQuadOutput)[0]));
								}
								else
								{
									answersFromUser = DisplayYesNoQuestion("Are the softstraps enabled to support Dual output fast read function?");
								}
								logger.LogResult((answersFromUser ? "Yes" : "No"));

								if (answersFromUser == true)
								{
									logger.LogAction("Check Softstraps (Check if Dual Output Read is enabled):");

									if (DualOutputRead == 1)
									{
										logger.LogResult("Pass, Dual Output Read value is {0:X}", new object[] { DualOutputRead });
										returnValue = true;
									}
									else
									{
										logger.LogResult("Fail, Dual Output Read value is {0:X}", new object[] { DualOutputRead });
										return false;
									}
								}
								else
								{
									logger.LogAction("Check Softstraps (Check if Quad Output Read is enabled):");

									if (QuadOutputRead == 1)
									{
										logger.LogResult("Pass, Quad Output Read value is {0:X}", new object[] { QuadOutputRead });
										returnValue = true;
									}
									else
									{
										logger.LogResult("Fail, Quad Output Read value is {0:X}", new object[] { QuadOutputRead });
										return false;
									}
								}

							}
							else
							{
								// Any other platform first gets the SFDP question. With Yes, the
								// softstrap question chooses between DualOutputRead and
								// QuadOutputRead. With No, FLCOMP30 must be 1 instead.
								logger.LogAction("Check if all flash parts in the system support 'Single Input, Dual or Quad Output Fast Read' (using SFDP - Serial Flash Discovery Parameters)?");

								answersFromUser = false;

								if (LoadAnswerSheetEnabled)
								{
									AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
									// This answer comes from a different sheet step,
									// FlashPartsSupportSingleInputDualQuadOutput, than the
									// softstrap question that follows it.
									answersFromUser = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.FlashPartsSupportSingleInputDualQuadOutput)[0]));
								}
								else
								{
									answersFromUser = DisplayYesNoQuestion("All flash parts in the system support 'Dual or Quad I/O Fast Read' (using SFDP - Serial Flash Discovery Parameters)?");
								}
								logger.LogResult((answersFromUser ? "Yes" : "No"));

								if (answersFromUser == true)
								{
									logger.LogAction("Check if the softstraps are enabled to support Dual or Quad Output Fast Read Function");

									answersFromUser = false;

									if (LoadAnswerSheetEnabled)
									{
										AnswerSheet answerSheet = new AnswerSheet(AnswerSheetPath);
										answersFromUser = Convert.ToBoolean(Convert.ToInt32(answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SoftstrapsSupportSingleInputDualQuadOutput)[0]));
									}
									else
									{
										answersFromUser = DisplayYesNoQuestion("Are the softstraps enabled to support Dual output fast read function?");
									}
									logger.LogResult((answersFromUser ? "Yes" : "No"));

									if (answersFromUser == true)
									{
										logger.LogAction("Check Softstraps:");

										if (DualOutputRead == 1)
										{
											logger.LogResult("Pass, Dual Output Read value is {0:X}", new object[] { DualOutputRead });
											returnValue = true;
										}
										else
										{
											logger.LogResult("Fail, Dual Output Read value is {0:X}", new object[] { DualOutputRead });
											return false;
										}
									}
									else
									{
										logger.LogAction("Check Softstraps:");

										if (QuadOutputRead == 1)
										{
											logger.LogResult("Pass, Quad Output Read value is {0:X}", new object[] { QuadOutputRead });
											returnValue = true;
										}
										else
										{
											logger.LogResult("Fail, Quad Output Read value is {0:X}", new object[] { QuadOutputRead });
											return false;
										}
									}

								}
								else
								{
									// Check FLCOMP bit 30, should be 1
									logger.LogAction("Check if FLCOMP bit 30 is set to 1");

									if (FLCOMP30 == 1)
									{
										logger.LogResult("Pass, FLCOMP bit 30 is {0:X}", new object[] { FLCOMP30 });
										returnValue = true;
									}
									else
									{
										logger.LogResult("Fail, FLCOMP bit 30 is {0:X}", new object[] { FLCOMP30 });
										return false;
									}
								}
							}
						}
						else
						{
							// The No path uses its own platform cut. ICL and every later version
							// require FLCOMP20 to be 0, and earlier platforms require FLCOMP30 to
							// be 0. SKL_Plus_Plus is not tested here.
							if (ConfigMeEntity.SystemBlock.PlatformData.Platform >= PlatformVersion.ICL)
							{
								// Check FLCOMP bit 20, should be 0
								logger.LogAction("Check if FLCOMP bit 20 is set to 0");

								if (FLCOMP20 == 0)
								{
									logger.LogResult("Pass, FLCOMP bit 20 is set to 0");
									returnValue = true;
								}
								else
								{
									logger.LogResult("Fail, FLCOMP bit 20 is set to " + FLCOMP20.ToString());
									return false;
								}
							}
							else
							{
								// Check FLCOMP bit 30, should be 0
								logger.LogAction("Check if FLCOMP bit 30 is set to 0");

								if (FLCOMP30 == 0)
								{
									logger.LogResult("Pass, FLCOMP bit 30 is set to 0");
									returnValue = true;
								}
								else
								{
									logger.LogResult("Fail, FLCOMP bit 30 is set to " + FLCOMP30.ToString());
									return false;
								}
							}
						}
						// Reached only after every check on the chosen path has passed, because
						// each failing check has already returned false.
						returnValue = true;
					}
					catch (Exception e)
					{
						// Braces in the exception text become parentheses because this logger also
						// takes {0}-style format strings; a literal brace in the text could
						// otherwise be read as a placeholder.
						string message = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));

						// When an action is already logged and still waiting for its result, the
						// error becomes that result; otherwise a new action and result pair is
						// written.
						if (logger.WaitingAction)
						{
							logger.LogResult(message);
						}
						else
						{
							logger.LogActionAndResult("Error has been found while running the Test Step", message);
						}

						returnValue = false;
					}
					return returnValue;

			}
		}

		/// <summary>
		/// Shows a modal Yes/No dialog through UserDialogManager.Me. Any response other than YES or
		/// NO, such as closing the dialog, throws instead of counting as No.
		/// </summary>
		private bool DisplayYesNoQuestion(string questionMsg)
        {
            UserDialogTypes dialog = UserDialogTypes.YES_NO_DIALOG;
            DialogResponse response = UserDialogManager.Me.NotifyOpenUserDialog(dialog, questionMsg, testBlockTitle);

            if (response != DialogResponse.YES && response != DialogResponse.NO)
            {
                throw new Exception("User did not produce input to the presented question");
            }

            return (response == DialogResponse.YES);
        }

		/// <summary>
		/// Whether the step counts as manual is decided entirely by
		/// ManualOrAutomatedTeststep.IsManualPSS.
		/// </summary>
		public bool IsManual => ManualOrAutomatedTeststep.IsManualPSS();
	}
}
