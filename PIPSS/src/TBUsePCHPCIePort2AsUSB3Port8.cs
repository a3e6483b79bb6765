/*
 * Runs a manual test step that asks whether the platform uses a PCH PCIe port as USB3 Port 8, and
 * checks the answer against the combo-port value in USB3PCIeComboPort1. Exec takes the answer from
 * an answer sheet file or from the Yes/No dialog in DisplayYesNoQuestion, and logs it. It then
 * expects the value to be 0 after a Yes and 1 after a No. Any exception, including an unanswered
 * dialog, is caught in Exec, logged, and reported as a false result.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIPSS
{
  [TestBlockAttribute(
    Name        = "UsePCHPCIePort2AsUSB3Port8",
    Description = "Check if current platform use PCH PCIe port 2 as USB3 Port 8. " +
                  "Check the (USB3 / PCIe Combo Port 1) configration on the platform.",
    Manual      = true)]
  internal class TBUsePCHPCIePort2AsUSB3Port8 : ITestBlock, IManualOrAutomatedTeststep
  {
    private string testBlockTitle = "Flash Descriptor Soft Strap Check";

    /// <summary>
    /// Value checked by Exec: 0 passes only after a Yes, 1 passes only after a No, and any other
    /// value, such as 2, fails in both cases.
    /// </summary>
    public uint   USB3PCIeComboPort1 { get; set; }
    public bool   UseAnswerSheet     { get; set; }
    public string AnswerSheetPath    { get; set; }
    /// <summary>
    /// Only the exact, case-sensitive value "Purley" changes the question to port 1. Null or any
    /// other value keeps the port 2 wording.
    /// </summary>
    public string LPH                { get; set; }

    private bool LoadAnswerSheetEnabled { get; set; }

    public bool Exec(ref IResultLogger logger)

    {
      bool testFlag = false;

      LoadAnswerSheetEnabled = UseAnswerSheet;

      try
      {
        string actionNameNYReqSc = "Does this platform use PCH PCIe port 2 as USB3 Port 8?";
        if (LPH == "Purley")
        {
          actionNameNYReqSc = "Does this platform use PCH PCIe port 1 as USB3 Port 8?";
        }

        logger.LogAction(actionNameNYReqSc);
        var userAnswrNYReqSc = false;

        if (LoadAnswerSheetEnabled)
        {
          var ans5NYSCFlag   = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.UsePCHPCIePort2AsUSB3Port8);
          // The first stored answer is read as an integer and negated. "0" gives true (Yes), while
          // "1" or "2" gives false (No). Text that is not an integer throws and ends in the catch
          // below.
          userAnswrNYReqSc = !Convert.ToBoolean(Convert.ToInt32(ans5NYSCFlag[0]));
        }
        else
        {
          userAnswrNYReqSc = DisplayYesNoQuestion(actionNameNYReqSc);
        }

        logger.LogResult(userAnswrNYReqSc ? "Yes" : "No");

        if (userAnswrNYReqSc)
        {
          logger.LogAction("Check if PCH PCIe Port 2 is configured as USB3");
          if (USB3PCIeComboPort1 == 0)
          {
            // In this branch the value is already 0, so the Pass text is the one logged.
            logger.LogResult(USB3PCIeComboPort1 == 0
                               ? "Pass, PCH PCIe Port 2 is configured as USB3"
                               : "Fail, PCH PCIe Port 2 isn't configured as USB3");
            testFlag = true;
          }
          else
          {
            logger.LogResult(USB3PCIeComboPort1 == 0
                               ? "Pass, PCH PCIe Port 2 is configured as USB3"
                               : "Fail, PCH PCIe Port 2 isn't configured as USB3");
            // Returns false at once, without reaching the final assignment or the catch.
            return false;
          }
        }
        else
        {
          logger.LogAction("Check if PCH PCIe Port 2 is configured as PCIe");
          if (USB3PCIeComboPort1 == 1)
          {
            logger.LogResult(USB3PCIeComboPort1 == 1
                               ? "Pass, PCH PCIe Port 2 is configured as PCIe"
                               : "Fail, PCH PCIe Port 2 isn't configured as PCIe");
            testFlag = true;
          }
          else
          {
            logger.LogResult(USB3PCIeComboPort1 == 1
                               ? "Pass, PCH PCIe Port 2 is configured as PCIe"
                               : "Fail, PCH PCIe Port 2 isn't configured as PCIe");
            return false;
          }
        }


        testFlag = true;
      }
      catch (Exception ex)
      {
        string errorText = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

        // If an action was logged and still waits for its result, the error becomes that result.
        // Otherwise a new action and result pair is written.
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
    
    private bool DisplayYesNoQuestion(string questionMsg)
    {
      var answer = UserDialogManager.Me.NotifyOpenUserDialog(
        UserDialogTypes.YesNo,
        questionMsg,
        testBlockTitle);

      // Any response other than Yes or No throws. Exec's catch then logs it and the step returns
      // false.
      if (answer != DialogResponse.Yes && answer != DialogResponse.No)
      {
        throw new Exception("User did not produce input to the presented question");
      }

      return answer == DialogResponse.Yes;
    }

    public bool IsManual => ManualOrAutomatedTeststep.IsManualPSS();
  }
}
