/*
 * Compares one LUN's values read from the card with the same LUN's values from the config file. It
 * takes two List<LUN> inputs, finds the entry with LunId in each, and compares only the fields
 * whose Check flags are set. Fields are compared as integers, so when both sides were parsed by
 * LUNUtil.GetInt, hex versus decimal spelling or true versus 1 makes no difference.
 */
using Intel.PeTS.TDK;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;

namespace PIUFS
{
    /// <summary>
    /// Check Lun parameters
    /// </summary>
    [TestBlock(Name = "CheckLun", Description = "Compare LUN card info with LUN config file")]
    public class TBCheckLun : ITestBlock
    {
        /// <summary>
        /// Get Lun Cards Info
        /// </summary>
        [SerializedParameter]
        public List<LUN> LunsCardInfo { get; set; }

        /// <summary>
        /// Get Config Luns Information
        /// </summary>
        [SerializedParameter]
        public List<LUN> LunsConfig { get; set; }

        #region Properties

        /// <summary>
        /// Gets the lun set to be checked 
        /// </summary>
        public int LunId { get; set; }

        /// <summary>
        /// Check Enable
        /// </summary>
        public bool CheckEnable { get; set; }

        /// <summary>
        /// Check Boot LunId
        /// </summary>
        public bool CheckBootLunId { get; set; }

        /// <summary>
        /// Check Alloc Units
        /// </summary>
        public bool CheckAllocUnits { get; set; }

        /// <summary>
        /// Check Logical Block Size
        /// </summary>
        public bool CheckLogicalBlockSize { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            #region Input checking
            // Both lists must be non-empty and at least one Check flag must be set; otherwise the
            // block fails before looking up any LUN.
            if (LunsCardInfo == null || LunsCardInfo.Count == 0)
            {
                logger.LogActionAndResult("Check Lun info fail", "LunsCardInfo value is empty");
                return false;
            }
            if (LunsConfig == null || LunsConfig.Count == 0)
            {
                logger.LogActionAndResult("Check Lun info fail", "LunsConfig value is empty");
                return false;
            }
            if (!(CheckEnable || CheckBootLunId || CheckAllocUnits || CheckLogicalBlockSize))
            {
                logger.LogActionAndResult("Check Lun info fail", "No parameter set to check");
                return false;
            }
            #endregion
            // The first entry with a matching LunId is used, and later duplicates are ignored.
            var lunCard = LunsCardInfo.FirstOrDefault(x => x.LunId == LunId);
            if (lunCard == null)
            {
                logger.LogActionAndResult("Check Lun info fail", "Could not find LUN {0} in LunsCardInfo {1}", LunId, LunsCardInfo);
                return false;
            }
            // A LUN missing from the config is not an error: it is compared against an all-zero
            // LUN. For example, a card LUN whose checked fields are all 0 passes.
            var lunConfig = LunsConfig.FirstOrDefault(x => x.LunId == LunId);
            if (lunConfig == null)
            {
                logger.LogActionAndResult("Get Lun config", "Could not find LUN {0} in LunsConfig {1}", LunId, LunsCardInfo);
                lunConfig = new LUN();
                lunConfig.LunId = LunId;
                lunConfig.Enable = 0;
                lunConfig.AllocUnits = 0;
                lunConfig.BootLunId = 0;
                lunConfig.LogicalBlockSize = 0;
                logger.LogActionAndResult("Set Lun default config", "Lun Config {0}", lunConfig);
            }
            // A field whose Check flag is off counts as matched, so it can never cause a failure.
            bool isEnableParamMatched = CheckEnable ? lunConfig.Enable.Equals(lunCard.Enable) : true;
            bool isBootIdParamMatched = CheckBootLunId ? lunConfig.BootLunId.Equals(lunCard.BootLunId) : true;
            bool isAllocUnitsParamMatched = CheckAllocUnits ? lunConfig.AllocUnits.Equals(lunCard.AllocUnits) : true;
            bool isBlockSizeParamMatched = CheckLogicalBlockSize ? lunConfig.LogicalBlockSize.Equals(lunCard.LogicalBlockSize) : true;

            // Mismatches are tested in a fixed order: Enable, BootLunId, AllocUnits,
            // LogicalBlockSize. Only the first one found is logged before returning false.
            if (!isEnableParamMatched)
            {
                logger.LogActionAndResult("Check Lun info fail", "Enable value for LUN {0} in CardInfo {1} does not match value in Config file {2}", LunId, lunCard.Enable, lunConfig.Enable);
                return false;
            }
            if (!isBootIdParamMatched)
            {
                logger.LogActionAndResult("Check Lun info fail", "BootLunId value for LUN {0} in CardInfo {1} does not match value in Config file {2}", LunId, lunCard.BootLunId, lunConfig.BootLunId);
                return false;
            }
            if (!isAllocUnitsParamMatched)
            {
                logger.LogActionAndResult("Check Lun info fail", "AllocUnits value for LUN {0} in CardInfo {1} does not match value in Config file {2}", LunId, lunCard.AllocUnits, lunConfig.AllocUnits);
                return false;
            }
            if (!isBlockSizeParamMatched)
            {
                logger.LogActionAndResult("Check Lun info fail", "LogicalBlockSize value for LUN {0} in CardInfo {1} does not match value in Config file {2}", LunId, lunCard.LogicalBlockSize, lunConfig.LogicalBlockSize);
                return false;
            }
            logger.LogActionAndResult("Check Lun {0} info complete", "Success", LunId);
            return true;
        }
        #endregion
    }
}
