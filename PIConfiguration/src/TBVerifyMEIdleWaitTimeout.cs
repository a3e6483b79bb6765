/*
 * Makes sure the ME idle timeout equals Timeout. It reads the current value through the IMeInfo
 * proxy of a PETSServicesClient, using the default ME user's credentials against 127.0.0.1. If the
 * value differs, it writes Timeout through the same proxy. The block passes when the value already
 * matched or when the set call did not throw; the value is not read again after setting.
 */
using System;
using System.Management;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using Utils;
using Utils.Exceptions;
using Utils.MeInfo;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using log4net;
using RemoteUtils;

namespace PIConfiguration
{
    /// <summary>
    /// TestBlock for verifying the ME idle wait timeout, setting it when it differs from the expected value
    /// </summary>
    [TestBlock(Name = "VerifyMEIdleWaitTimeout", Description = "Verify ME Idle Wait Timeout TestBlock")]
    internal class TBVerifyMEIdleWaitTimeout : ITestBlock
    {
        #region ITestBlock properties
        /// <summary>
        /// Gets or sets the timeout of the ME Wail Timeout
        /// </summary>
        public uint Timeout { get; set; }

        /// <summary>Gets or sets the Configurations of MeBlock.</summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>Gets or sets the Configurations of GenericEntity.</summary>
        [ConfigMember]
        public GenericEntity ConfigEntity { get; set; }

        #endregion --- ITestBlock properties ---




        #region --- Debug Logger ---
        /// <summary>Debug logger</summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyMEIdleWaitTimeout));
        #endregion --- Debug Logger ---
        #region --- ITestBlock methods ---

        /// <summary>Execute the TestBlock.</summary>
        /// <returns>A value indicating the TB result</returns>
        public bool Exec(ref IResultLogger logger)
        {
            uint currentTimeout = 0;

            PETSServicesClient petsClient = new PETSServicesClient(this.ConfigEntity, null, null);

            // With no configured ME users, a default entry is added to the shared configuration so
            // that DefaultUser has something to return. Its user name and password are left unset.
            if ((this.ConfigMeBlock.MeUsers.Count == 0))
            {
                ConfigMeBlock.MeUsers.Add(new ConfigCore.DataStructure.Info.UserInfo() { IsDefault = true });
            }

            // get current timeout
            logger.LogAction("Extract the current ME idle timeout");
            try
            {
                // The lambda assigns the captured local, so currentTimeout keeps 0 if the proxy
                // call does not complete.
                petsClient.Using<IMeInfo>(proxy => { currentTimeout = proxy.GetMeTimeout(ConfigMeBlock.MeUsers.DefaultUser.UserName, ConfigMeBlock.MeUsers.DefaultUser.Password, "127.0.0.1"); });
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(_debugLog, logger, "Connection to ME failed.");
                return false;
            }
            logger.LogResult("Success");

            logger.LogAction("Check if the current ME idle timeout is {0} minutes", this.Timeout);
            // A mismatch is logged as a failure here, but the block still succeeds if the new
            // value is written.
            if (currentTimeout != this.Timeout)
            {
                logger.LogResult("Fail, the current ME idle timeout is {0} minutes", currentTimeout);
                logger.LogAction(string.Format("Setting ME idle timeout to {0} minutes", Timeout));

                try
                {
                    // Connection errors during the set are reported to both the user log and the
                    // debug log, and fail the block.
                    petsClient.Using<IMeInfo>(proxy => { proxy.SetMeTimeout(this.Timeout, ConfigMeBlock.MeUsers.DefaultUser.UserName, ConfigMeBlock.MeUsers.DefaultUser.Password, "127.0.0.1"); });
                }
                catch (Exception ex)
                {
                    ex.ReportUserAndDebugLog(_debugLog, logger, "Connection to ME failed.");
                    return false;
                }
            }
            // Reached both when the timeout already matched and after a set that did not throw.
            logger.LogResult("Success");
            return true;
        }
        #endregion --- ITestBlock methods ---
    }
}
