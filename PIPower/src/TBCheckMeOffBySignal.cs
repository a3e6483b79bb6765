using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using PowerDataStructure;
using Utils.ResultsLog;
using System.ServiceProcess;
using Power;
using APSCommon.General;

namespace PIPower
{
  /// <summary>
  /// This Test block check that ME signal according state using PETS power provider  command
  /// </summary>
  /// <description>
  /// Use PetsPowerProvider.GetMeState() for status check. 
  /// </description>
  [TDK.TestBlock(Name = "CheckMeOffBySignal",
      Description = "Check that ME signal is OFF using PETS power provider")]
  public class TBCheckMeOffBySignal : ITestBlock
  {
    #region Public Properties
    /// <summary>
    /// Gets or Sets expected ME state.
    /// </summary>
    public string MState
    {
      get;
      set;
    }
    #endregion

    #region Public Methods and Events
    /// <returns>True - if Test Block was success and ME signal equals to required state, false if not</returns>
    public bool Exec(ref IResultLogger logger)
    {
      logger.LogAction("Get ME Signal (PETS power provider)");

      bool wasOk = false;

      // Only INACTIVE passes. MState is set to "Moff" on a pass and "failed" otherwise, for later
      // blocks to read.
      if(PetsPowerProvider.CurrentProvider.GetMeState() == MeState.OFF)
      {
        logger.LogResult("ME = Inactive");
        MState = "Moff";
        wasOk = true;
      } 
      else 
      {
        logger.LogResult("ME = Active");
        MState = "failed";
        wasOk = false;
      }

      return wasOk;
    }
    #endregion
  }
}
