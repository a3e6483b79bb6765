using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils;
using PowerDataStructure;
using System.ServiceProcess;
using Power;
using ConfigCore.DataStructure.Entiteis;
using APSCommon.General;

namespace PIPower
{
  /// <summary>
  /// This Test block check of the platform is in Mechanical Off state
  /// </summary>
  /// <description>
  /// Use PetsPowerProvider.GetPowerSource() for status check. 
  /// </description>
  [TDK.TestBlock(Name="CheckG3",
      Description = "Check if SUTs power source is G3 using PETS power provider")]
  public class TBCheckG3 : StoppableTB, ITestBlock
  {
    #region Public attribites
        /// <summary>
        /// Gets or Sets configuration of DeviceSystemEntity class.
        /// This is system device configuration element.
        /// </summary>
        [TDK.ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }
    #endregion

    #region Public Methods and Events
    /// <returns>True - if SUT is in Mechanical OFF mode, false if not.</returns>
    public bool Exec(ref IResultLogger logger)
    {
      // Passes only when the source reads G3 and the state reads G3. A G3 reading in any other
      // state is treated as a cabling fault.
      bool powerSourceIsOk = (PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.G3);
      bool wasOk = true;
      logger.LogAction("Check G3 Signal");

      if(powerSourceIsOk) 
      {
        if (PetsPowerProvider.CurrentProvider.GetSystemState() == SystemState.G3)
        {
          logger.LogResult("SUT is in G3 mode");
          wasOk = true;
        }
        else
        {
          logger.LogResult("Power cables are not connected properly");
          wasOk = false;
        }
      }
      else
      {
        logger.LogResult("SUT is not in G3 mode");
        wasOk = false;
      }

      // On failure, the firmware status is logged for diagnosis unless an abort is pending. This
      // does not change the result.
      if(wasOk == false)
      {
        // Check first
        if (!AbortPending)
        {
            FirmwareStatusLogger.LogFWSTS(logger, this.ConfigSystemEntity, false);
        }
      }

      return wasOk;
    }
    #endregion
  }
}
