/*
 * Reads one field of one LUN from a List<LUN> and returns it as text in ParamValue. The LUN is
 * chosen by LUNId, and the field by ParamName through the LUN class's string indexer, which looks
 * up the property by reflection.
 */
using Intel.PeTS.TDK;
using System.Collections.Generic;
using System.Linq;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;

namespace PIUFS
{
    /// <summary>
    /// Get Lun Param Value
    /// </summary>
    [TestBlock(Name = "GetLunParamValue", Description = "Get LUN parameter value")]
    public class TBGetLunParamValue : ITestBlock
    {
        #region Properties

        /// <summary>
        /// Lun Card List
        /// </summary>
        [SerializedParameter]
        public List<LUN> LunsInfo { get; set; }

        /// <summary>
        /// Get LUN id 
        /// </summary>
        /// <value> START From 0 </value>
        public int LUNId { get; set; }
        
        /// <summary>
        /// Parameter name
        /// </summary>
        public string ParamName { get; set; }

        /// <summary>
        /// Parameter value
        /// </summary>
        public string ParamValue { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Get Lun parameter value", "Start");            
            if (string.IsNullOrEmpty(ParamName))
            {
                logger.LogActionAndResult("Get Lun Param value fail", "ParamName value is empty");
                return false;
            }
            // ParamName is checked before the list, so an empty name is reported even when the
            // list is also missing.
            if (LunsInfo == null || LunsInfo.Count == 0)
            {
                logger.LogActionAndResult("Get Lun Param value fail", "LunsInfo value is empty");
                return false;
            }
            // The first LUN with the id is used.
            var tempLun = LunsInfo.FirstOrDefault(x => x.LunId == LUNId);
            if (tempLun == null)
            {
                logger.LogActionAndResult("Get LUN param value fail", "Info of LUN {0} not exists in LunsInfo list {1}", LUNId, LunsInfo);
                return false;
            }
            // ParamName must be a LUN property name such as AllocUnits or LogicalBlockSize,
            // matched case-sensitively. An unknown name makes the indexer throw instead of this
            // block returning false.
            var paramValue = tempLun[ParamName];
            if (paramValue == null)
            {
                logger.LogActionAndResult("Get LUN param value fail", "Info of {0} under LUN {1} not exists", ParamName, LUNId);
                return false;
            }
            // Every LUN field is an int, so the text is decimal; e.g. 4096 becomes '4096', not a
            // hex form. ParamValue is only set on success.
            ParamValue = paramValue.ToString();
            logger.LogActionAndResult("Get Lun param value completed", "Success");
            return true;
        }
        #endregion
    }
}
