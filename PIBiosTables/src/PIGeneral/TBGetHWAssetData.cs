/*
 * Test block that connects to the ME using the connection settings in ConfigMeBlock. It captures
 * the ME's hardware asset tables into a HardwareAssetInfo kept in a static field, then reports
 * success or failure to the results logger.
 */
using System;
using ConfigCore.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using PIBiosTables;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIGeneral
{
    [TestBlock(Name = "GetHWAssetData", Description = "Getting HWAsset Data from ME")]
    internal class TBGetHWAssetData : ITestBlock
    {
        private static HardwareAssetInfo _amtOriginatedHAInfo;

        #region Configuration Block Members
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        #endregion Configuration Block Members
        

        public bool Exec(ref IResultLogger logger)
        {
            bool retValue = false;

            try
            {
                retValue = _getHwAsset(ref logger);
            }
            catch (Exception ex)
            {
                // This handler is reached mainly when creating the AMT instance fails, because
                // _getHwAsset catches its own errors after that point. retValue stays false.
                logger.LogActionAndResult("Get HW Asset Data from ME", "Failure" + ex.Message);
            }

            return retValue;
        }

        private bool _getHwAsset(ref IResultLogger logger)
        {
            IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx());
            logger.LogAction("Getting HWAsset Data from ME");
            try
            {
                _amtOriginatedHAInfo = new HardwareAssetInfo(amt);
                logger.LogResult("SUCCESS");
                return true;
            }
            catch (Exception ex)
            {
                logger.LogResult("Failed to Get HWAssetData From ME:" + ex.ToString());
                return false;
            }
            finally
            {
                // Disposing in finally releases the AMT instance whether building the
                // HardwareAssetInfo succeeded or threw.
                amt.Dispose();
            }
        }
    }
}
