using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using PowerDataStructure;
using Utils.ResultsLog;
using Power;
using System.ServiceProcess;
using APSCommon.General;
using System;
using System.Threading;

namespace PIPower
{
  /// <summary>
  /// This Test block check of the platform is in DC
  /// </summary>
  /// <description>
  /// Use PetsPowerProvider.GetPowerSource() for status check. 
  /// </description>
  [TDK.TestBlock(Name="CheckDC",
      Description = "Check if SUTs power source is DC using PETS power provider")]
  public class TBCheckDC : ITestBlock
  {
    /// <summary>
    /// How long a platform woken by the press may take to leave G3 (as PowerCycle waits after its
    /// press), and how often it is read meanwhile (as the polling steps do), in milliseconds.
    /// </summary>
    private const int WAKE_TIMEOUT = 10000;
    private const int POLLING_INTERVAL = 250;

    #region Public Methods and Events
    /// <returns>True - if SUT is in DC mode, false if not.</returns>
    public bool Exec(ref IResultLogger logger)
    {
      // On DC, a platform without power (G3) gets a short power-button press. A platform still in G3
      // after the press is treated as a bad battery connection.
      bool powerSourceIsOk = (PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.DC);
      bool wasOk = true;
      logger.LogAction("Check DC Signal");

      if(powerSourceIsOk) 
      {
        if(PetsPowerProvider.CurrentProvider.GetSystemState() == SystemState.G3)
        {
          PetsPowerProvider.CurrentProvider.ShortPowerButton(); 
        }
        
        // The platform takes a moment to wake after the press, so the state is read again until it
        // leaves G3 or WAKE_TIMEOUT passes.
        DateTime start = DateTime.Now;
        SystemState state;
        while ((state = PetsPowerProvider.CurrentProvider.GetSystemState()) == SystemState.G3 && (DateTime.Now - start).TotalMilliseconds < WAKE_TIMEOUT)
        {
          Thread.Sleep(POLLING_INTERVAL);
        }

        if(state != SystemState.G3)
        {
          logger.LogResult("SUT is in DC mode");
          wasOk = true;
        }
        else
        {
          logger.LogResult("Battery cable is not connected properly");
          wasOk = false;
        }
      }
      else
      {
        logger.LogResult("SUT is not in DC mode");
        wasOk = false;
      }

      return wasOk;
    }
    #endregion
  }
}
