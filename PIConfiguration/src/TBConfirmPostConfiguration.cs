/*
 * Confirms that the local ME's CurrentControlMode equals ControlMode by reading
 * IPS_HostBasedSetupService over WSMAN. It uses a deep clone of ConfigMeEntity with digest
 * credentials from an earlier step and a loopback address. Unlike the host-based-setup support
 * check, no exception is caught: missing credentials and a failed check reach the caller, so Exec
 * returns true only when the check passes. The connection is closed in finally.
 */
using System;
using System.Net;
using Amt;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Info;

namespace PIConfiguration
{
    [TestBlock(Name = "ConfirmPostConfiguration", Description = "Confirm SUT is in post-configuration state")]
    internal class TBConfirmPostConfiguration : ITestBlock
    {
        #region Mode enum
        /// <summary>
        /// Values match the numbers reported in CurrentControlMode.
        /// </summary>
        public enum SetupMode
        {
            Unconfigured = 0,
            Client = 1,
            Admin = 2
        }
        #endregion
        #region Private function
        /// <summary>
        /// Verifies that  AMT state is equal to supplied mode of configuration and that AMT is in post configuration state.
        /// </summary>
        /// <param name="wsmanClient">Wsman connection </param>
        private void ConfirmPostConfiguration(IWsmanConnection wsmanClient, ref IResultLogger logger)
        {
            logger.LogAction("Trying to get IPS_HostBasedSetupService");
            var reference = wsmanClient.NewReference(CimClassesUtils.GetQueryString(
                                                                        "IPS_HostBasedSetupService",
                                                                        "Name='Intel(r) AMT Host Based Setup Service'"));
            var hostBasedSetupService = reference.Get();
            logger.LogResult("Success");

            logger.LogAction("Checking post configuration state");
            // The mode check runs only when CurrentControlMode has a value, so an empty property
            // passes. For example, a ControlMode of Client (1) with a reported 2 throws.
            if (hostBasedSetupService.GetProperty("CurrentControlMode").Count > 0 &&
                (uint.Parse(hostBasedSetupService.GetProperty("CurrentControlMode").ToString()) != (byte)ControlMode))
            {
                throw new ApplicationException("The device is not configured");
            }
            logger.LogResult("Success - ME is configured");
        }
        #endregion
        #region ITestBlock Members

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public SetupMode ControlMode { get; set; }

        public string UserName { get; set; }
        public string Password { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // The clone keeps the credential and address changes out of the configured entity.
            var entity = (MeEntity) ConfigMeEntity.DeepClone();
            // Only null or empty strings are rejected here, so whitespace-only credentials pass
            // this check.
            if (string.IsNullOrEmpty(UserName))
            {
                throw new Exception("SUT username couldn't be updated. GetLocalSystemAccount Step must run before this Step");
            }
            if (string.IsNullOrEmpty(Password))
            {
                throw new Exception("SUT password couldn't be updated. GetLocalSystemAccount Step must run before this Step");
            }
            entity.MeBlock.MeUsers.DefaultUser.UserName = UserName;
            entity.MeBlock.MeUsers.DefaultUser.Password = Password;
            entity.MeBlock.MeUsers.DefaultUser.Authentication = UserInfo.AuthenticationType.DIGEST;
            var networkDetails = entity.MeBlock.Networks.Default;
            if (networkDetails != null)
            {
                // The loopback address makes the WSMAN connection target the AMT on this machine.
                networkDetails.Address = IPAddress.Loopback.ToString();
            }

            // Credential setup happens before the try block, so an exception there occurs before
            // any connection exists to close.
            IWsmanConnection connection = null;
            try
            {
                connection = entity.MeBlock.GetWsmanConnection();

                ConfirmPostConfiguration(connection, ref logger);
               
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }


            return true;
        }

        #endregion
    }
}
