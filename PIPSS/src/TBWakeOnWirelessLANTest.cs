/*
 * Checks whether Wake on Wireless LAN is required and whether the SLP_WLAN#/GPD9 setting in
 * SLPWLANGPD9 agrees with that need. Exec first reads the answer source from the automation
 * parameters. For image values it hands the whole step to TestFlow. Otherwise it asks the
 * question, either through the answer sheet or a Yes/No dialog, logs the answer, and requires
 * SLPWLANGPD9 to be 0 when WoWLAN is required or 1 when it is not. Any exception in that path is
 * logged and makes the step return false.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.FIT;
using Utils.ResultsLog;

namespace PIPSS
{
  [TestBlockAttribute(
    Name        = "WakeOnWirelessLANTest",
    Description = "Check if Wake On Wireless LAN (WoWLAN) required. " +
                  "Verify correct configuration of the SLP_WLAN# SoftStrap setting.",
    Manual      = true)]
  internal class TBWakeOnWirelessLANTest : ITestBlock, IManualOrAutomatedTeststep
  {
    private string testBlockTitle = "Flash Descriptor Soft Strap Check";

    /// <summary>
    /// As the log messages show, 0 means SLP_WLAN# is selected and 1 means GPD9. Any other value
    /// fails both branches.
    /// </summary>
    public uint   SLPWLANGPD9     { get; set; }
    public bool   UseAnswerSheet  { get; set; }
    public string AnswerSheetPath { get; set; }

    private TestAnswersSource TestAnswerSource { get; set; }
    public  string            TestFlowSheetPath { get; set; }
    public  string            ImagePath { get; set; }

    private bool LoadAnswerSheetEnabled { get; set; }
    
    public bool Exec(ref IResultLogger logger)
    {
      try
      {
        // Reads the "AnswerSource" entry of the "SPI/PSS Automation" section and parses it into
        // the enum. If parsing fails, the error is only logged and TestAnswerSource keeps the
        // value it held before.
        TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
      }
      catch
      {
        logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
      }
      
      switch (TestAnswerSource)
      {
        case TestAnswersSource.ImageValues:
          // Image values skip the question entirely: TestFlow runs Step2 against the image and
          // flow sheet, and its result is returned unchanged.
          return new TestFlow(TestFlowSheetPath, FitStepsName.StepsName.Step2, ImagePath, this).Exec(ref logger);

        // Every answer source other than ImageValues uses the answer sheet or dialog flow below.
        default:
          bool testFlag = false;

          LoadAnswerSheetEnabled = UseAnswerSheet;

          try
          {
            logger.LogAction("Is Wake on Wireless LAN (WoWLAN) required?");

            var userAnswrNYReqSc = false;

            if (LoadAnswerSheetEnabled)
            {
              var ans5NYSCFlag   = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.WakeOnWirelessLAN);
              // The first stored answer is negated after integer parsing. "0" means WoWLAN is
              // required and any other integer means it is not. A non-integer throws into the
              // catch.
              userAnswrNYReqSc = !Convert.ToBoolean(Convert.ToInt32(ans5NYSCFlag[0]));
            }
            else
            {
              userAnswrNYReqSc = DisplayYesNoQuestion("Is Wake on Wireless LAN (WoWLAN) required?");
            }

            logger.LogResult(userAnswrNYReqSc ? "Yes" : "No");

            if (userAnswrNYReqSc)
            {
              logger.LogAction("Check if SLP_WLAN# Configuration is Enabled?");
              // When WoWLAN is required, only 0 passes, which is the SLP_WLAN# selection.
              if (SLPWLANGPD9 == 0)
              {
                logger.LogResult(SLPWLANGPD9 == 0 ? "Yes, SLP_WLAN# Signal Configuration is Enabled" : "No");
                testFlag = true;
              }
              else
              {
                logger.LogResult(SLPWLANGPD9 == 0 ? "Yes" : "No, GPD9 Signal Configuration is Enabled");
                // A mismatch logs which signal is actually enabled and returns false without
                // reaching the catch.
                return false;
              }
            }
            else
            {
              logger.LogAction("Check if GPD9 Signal Configuration is Enabled?");
              // When WoWLAN is not required, only 1 passes, which is the GPD9 selection.
              if (SLPWLANGPD9 == 1)
              {
                logger.LogResult(SLPWLANGPD9 == 1 ? "Yes, GPD9 Signal Configuration is Enabled" : "No");
                testFlag = true;
              }
              else
              {
                logger.LogResult(SLPWLANGPD9 == 1 ? "Yes" : "No, SLP_WLAN# Signal Configuration is Enabled");
                return false;
              }
            }

            testFlag = true;
          }
          catch (Exception ex)
          {
            string errorText = string.Format("Test Step Failed [{0}]",
                                             ex.Message.Replace('{', '(').Replace('}', ')'));

            // The error completes a pending action if one is waiting. Otherwise it is written as a
            // separate action and result.
            if (logger.WaitingAction)
            {
              logger.LogResult(errorText);
            }
            else
            {
              logger.LogActionAndResult("Error has been found while running the Test Step", errorText);
            }

            testFlag = false;
          }

          return testFlag;
      }
    }
    
    private bool DisplayYesNoQuestion(string questionMsg)
    {
      var answer = UserDialogManager.Me.NotifyOpenUserDialog(
        UserDialogTypes.YesNo,
        questionMsg,
        testBlockTitle);

      // A dialog closed without Yes or No throws. Exec's catch logs it and the step returns false.
      if (answer != DialogResponse.Yes && answer != DialogResponse.No)
      {
        throw new Exception("User did not produce input to the presented question");
      }

      return answer == DialogResponse.Yes;
    }
    /// <summary>
    /// Reports whether the step runs as manual, as decided by
    /// ManualOrAutomatedTeststep.IsManualPSS.
    /// </summary>
    public bool IsManual => ManualOrAutomatedTeststep.IsManualPSS();
  }
}
