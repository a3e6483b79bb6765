/*
 * Logs the AMT firmware core version of the system under test, after first checking whether the
 * engine is expected to be reachable at all. Exec asks MeStateValidatorWrapper for the expected
 * state given the input and current power packages. If connectivity is expected to be OFF, the
 * step passes without contacting the engine. Otherwise it can reroute the connection through TLS
 * by changing the shared MeBlock, then opens an AMT instance and reads the version. Any exception
 * is logged and returns false.
 */
using System;
using Amt;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.PeTS.TDK;
using MePower.DataStructure;
using MePower.Engine;
using PetsPowerDataStructure;
using Utils.ResultsLog;

namespace PIGeneralInfo
{
    [TestBlock(Name = "GetCoreVersion",
               Description = "Get Core Version From Intel(R) ME")]
    public class TBGetCoreVersion : ITestBlock
    {
        #region Fields
        private bool _isTls;
        /// <summary>
        /// Both power packages default to PowerPackage1 and are used only by the expected-state
        /// check.
        /// </summary>
        private PowerPackage _currentPowerPackage = PowerPackage.PowerPackage1;
        private PowerPackage _inputPowerPackage = PowerPackage.PowerPackage1;
        #endregion

        #region Config Members
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }
        #endregion

        #region Properties
        public PowerPackage CurrentPowerPackage
        {
            get { return _currentPowerPackage; }
            set { _currentPowerPackage = value; }
        }

        public bool IsTLS
        {
            get { return _isTls; }
            set { _isTls = value; }
        }

        /// <summary>
        /// Certificate name that replaces the default host address when IsTLS is set.
        /// </summary>
        public string TLS_CN { get; set; }

        public PowerPackage InputPowerPackage
        {
            get { return _inputPowerPackage; }
            set { _inputPowerPackage = value; }
        }

        public string CoreVersion { get; set; }
        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                MeStateValidator validator = new MeStateValidator(ConfigMeEntity.SystemBlock.PlatformData.Platform);
                if (MeStateValidatorWrapper.ExpectedMeState(validator, MeOperation.NONE, ConfigMeEntity, InputPowerPackage, CurrentPowerPackage).Item2 == MeConnectivity.OFF)
                {
                    logger.LogActionAndResult("ME is not supposed to be on with current configuration", "Pass - No ME check required");
                    return true;
                }

                // Read before ConfigureTLSConnection replaces the default address with TLS_CN, so
                // the hosts entry can map the certificate name to the original IP.
                string sutIP = ConfigMeEntity.MeBlock.Networks.Default?.Address;
                string hostLine = "";
                if (IsTLS)
                {
                    ConfigureTLSConnection(ref logger, ref sutIP, ref hostLine);
                }

                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Trying to get AMT Core version", "Version: {0}", amt.GeneralInfo.GetFWVersion().ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Changes ConfigMeEntity.MeBlock in place rather than a copy, so TLS use and the TLS_CN
        /// address stay in effect for later connections made from the same configuration. The
        /// default network address is changed only when one exists.
        /// </summary>
        private void ConfigureTLSConnection(ref IResultLogger logger, ref string sutIP, ref string hostLine)
        {
            logger.LogAction("Configure Request to pass through TLS connection");
            ConfigMeEntity.MeBlock.TlsUSe = true;
            NetworkDetails defaultNetwork = ConfigMeEntity.MeBlock.Networks.Default;
            if (defaultNetwork != null)
            {
                defaultNetwork.Address = TLS_CN;
            }
            logger.LogResult("Done");

            logger.LogAction("Add Certificate Name to hosts file");
            // Maps TLS_CN to the original address so that the name now used as the connection
            // address resolves to the system under test.
            TLSEnablement.AddToHostsFile(TLS_CN, sutIP);
            logger.LogResult("Done");
        }

        #endregion
    }
}
