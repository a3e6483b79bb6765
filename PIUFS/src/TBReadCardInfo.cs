/*
 * Parses card info text into a list of LUN records with LUNUtil.GetLunsInfo and stores it in
 * LunsInfo. That list has the same List<LUN> shape that TBCheckLun and TBGetLunParamValue take as
 * input.
 */
using Intel.PeTS.TDK;
using System.Collections.Generic;
using System.Linq;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;

namespace PIUFS
{    
    /// <summary>
    /// Read Card Info Parameters
    /// </summary>
    [TestBlock(Name = "ReadCardInfo", Description = "Read Card Info and get list of LUNs info")]    
    public class TBReadCardInfo : ITestBlock
    {
        #region Properties

        /// <summary>
        /// Card Info retrieved by using HA controller
        /// </summary>
        public string CardInfo { get; set; }

        /// <summary>
        /// LunsInfo currently retrieved from Card Info
        /// </summary>
        [SerializedParameter]
        public List<LUN> LunsInfo { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Execution
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Read Card Info", "Start");
            if (string.IsNullOrEmpty(CardInfo))
            {
                logger.LogActionAndResult("Read CardInfo Fail", "CardInfo value is Empty");
                return false;
            }            
            // GetLunsInfo returns null only for empty text, which the check above rules out. It
            // returns an empty list when no '---- LUN 0 ----' header is found, and it throws on a
            // malformed parameter line, which is not caught here.
            LunsInfo = LUNUtil.GetLunsInfo(CardInfo);
            if (LunsInfo == null || LunsInfo.Count == 0)
            {
                // LunsInfo has already been overwritten at this point, so a failed run leaves it
                // null or empty instead of keeping an earlier list.
                logger.LogActionAndResult("Read Card Info fail", "Input card info does not contain info of LUNs {0}", CardInfo);
                return false;
            }
            logger.LogActionAndResult("Read Card Info completed", "Success");
            return true;            
        }
        #endregion
    }
}
