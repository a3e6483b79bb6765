/*
 * Looks up a system tool's configuration by SystemToolType and the platform ID of the configured
 * system entity, and outputs its Path and Command. It fails when no configuration is found or when
 * either Path or Command is empty. Exceptions are logged with braces replaced and return false.
 */
using System;
using Intel.PeTS.TDK;
using System.ComponentModel;
using Utils.PlatfromDefinitions;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;

namespace PIGeneral
{


    [TestBlock(Name = "GetToolPath", Description = "Get the full path of the provided system tool")]
    class TBGetToolPath : StoppableTB , ITestBlock
    {
        #region Fields
        /// <summary>
        /// Backing field for ConfigSystemEntity, which is set through that property.
        /// </summary>
        private SystemEntity _configSystemEntity;
        #endregion

        #region Parameters

        [PrepareDataAtRuntimeAttribute,Important]
        public string SystemToolType { get; set; }

        /// <summary>
        /// Both outputs are assigned only after every check passes, so on failure they keep their
        /// earlier values.
        /// </summary>
        [PrepareDataAtRuntimeAttribute, DefaultValue("")]
        public string SystemToolPath { get; set; }

        [PrepareDataAtRuntimeAttribute, DefaultValue("")]
        public string SystemToolCommand { get; set; }

        [ConfigMember, Important]
        public SystemEntity ConfigSystemEntity 
        {
            get
            { return _configSystemEntity; }
            set
            { _configSystemEntity = value; } 
        }
        #endregion

        #region Test block logic
         
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // ConfigSystemEntity, its SystemBlock and its PlatformData must all be non-null; a
                // null anywhere in that chain throws and is caught below.
                logger.LogAction("Getting " + SystemToolType + " Tool Path of Platform " + ConfigSystemEntity.SystemBlock.PlatformData.PlatformID);

                SystemTool Configuration = SupportedPlatformsConfigurations.Instance.SelectSystemTool(SystemToolType, ConfigSystemEntity.SystemBlock.PlatformData.PlatformID);

                // Both fields are required, so a tool configured with a Path but no Command counts
                // as not found.
                if (Configuration == null || String.IsNullOrEmpty(Configuration.Command) || String.IsNullOrEmpty(Configuration.Path))
                {
                    logger.LogResult("Failed to get Path of " + SystemToolType + " tool");
                    return false;
                }
                SystemToolPath = Configuration.Path;
                SystemToolCommand = Configuration.Command;

                // The log joins Path and Command with a backslash, for example "tools" and
                // "run.exe" give "tools\run.exe", while the two outputs stay separate.
                logger.LogResult("Success. Path : " + SystemToolPath + @"\" + SystemToolCommand);       
                return true;
            }
            catch (Exception Ex)
            {
                string Result = string.Format("Test Step Failed [{0}]", Ex.Message.Replace('{', '(').Replace('}', ')'));

                // When the logger reports a pending action, only the result is written; otherwise
                // a new action and result pair is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult(Result);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", Result);
                }

                return false;
            }
    
        }       


        #endregion
    }



}
