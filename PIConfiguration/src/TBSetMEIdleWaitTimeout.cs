/*
 * Sets the ME idle timeout to Timeout minutes by calling SetMeTimeout through a PETSServicesClient
 * built from ConfigEntity. The call passes the default ME user's name and password from
 * ConfigMeBlock and the loopback address. Any exception from creating the client or making the
 * call is reported to both the result log and the class debug log, and the step returns false.
 */
using System;
using Intel.PeTS.TDK;
using ConfigMe.DataStructure.Blocks;
using Intel.Management.Wsman;
using Amt;
using Utils.ResultsLog;
using Utils;
using Utils.Exceptions;
using Utils.MeInfo;
using log4net;
using RemoteUtils;

namespace PIConfiguration
{
    [TestBlock(Name = "SetMEIdleWaitTimeout", Description = "Set ME Idle Wait Timeout TestBlock")]
    class TBSetMEIdleWaitTimeout: ITestBlock
    {
        /// <summary>
        /// Gets or sets the ME configuration block
        /// </summary>
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }   
 
        /// <summary>
        /// Timeout value in minutes.
        /// </summary>
        public uint Timeout { get; set; }

        /// <summary>
        /// Passed to the PETSServicesClient constructor along with two nulls; ConfigMeBlock
        /// supplies only the credentials.
        /// </summary>
        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.GenericEntity ConfigEntity { get; set; }

        /// <summary>
        /// Set ME idle timeout.
        /// </summary>
        /// <returns>Success indication</returns>
        /// <param name="logger">Logger.</param>
        public bool Exec(ref IResultLogger logger)
        {            
            // When the user list is empty, one UserInfo flagged IsDefault, with no name or
            // password set, is added before DefaultUser is read. The added user remains in
            // ConfigMeBlock after the step.
            if (ConfigMeBlock.MeUsers.Count == 0)
            {
                ConfigMeBlock.MeUsers.Add(new ConfigCore.DataStructure.Info.UserInfo { IsDefault = true });
            }
            

            logger.LogAction(string.Format("Setting ME idle timeout to {0} minutes", Timeout));
            try
            {

                PETSServicesClient proxy = new PETSServicesClient(ConfigEntity, null, null);

                proxy.Using<IMeInfo>(p => p.SetMeTimeout(Timeout, ConfigMeBlock.MeUsers.DefaultUser.UserName, ConfigMeBlock.MeUsers.DefaultUser.Password, "127.0.0.1"));
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(_debugLog, logger, string.Format("Failure. Unable to set ME idle Timeout to {0} minutes", Timeout));
                return false;
            }

            logger.LogResult("Success");
            return true;
        }

        #region Private Fields

        /// <summary>
        /// Debug logger
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSetMEIdleWaitTimeout));

        #endregion
    }


}
