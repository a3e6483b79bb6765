using System;
using Amt;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using MePower.DataStructure;
using MePower.Engine;
using PetsPowerDataStructure;
using Utils.ResultsLog;

namespace PIPower
{
    #region TBCheckMeOnByNetwork

    /// <summary>
    /// This Test block check that the ME responds to a WS-MAN command by a network command
    /// </summary>
    /// <description>
    /// The test block attempts to connect to ME by network.
    /// </description>
    [TDK.TestBlock(Name = "CheckMeOnByNetwork",
        Description = "Check that ME responds to a WS-MAN command")]
    public class TBCheckMeOnByNetwork : ITestBlock
    {
        #region Private fields
        private PowerPackage _currentPowerPackage = PowerPackage.CURRENT_POWER_PACKAGE_DC_ON;
        private PowerPackage _inputPowerPackage = PowerPackage.CURRENT_POWER_PACKAGE_DC_ON;
        #endregion

        #region ITestBlock members
        /// <summary>
        /// Gets or Sets configuration of MeEntity class.
        /// </summary>
        /// <remarks>
        /// This is mandatory circle-configuration element and set by host.
        /// </remarks>
        [TDK.ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// Gets or Sets configuration of the system block.
        /// </summary>
        [TDK.ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// Current power package
        /// </summary>
        public PowerPackage CurrentPowerPackage
        {
            get => this._currentPowerPackage;
            set => this._currentPowerPackage = value;
        }

        /// <summary>
        /// Power package
        /// </summary>
        public PowerPackage InputPowerPackage
        {
            get => this._inputPowerPackage;
            set => this._inputPowerPackage = value;
        }

        /// <summary>
        /// Gets or sets whether the Test block should try connecting through different IPs
        /// according to the SUT state
        /// </summary>
        public string OtherAddress { get; set; }

        /// <summary>
        /// Gets or sets whether the address is Wifi/LAN
        /// </summary>
        public bool UseWirelessAddress { get; set; }

        /// <summary>
        /// This method execute all logic section of the test block.
        /// </summary>
        /// <param name="logger">Test Block logger.</param>
        /// <returns>Boolean value. True (Test Block step is Pass) if the ME responds or no ME check is required,
        /// False (Test Block step filed) if the ME does not respond</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // When the validator expects ME off for power-up under these packages, the block
            // passes without touching the network.
            if (MeStateValidatorWrapper.ExpectedMeState(new MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform),
                MePower.DataStructure.MeOperation.SYSTEM_STATE_CHANGE, ConfigMeEntity, InputPowerPackage, CurrentPowerPackage).Item2 == MeConnectivity.OFF)
            {
                logger.LogActionAndResult("ME is not supposed to be on with current configuration", "Pass - No ME check required");
                return true;
            }

            string meAddress;

            // Helps when a WiFi adapter is turned off or disconnected from the AP
            if (UseWirelessAddress)
            {
                var networkByType = ConfigMeEntity.MeBlock.Networks.Wireless;

                if (networkByType == null || string.IsNullOrEmpty(networkByType.Address))
                {
                    logger.LogActionAndResult("Using wireless address", "Wireless address is empty");
                    return false;
                }

                logger.LogAction("Using Wireless Address {0}", networkByType.Address);
                logger.LogResult("");

                meAddress = networkByType.Address;
            }

            // Helps when receiving a different IP than what's configured in ME.xml
            else if (!string.IsNullOrEmpty(OtherAddress))
            {
                logger.LogAction("Using Other Address for SUT {0}", OtherAddress);
                logger.LogResult("");

                meAddress = OtherAddress.Trim();
            }
            else
            {
                // Use the default address
                meAddress = ConfigMeEntity.MeBlock.Networks.Default?.Address;
            }

            logger.LogAction("Send ME a WS-MAN command and wait for a response");
            IWsmanConnection wsmanConnection = null;
            try
            {
                wsmanConnection = ConfigMeEntity.MeBlock.GetWsmanConnection(meAddress, this.UseWirelessAddress);
                // Any successful WS-MAN read proves that ME responds. Every exception, including
                // connection setup, counts as no response.
                wsmanConnection.NewReference(CimClassesUtils.GetQueryString(CimClassesUtils.CIM_SOFTWARE_IDENTITY_NAME, CimClassesUtils.CIM_SOFTWARE_IDENTITY_CORE_VERSION_KEY)).Get();
                logger.LogResult("Success! ME is alive and responding, closing connection now.");
                wsmanConnection.Close();
                logger.LogActionAndResult("Connection closed", "Success");
                return true;
            }
            catch (Exception)
            {
                logger.LogResult("Failure. ME does not respond to WS-MAN.");
                return false;
            }
            finally
            {
                // Close may run twice on success, once in the try and once here.
                wsmanConnection?.Close();
            }
        } 
        #endregion
    }
    #endregion
}
