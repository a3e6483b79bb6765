/*
 * Reads the current power package from Intel ME over an AMT connection and exposes it as
 * OutputPowerPackage. Exec opens an instance from ConfigMeBlock's connection, fetches the legacy
 * package details, maps them through GetPowerPolicy, logs the raw and mapped values, and disposes
 * the instance when the using block ends.
 */
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.PowerPackages;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Utils.ResultsLog;
using Utils;
using ConfigMe.DataStructure.Entiteis;
using Amt;

namespace PIPower
{
    [TestBlock(Name = "GetPowerPackage", Description = "Get Power Package From Intel(R) ME")]
    public class GetPowerPackage : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public MeEntity MEEntity { get; set; }

        public PowerPackage OutputPowerPackage { get; set; }

        /// <summary>
        /// Returns true whenever it completes; failures in connecting or reading come out as
        /// exceptions rather than as false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Get currect Power Package");

            using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                LegacyPowerPackageDetails packageDetails = instance.PowerPackages.GetPowerPackage();               
                PowerPackage supportedGetPowerPackage = GetPowerPolicy(packageDetails.PowerPackage);

                logger.LogResult("Current Power Package: {0} - {1}", packageDetails.PowerPackage.ToString(), supportedGetPowerPackage.ToString());
                OutputPowerPackage = supportedGetPowerPackage;
            }
            return true;
        }     

        /// <summary>
        /// Only AC maps to AC; every other value falls through to DC.
        /// </summary>
        private PowerPackage GetPowerPolicy(SupportedGetPowerPackages supportedGetPowerPackages)
        {
            if (supportedGetPowerPackages == SupportedGetPowerPackages.AC)
            {
                return PowerPackage.AC;
            }
            return PowerPackage.DC;
        }
    }
}
