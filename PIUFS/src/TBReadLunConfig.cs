/*
 * Loads the LUN list from an XML config file using LUNUtil.GetLunsConfig and exposes it in
 * LunsInfo. The file path is ConfigFilePath combined with ConfigFile.
 */
using Intel.PeTS.TDK;
using System.Collections.Generic;
using System.Linq;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;

namespace PIUFS
{
    /// <summary>
    /// Read Lun Config
    /// </summary>
    [TestBlock(Name = "ReadLunConfig", Description = "Read config file and get list of LUNs info")]
    public class TBReadLunConfig : ITestBlock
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
        /// Luns Info return from config file read
        /// </summary>
        [SerializedParameter]
        public List<LUN> LunsInfo { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Read Lun Config", "Start");          
            // Both the name and the path are required. Path.Combine then joins them, so a rooted
            // ConfigFile replaces the path entirely.
            if (string.IsNullOrEmpty(ConfigFile) | string.IsNullOrEmpty(ConfigFilePath))
            {
                logger.LogActionAndResult("Read Lun Config fail", "ConfigFile or ConfigFilePath value empty");
                return false;
            }
            string destinationLocation = System.IO.Path.Combine(ConfigFilePath, ConfigFile);
            if (!System.IO.File.Exists(destinationLocation))
            {
                logger.LogResult("Read Lun Config fail", "File {0} not exists", destinationLocation);
                return false;
            }           
            // XML parse errors and missing or empty required child elements throw from
            // GetLunsConfig and are not caught here.
            var tempLunInfo = LUNUtil.GetLunsConfig(destinationLocation);
            if (tempLunInfo == null || tempLunInfo.Count == 0)
            {
                logger.LogActionAndResult("Read Lun Config fail", "LUNs config not exists in ConfigFile {0}", destinationLocation);
                return false;
            }
            // LunsInfo is assigned only after a non-empty result, so on failure it keeps whatever
            // value it had before.
            LunsInfo = tempLunInfo;           
            logger.LogActionAndResult("Read Lun Config completed", "Success");
            return true;
        }
        #endregion
    }
}
