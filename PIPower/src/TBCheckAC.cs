using Intel.PeTS.TDK;
using Power;
using TDK = Intel.PeTS.TDK;
using PowerDataStructure;
using Utils.ResultsLog;

namespace PIPower
{
  /// <summary>
  /// This Test block check of the platform is in AC
  /// </summary>
  /// <description>
  /// Use PetsPowerProvider.GetPowerSource() for status check. 
  /// </description>
  [TDK.TestBlock(Name="CheckAC",
      Description = "Check if SUTs power source is AC using PETS power provider")]
  public class TBCheckAC : ITestBlock
  {
    #region Public Methods and Events
    /// <returns>True - if SUT is in AC mode, false if not.</returns>
    public bool Exec(ref IResultLogger logger)
    {
      logger.LogAction("Check AC Signal");

      // Only an exact AC reading passes. Undefined or any other source fails.
      bool wasOk = (PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.AC);
      logger.LogResult(wasOk ? "System is in AC" : "SUT is not in AC");

      return wasOk;
    }
    #endregion
  }
}
