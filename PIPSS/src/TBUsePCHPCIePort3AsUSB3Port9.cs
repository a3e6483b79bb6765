/*
 * Runs a manual test step that asks whether the platform uses a PCH PCIe port as USB3 Port 9, and
 * verifies the answer against USB3PCIeComboPort2. Exec picks the answer source, either the answer
 * sheet or a Yes/No dialog, then logs the answer. It then checks that the value is 0 for a Yes or
 * 1 for a No. A mismatch returns false immediately. Thrown errors are turned into a logged failure
 * message and a false result.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIPSS
{
  [TestBlockAttribute(
    Name        = "UsePCHPCIePort3AsUSB3Port9",
    Description = "Check if current platform use PCH PCIe port 3 as USB3 Port 9. " +
                  "Check the (USB3 / PCIe Combo Port 2) configration on the platform.",
    Manual      = true)]
  internal class TBUsePCHPCIePort3AsUSB3Port9 : ITestBlock, IManualOrAutomatedTeststep
  {
    private string testBlockTitle = "Flash Descriptor Soft Strap Check";

    /// <summary>
    /// 0 passes the check after a Yes, and 1 passes it after a No. Values such as 2 fail both
    /// branches.
    /// </summary>
    public uint   USB3PCIeComboPort2 { get; set; }
    public bool   UseAnswerSheet     { get; set; }
    public string AnswerSheetPath    { get; set; }
    /// <summary>
    /// A case-sensitive match on "Purley" rewords the question to port 2. Any other value, null
    /// included, keeps the port 3 wording.
    /// </summary>
    public string LPH                { get; set; }

    private bool LoadAnswerSheetEnabled { get; set; }

    public bool Exec(ref IResultLogger logger)

    {
      bool testFlag = false;

      LoadAnswerSheetEnabled = UseAnswerSheet;

      try
      {
        string actionNameNYReqSc = "Does this platform use PCH PCIe port 3 as USB3 Port 9?";
        if (LPH == "Purley")
        {
          actionNameNYReqSc = "Does this platform use PCH PCIe port 2 as USB3 Port 9?";
        }

        logger.LogAction(actionNameNYReqSc);
        var userAnswrNYReqSc = false;

        if (LoadAnswerSheetEnabled)
        {
          var ans5NYSCFlag   = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.UsePCHPCIePort3AsUSB3Port9);
          // With the answer sheet, "0" maps to Yes and any other integer maps to No, because the
          // parsed value is negated. Non-integer text throws into the catch.
          userAnswrNYReqSc = !Convert.ToBoolean(Convert.ToInt32(ans5NYSCFlag[0]));
        }
        else
        {
          userAnswrNYReqSc = DisplayYesNoQuestion(actionNameNYReqSc);
        }

        logger.LogResult(userAnswrNYReqSc ? "Yes" : "No");

        if (userAnswrNYReqSc)
        {
          logger.LogAction("Check if PCH PCIe Port 3 is configured as USB3");
          if (USB3PCIeComboPort2 == 0)
          {
            // The branch condition already holds here, so the logged text is the Pass line.
            logger.LogResult(USB3PCIeComboPort2 == 0
                               ? "Pass, PCH PCIe Port 3 is configured as USB3"
                               : "Fail, PCH PCIe Port 3 isn't configured as USB3");
            testFlag = true;
          }
          else
          {
            logger.LogResult(USB3PCIeComboPort2 == 0
                               ? "Pass, PCH PCIe Port 3 is configured as USB3"
                               : "Fail, PCH PCIe Port 3 isn't configured as USB3");
            // Returns false straight away. The catch is not involved in a plain mismatch.
            return false;
          }
        }
        else
        {
          logger.LogAction("Check if PCH PCIe Port 3 is configured as PCIe");
          if (USB3PCIeComboPort2 == 1)
          {
            logger.LogResult(USB3PCIeComboPort2 == 1
                               ? "Pass, PCH PCIe Port 3 is configured as PCIe"
                               : "Fail, PCH PCIe Port 3 isn't configured as PCIe");
            testFlag = true;
          }
          else
          {
            logger.LogResult(USB3PCIeComboPort2 == 1
                               ? "Pass, PCH PCIe Port 3 is configured as PCIe"
                               : "Fail, PCH PCIe Port 3 isn't configured as PCIe");
            return false;
          }
        }


        testFlag = true;
      }
      catch (Exception ex)
      {
        string errorText = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

        // An error either becomes the result of the action still waiting, or is logged with its
        // own action line when none is pending.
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

      // Rejects every response except Yes and No by throwing. The caller turns this into a failed
      // step.
      if (answer != DialogResponse.Yes && answer != DialogResponse.No)
      {
        throw new Exception("User did not produce input to the presented question");
      }

      return answer == DialogResponse.Yes;
    }
    
    public bool IsManual => ManualOrAutomatedTeststep.IsManualPSS();
  }

}
