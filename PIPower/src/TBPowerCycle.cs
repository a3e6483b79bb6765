/*
 * Power-cycles the SUT after refreshing ME information, taking a different route by ME platform
 * size. On client platforms it shuts down through the OS, polls for S5 with S0ToS5Delay as the
 * timeout, switches the provider to AC and presses the power button. It then waits ApsDelay and
 * returns the S0 check result. On other platforms it runs the RCO power-cycle block, waits 10000
 * and returns that block's result.
 */
using Intel.PeTS.TDK;

using PetsPowerDataStructure;


using PowerDataStructure;

using RemoteUtils;


using Utils;
using System.Threading;
using Utils.ResultsLog;
using Power;
using ConfigCore.DataStructure.Blocks;
using Utils.Exceptions;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;

namespace PIPower
{
    [TestBlock(Name = "PowerCycle", Description = "Perform Power Cycle on SUT")]
    internal class TBPowerCycle : StoppableTB, ITestBlock
    {
        private MeEntity _ConfigMeEntity;
        private const double DEFAULT_APS_DELAY = 10000; // millisec
                                                       
        #region Members
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        [ConfigMember]
        public DeviceBlock ConfigDeviceBlock { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get => _ConfigMeEntity; set => _ConfigMeEntity = value; }
        #endregion
        #region Properties
        public double ApsDelay { get; set; }

        /// <summary>
        /// sx to s5 thld
        /// </summary>
        public double S0ToS5Delay { get; set; }

        public double S5ToS0Delay { get; set; }
        public double PreS0TransitionDelay { get; set; }

        #endregion

        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            RemotePowerManagment rpm = new RemotePowerManagment(ConfigMeEntity);
            // An ApsDelay whose string form is "0" is replaced by DEFAULT_APS_DELAY, so 0 gives a
            // 10000 wait after the power button.
            ApsDelay = ApsDelay.ToString() == 0.ToString() ? DEFAULT_APS_DELAY : ApsDelay;
            // Called before MEPlatformSize is read, so the branch below sees whatever this update
            // stores on the entity.
            RemoteSutInformation.UpdateMeInformation(_ConfigMeEntity);
            if (_ConfigMeEntity.MeBlock.MEPlatformSize == PlatformSize.Client)
            {
                // The results of the shutdown block and of the S5 polling below are not checked,
                // so the client outcome rests only on the final S0 check.
                new TBShutdown() { ConfigSystemEntity = this.ConfigSystemEntity }.Exec(ref logger);
                using (PollingS5 pollingActhion = new PollingS5()
                {
                    ConfigDeviceBlock = this.ConfigDeviceBlock,
                    ConfigSystemBlock = this.ConfigSystemEntity.SystemBlock,
                    Timeout = S0ToS5Delay
                })
                {
                    pollingActhion.Exec(ref logger);

                    logger.LogAction("Performing ACDC (PETS power provider)");
                    PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.AC);
                    logger.LogResult("Success");

                    logger.LogAction("Performing Power Button (PETS power provider)");
                    PetsPowerProvider.CurrentProvider.ShortPowerButton();
                    logger.LogResult("Success");

                    Wait((int)ApsDelay);
                    return new TBCheckS0().Exec(ref logger);    
                }


            }
            else
            {
                // Dispose is called only after Exec returns normally; if Exec throws, the
                // exception propagates and Dispose is skipped.
                RCOPowerCycle RCO = new RCOPowerCycle() { ConfigMeBlock = this.ConfigMeEntity.MeBlock };
                bool result = RCO.Exec(ref logger);
                RCO.Dispose();
                Wait(10000);
                return result;
            }

        }
        #endregion
    }
}
