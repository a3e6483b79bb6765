/*
 * Compares the DeepSx (low-power) settings configured in PETS with those the SUT's BIOS reports,
 * and returns true on a match. The PETS policy, source and enabled mode come from the platform's
 * LowPower data. The BIOS policy and source come from RemoteSutInformation.GetPowerSettings. Both
 * sides are logged before the comparison. There are three ways to match. The first is BIOS
 * Disabled while PETS is not ACDCSupported. The second is both policies Disabled. The third is
 * equal sources and equal policies while PETS is not ACOnly.
 */
using PetsPowerDataStructure;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils;
using Utils.ResultsLog;
using System;

namespace PIPower
{
    [TestBlock(Name = "CompareDeepSxConfiguration", Description = "Compare DeepSx settings in PETS and what is configured in bios")]
    public class TBCompareDeepSxConfiguration : ITestBlock
    {
        [ConfigMember]
        public SystemEntity ConfigEntity { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            #region Local Variables
            PetsPowerDataStructure.LowPowerPolicy biosLowPowerPolicy;
            PowerDataStructure.PowerSource biosPowerSource;            
            PowerDataStructure.PowerSource lowPowerSource = ConfigEntity.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy;
            PetsPowerDataStructure.LowPowerPolicy lowPowerPolicy = ConfigEntity.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios;
            PetsPowerDataStructure.LowPowerConfiguration lowPowerConfiguration = ConfigEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled;
            
            #endregion
            logger.LogAction("DeepSx is configured in PETS:");
            // PETS is shown as Disabled unless the policy is neither Disabled nor NA and the mode
            // is ACDCSupported; the source is shown only in that fully enabled case.
            if ((lowPowerPolicy == PetsPowerDataStructure.LowPowerPolicy.Disabled) || (lowPowerPolicy == PetsPowerDataStructure.LowPowerPolicy.NA) || lowPowerConfiguration != PetsPowerDataStructure.LowPowerConfiguration.ACDCSupported)
            {
                logger.LogResult(PetsPowerDataStructure.LowPowerPolicy.Disabled.ToString());
            }
            else
            {
                logger.LogResult($"{lowPowerPolicy} {lowPowerSource}");
            }
            // The BIOS policy is the return value, and the BIOS power source comes back through
            // the out parameter.
            biosLowPowerPolicy = RemoteSutInformation.GetPowerSettings(ConfigEntity, out biosPowerSource, ConfigEntity.SystemBlock.PlatformData.PlatformID, ConfigEntity.SystemBlock.PlatformData.PlatformType);
            logger.LogAction("DeepSx is configured in Bios:");
            // The BIOS side is logged under its own value, so NA shows as NA here, whereas on the
            // PETS side it is shown as Disabled.
            if (biosLowPowerPolicy == PetsPowerDataStructure.LowPowerPolicy.Disabled || biosLowPowerPolicy == PetsPowerDataStructure.LowPowerPolicy.NA)
            {
                logger.LogResult(biosLowPowerPolicy.ToString());
            }
            else
            {
                logger.LogResult($"{biosLowPowerPolicy} {biosPowerSource}");
            }
            logger.LogAction("Compare DeepSx Configuration in PETS with BIOS");
            // Example: BIOS reports Disabled and PETS is set to ACOnly, so this is a match
            // whatever the PETS policy says.
            if ((biosLowPowerPolicy == PetsPowerDataStructure.LowPowerPolicy.Disabled) && (lowPowerConfiguration !=PetsPowerDataStructure.LowPowerConfiguration.ACDCSupported))
            {
                logger.LogResult("Match");
                return true;
            }
            else
            {
                // The first clause covers both sides Disabled while PETS is ACDCSupported, the
                // case the check above lets through. The second clause requires equal policy and
                // source; example: equal policy and source with PETS ACDCSupported matches, but
                // the same values with PETS ACOnly do not.
                if ( ((lowPowerPolicy == biosLowPowerPolicy) && (lowPowerPolicy == PetsPowerDataStructure.LowPowerPolicy.Disabled))
                   || ((lowPowerSource == biosPowerSource) && (lowPowerPolicy == biosLowPowerPolicy) && (lowPowerConfiguration != PetsPowerDataStructure.LowPowerConfiguration.ACOnly)))
                {
                    logger.LogResult("Match");
                    return true;
                }
                else
                {                   
                    logger.LogResult("Does not match");
                    return false;
                }
            }
        }
    }
}
