/*
 * Two test blocks set an ME power package by configuring and running the shared TBSetPowerPackage
 * block, then copying its OutputPowerPackage back. TBPP_ONinS0 requests S0_ME_ON. It can first
 * redirect the Default host address to the wireless one and check that provisioning is completed,
 * skipping the change if it is not. TBPP_ONinS0_MEWoLinS3S4S5 requests
 * S0_ME_ON_Stay_AwakeInS0_WOL_in_Sx_AC with no extra checks. Both report any exception to the
 * debug and result logs and return false.
 */
using System;

using Intel.PeTS.TDK;

using PetsPowerDataStructure;

using RemoteUtils;

using log4net;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Utils;
using Utils.ResultsLog;
using Utils.Exceptions;
using PIGeneral;

namespace PIPower
{
    [TestBlock(Name = "PP_ONinS0", Description = "Set Power Package 1 (Intel® ME on in S0)")]
    public class TBPP_ONinS0 : ITestBlock
    {
        private ConfigMe.DataStructure.Entiteis.MeEntity _ConfigMeEntity;
        #region Members
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }
        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { get => _ConfigMeEntity; set => _ConfigMeEntity = value; }
        #endregion
        #region Properties

        public PowerPackage OutputPowerPackage { get; set; }
        public bool UseWirelessAddress { get; set; }
        public bool CheckProvisioning { get; set; }
        public string OtherAddress { get; set; }

        #endregion

        #region Log4Net

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBPP_ONinS0));

        #endregion

        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                
                // The inner block is created before the checks below and disposed when the using
                // ends, including on the early return for an unprovisioned SUT.
                using ( TBSetPowerPackage _setPower = new TBSetPowerPackage()
                {
                    PowerPackage = PowerPackage.S0_ME_ON,
                    ConfigMeBlock = this.ConfigMeBlock,
                    UseWirelessAddress = this.UseWirelessAddress,
                    OtherAddress = this.OtherAddress
                } ) 
                {
                    // Overwrites Default.Address in place on the entity object, so anything
                    // reading this entity afterwards sees the wireless address; nothing changes
                    // when Default is null.
                    if (UseWirelessAddress && ConfigMeEntity.SystemBlock.OsData.HostNetworks.Default != null)
                    {
                        ConfigMeEntity.SystemBlock.OsData.HostNetworks.Default.Address = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                    }
                    if (this.CheckProvisioning)
                    {
                        logger.LogAction("Checking current Provisioning State");
                        // Called before ProvisioningState is read, so the check uses whatever this
                        // update stores on the entity.
                        RemoteSutInformation.UpdateMeInformation(_ConfigMeEntity);
                        string provState = ConfigMeEntity.MeBlock.MeInfo.ProvisioningState;

                        logger.LogResult("Current provisioning state is {0} state", provState);
                        // The state string is compared with the name of the Completed enum value;
                        // any other value, including null, skips the change.
                        if (provState != Utils.MeInfo.ProvisioningState.Completed.ToString())
                        {
                            logger.LogActionAndResult("Setting Power Package to MEisActiveOnlyInS0", "SUT is not in PostProvisioning state, Can't Set to Pp1");
                            // Returns true, so an unprovisioned SUT is logged as a skip rather
                            // than a failure, and OutputPowerPackage is left as it was.
                            return true;
                        }
                    }
                    bool result = _setPower.Exec(ref logger);
                    // Copied whether result is true or false, so callers always see what the inner
                    // block produced.
                    this.OutputPowerPackage = _setPower.OutputPowerPackage;

                    return result;
                }
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(_debugLog, logger, ex.Message);
                return false;
            }
        }
        #endregion
    }

    [TestBlock(Name = "PP_ONinS0_MEWoLinS3S4S5", Description = "Set Power Package 2 Intel® ME on in S0,wake in Sx/AC")]
    public class TBPP_ONinS0_MEWoLinS3S4S5 : ITestBlock
    {
        #region Properties

        public string OtherAddress { get; set; }

        #endregion

        #region Members



        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        public PowerPackage OutputPowerPackage { get; set; }
        #endregion

        #region Log4Net

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBPP_ONinS0_MEWoLinS3S4S5));

        #endregion

        #region ITestBlockMembers

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Unlike TBPP_ONinS0, no UseWirelessAddress is passed, and no provisioning check
                // or address redirect happens before the package is set.
                using (TBSetPowerPackage _setPower = new TBSetPowerPackage()
                {
                    PowerPackage = PowerPackage.S0_ME_ON_Stay_AwakeInS0_WOL_in_Sx_AC,
                    ConfigMeBlock = this.ConfigMeBlock,
                    OtherAddress = this.OtherAddress
                } )
                {
                    bool result = _setPower.Exec(ref logger);
                    this.OutputPowerPackage = _setPower.OutputPowerPackage;
                    return result;
                }
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(_debugLog, logger, ex.Message);
                return false;
            }
        }
        #endregion
    }
}
