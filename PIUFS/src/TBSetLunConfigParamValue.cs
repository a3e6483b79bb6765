/*
 * Writes one value into a lun element of an XML config file through
 * LUNUtil.SetLunConfigParamValue, which rewrites the file in place. The file path is
 * ConfigFilePath combined with ConfigFile.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;

namespace PIUFS
{
    /// <summary>
    /// Set Lun Config Param Value
    /// </summary>
    [TestBlock(Name = "SetLunConfigParamValue", Description = "Set Lun Config Param Value")]
    public class TBSetLunConfigParamValue : ITestBlock
    {
        #region Properties

        /// <summary>
        /// Config File Name
        /// </summary>
        public string ConfigFile { get; set; }

        /// <summary>
        /// Config File Path
        /// </summary>
        public string ConfigFilePath { get; set; }

        /// <summary>
        /// LUN Id
        /// </summary>
        public int LunId { get; set; }

        /// <summary>
        /// Parameter name
        /// </summary>
        public string ParamName { get; set; }        
       
        /// <summary>
        /// Parameter value to be changed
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
            logger.LogActionAndResult("Set Lun Config Param Value", "Start");
            // ParamName is the child element name in the XML, such as alloc-units or
            // logical-block-size, not the LUN property name that TBGetLunParamValue uses.
            if (string.IsNullOrEmpty(ParamName))
            {
                logger.LogActionAndResult("Set Lun Config Param Value fail", "Param name value is empty");
                return false;
            }
            // ParamValue is written as given. For GetLunsConfig to read it later, it must be text
            // that GetInt accepts, e.g. '0x400' or '1024'.
            if (string.IsNullOrEmpty(ParamValue))
            {
                logger.LogActionAndResult("Set Lun Config Param Value fail", "Param value is empty");
                return false;
            }
            if (string.IsNullOrEmpty(ConfigFile) | string.IsNullOrEmpty(ConfigFilePath))
            {
                logger.LogResult("Set Lun Config Param Value fail", "ConfigFile or ConfigFilePath value empty");
                return false;
            }
            string destinationLocation = System.IO.Path.Combine(ConfigFilePath, ConfigFile);
            if (!System.IO.File.Exists(destinationLocation))
            {
                logger.LogResult("Set Lun Config Param Value fail", "Config File {0} not exists",destinationLocation);
                return false;
            }
            
            // Success is reported even when no lun element has the id LunId, because the helper
            // then saves the file unchanged without signalling it. A missing child element throws
            // instead, and that exception is not caught here.
            LUNUtil.SetLunConfigParamValue(LunId, ParamName, ParamValue,destinationLocation);
            logger.LogActionAndResult("Set Lun Config Param Value completed", "Success");
            return true;            
        }
        #endregion
    }    
}
