using System;
using Intel.PeTS.TDK;
using Utils.Configuration;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Updates the Global Parameter from Config file
    /// </summary>
    [TestBlock(Name = "UpdateGlobalParmeterFromConfig", Description = "Update Global Parmeter From Config")]
    class TBUpdateGlobalParmeterFromConfig :ITestBlock
    {
        /// <summary>
        /// The Name of the Global Parameter to set.
        /// </summary>
        public string GlobalParameterName
        {
            get;
            set;
        }

        /// <summary>
        /// The Kay Name in the AppConfig.setting 
        /// </summary>       
        public string KeyName
        {
            get;
            set;
        }

        /// <summary>
        /// True: Key is a Path (Note: This will update the path based on the execution context).
        /// False: Key is a simple string.
        /// Default: False
        /// </summary>       
        public bool IsPath
        {
            get;
            set;
        }

        #region ITestBlock Members
        public TBUpdateGlobalParmeterFromConfig()
        {
            IsPath = false;
        }

        public bool Exec(ref IResultLogger logger)
        {
            // IsPath is passed through to AppConfig.GetKey, which decides how the key value is
            // resolved.
            string GlobalParameterValue = AppConfig.GetKey(IsPath, KeyName);
            UpdateGlobalParameter updateGlobalParameter = new UpdateGlobalParameter();
            updateGlobalParameter.GlobalParameterName = GlobalParameterName;
            updateGlobalParameter.GlobalParameterValue = GlobalParameterValue;
            logger.LogActionAndResult("Updating Global Parameter From Config", String.Format("Updating Global Parameter {0} value to {1}", GlobalParameterName, GlobalParameterValue));
            // Success depends only on the UpdateGlobalParameter result; the value read from config
            // is not checked here.
            return updateGlobalParameter.Exec(ref logger);
        }
        #endregion
    }
}
