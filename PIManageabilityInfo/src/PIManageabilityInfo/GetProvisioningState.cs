/*
 * Reports the engine's provisioning control mode and records it in realAMTState as "0", "1" or
 * "2". It connects over WS-Management to the loopback address with credentials supplied to the
 * step. Exec works on a deep clone of the configured entity, so the credential and address changes
 * never reach the shared configuration. It throws if UserName or Password is empty. GetAMTState
 * runs the query, and its return value becomes the step's result.
 */
using System;
using System.Net;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "GetProvisioningState",
               Description = "Get Provisioning State")]
    class GetProvisioningState : ITestBlock
    {
        /// <summary>
        /// Values match the CurrentControlMode numbers and the strings stored in realAMTState.
        /// </summary>
        public enum AMTState
        {
            Unconfigured = 0,
            Client = 1,
            Admin = 2
        }

        #region Config Members
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        #endregion

        #region Properties
        public string realAMTState { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        #endregion

        private bool GetAMTState(IWsmanConnection wsmanClient, ref IResultLogger logger)
        {
            logger.LogAction("Trying to get IPS_HostBasedSetupService");
            IManagedInstance setupService = wsmanClient.NewReference(CimClassesUtils.GetQueryString("IPS_HostBasedSetupService", "Name='Intel(r) AMT Host Based Setup Service'")).Get();
            logger.LogResult("Success");

            logger.LogAction("Checking configuration state");
            // When the property has no value, no result is logged for the open action,
            // realAMTState keeps its previous value, and the method still returns true.
            if (setupService.GetProperty("CurrentControlMode").Count > 0)
            {
                uint controlMode = uint.Parse(setupService.GetProperty("CurrentControlMode").ToString());
                if (controlMode == 0)
                {
                    logger.LogResult("The device is not configured");
                    realAMTState = "0";
                }
                else if (controlMode == 1)
                {
                    logger.LogResult("The device is configured in Client control mode");
                    realAMTState = "1";
                }
                else if (controlMode == 2)
                {
                    logger.LogResult("The device is configured in Admin control mode");
                    realAMTState = "2";
                }
                else
                {
                    // Any mode other than 0, 1 or 2 clears realAMTState and fails the step.
                    logger.LogResult("Device state is Unkown");
                    realAMTState = null;
                    return false;
                }
            }
            return true;
        }

        public bool Exec(ref IResultLogger logger)
        {
            MeEntity localEntity = (MeEntity)ConfigMeEntity.DeepClone();

            if (string.IsNullOrEmpty(UserName))
            {
                throw new Exception("SUT username couldn't be updated. GetLocalSystemAccount Step must run before this Step");
            }
            if (string.IsNullOrEmpty(Password))
            {
                throw new Exception("SUT password couldn't be updated. GetLocalSystemAccount Step must run before this Step");
            }

            // Digest authentication with these credentials replaces whatever default user the
            // configuration held.
            localEntity.MeBlock.MeUsers.DefaultUser.UserName = UserName;
            localEntity.MeBlock.MeUsers.DefaultUser.Password = Password;
            localEntity.MeBlock.MeUsers.DefaultUser.Authentication = UserInfo.AuthenticationType.DIGEST;

            NetworkDetails defaultNetwork = localEntity.MeBlock.Networks.Default;
            if (defaultNetwork != null)
            {
                // Loopback points the connection at the engine from the host itself. The change
                // applies only when a default network entry exists.
                defaultNetwork.Address = IPAddress.Loopback.ToString();
            }

            IWsmanConnection wsmanClient = localEntity.MeBlock.GetWsmanConnection();
            // Exceptions from the query are not caught and propagate out of Exec, but the finally
            // block still closes the connection.
            try
            {
                return GetAMTState(wsmanClient, ref logger);
            }
            finally
            {
                wsmanClient.Close();
            }
        }
    }
}
