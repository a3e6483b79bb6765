/*
 * Checks that the local ME is unconfigured and that ControlMode appears among the allowed modes of
 * IPS_HostBasedSetupService. Exec works on a deep clone of ConfigMeEntity and sets digest
 * credentials from UserName and Password, which an earlier step must supply. It also points the
 * default network address at loopback, so the WSMAN connection targets the local AMT. Every
 * failure, including missing credentials, is reported through ReportUserAndDebugLog and gives
 * false, and the connection is closed in finally.
 */
using System;
using System.Net;
using Amt;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.Exceptions;
using Utils.ResultsLog;
using log4net;
using ConfigCore.DataStructure.Info;

namespace PIConfiguration
{
    /// <summary>
    /// A testblock that verifies that a SUT supports Host-Based-Setup.
    /// For HBS to be supported SUT must be in Pre-Provisioning state
    /// </summary>
    [TestBlock(Name = "ConfirmHBSSupport", Description = "Confirm SUT supports Host Based Setup")]
    internal class TBConfirmHbsSupport : ITestBlock
    {
        /// <summary>
        /// The numeric values are compared with CurrentControlMode and with the text of each
        /// AllowedControlModes entry.
        /// </summary>
        public enum SetupMode
        {
            Unconfigured = 0,
            Client = 1,
            Admin = 2
        }

        public string UserName { get; set; }
        public string Password { get; set; }

        #region ITestBlock Members

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            IWsmanConnection connection = null;
            try
            {
                // Edits go to a deep clone so the configured entity itself is not changed by this
                // check.
                var entity = (MeEntity) ConfigMeEntity.DeepClone();
                // Whitespace-only credentials are rejected as well as empty or null ones.
                if (string.IsNullOrWhiteSpace(UserName))
                {
                    throw new Exception("SUT username couldn't be updated. GetLocalSystemAccount Step must run before this Step");
                }
                if (string.IsNullOrWhiteSpace(Password))
                {
                    throw new Exception("SUT password couldn't be updated. GetLocalSystemAccount Step must run before this Step");
                }
                entity.MeBlock.MeUsers.DefaultUser.UserName = UserName;
                entity.MeBlock.MeUsers.DefaultUser.Password = Password;
                entity.MeBlock.MeUsers.DefaultUser.Authentication = UserInfo.AuthenticationType.DIGEST;
                // When there is no default network, its address is left as configured.
                var networkDetails = entity.MeBlock.Networks.Default;
                if (networkDetails != null)
                {
                    networkDetails.Address = IPAddress.Loopback.ToString();
                }

                connection = entity.MeBlock.GetWsmanConnection();

                CheckHostBasedSupport(connection, ref logger);

                return true;
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(DebugLog, logger);
                return false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        #endregion

        #region External control parameters
        /// <summary>
        /// The mode that must appear in AllowedControlModes; if unset, it keeps the enum default
        /// Unconfigured (0).
        /// </summary>
        public SetupMode ControlMode { get; set; }
        #endregion

        #region Internal
        private static readonly ILog DebugLog = LogManager.GetLogger(typeof (TBConfirmHbsSupport));

        private void CheckHostBasedSupport(IWsmanConnection wsmanConnection, ref IResultLogger logger)
        {
            logger.LogAction("Trying to get IPS_HostBasedSetupService");
            var reference = wsmanConnection.NewReference(CimClassesUtils.GetQueryString(
                                                             "IPS_HostBasedSetupService",
                                                             "Name='Intel(r) AMT Host Based Setup Service'"));
            var hostBasedSetupService = reference.Get();
            logger.LogResult("Success");

            logger.LogAction("Checking ME configuration status");
            // CurrentControlMode is parsed as an unsigned number, and any value other than 0 means
            // the ME is already configured.
            if (uint.Parse(hostBasedSetupService.GetProperty("CurrentControlMode").ToString()) != (byte)SetupMode.Unconfigured)
            {
                throw new ApplicationException("ME is already configured");
            }
            logger.LogResult("Success - ME is not configured");

            logger.LogAction("Checking ME allowed configuration modes");
            // A null AllowedControlModes property fails in the same way as a list that lacks the
            // mode.
            if (!hostBasedSetupService.GetProperty("AllowedControlModes").IsNull)
            {
                var items = hostBasedSetupService.GetProperty("AllowedControlModes");
                var hbsSupported = false;
                // Entries are matched by text, e.g. ControlMode Admin is looked up as "2"; the
                // loop keeps going after a match.
                foreach (var item in items)
                {
                    if (item.ToString().Equals(((byte)ControlMode).ToString()))
                    {
                        hbsSupported = true;
                    }
                }
                if (!hbsSupported)
                {
                    throw new ApplicationException(string.Format("ME doesn't allow to be configured in {0} mode", ControlMode));
                }
                logger.LogResult("ME may be configured in {0} mode, as expected", ControlMode);
            }
            else
            {
                throw new ApplicationException(string.Format("ME doesn't allow to be configured in {0} mode",ControlMode));
            }
            
        }
        #endregion
    }
}
