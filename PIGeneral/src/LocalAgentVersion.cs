/*
 * Implements a test block that checks whether the PETS local agent on the SUT can be reached and
 * runs the same version as the console framework. Exec works through a fixed sequence. It
 * validates the SUT record fields and the host name syntax, and logs warnings for an ME/host
 * address mismatch or a non-default port. It then pings the host and classifies the reply by TTL,
 * and finally connects to the agent through PETSServicesClient to read its version. Most failed
 * checks throw an exception carrying a user hint from the constants below, while the two
 * agent-connection stages log the error and return false. The run passes only when both versions
 * are non-empty and equal.
 */
using System;
using System.Net.NetworkInformation;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using log4net;
using RemoteUtils;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "LocalAgentVersion", Description = "Check PETS local agent version constancy with PETS Console")]
    public class LocalAgentVersion : ITestBlock
    {
        private const int EPS = 3;

        #region Error messages

        private const string INVALID_IP_FQDN = "Check IP / Host Name of the machine, try pinging the machine and see if it responds";
        private const string MISSING_SUT = "There is a problem with your SUT file. Create a new SUT.";
        private const string PING_FAILED = "There is a connectivity problem, please check the address and the network cables. " +
                                           "It is also possible that the SUT's firewall is blocking the ping, or the network adaptor is disabled, or not working properly. " +
                                           "For more information, consult the User Guide";
        private const string MISSING_HOST = "Please go to the SUT management -> host tab, and fill all the host details there";

        private const string PING_FAILED_BUT_ME_ANSER =
            "ME responded, instead of the OS. Check if the SUT's firewall is blocking the ping, or the network adapter is disabled, or not working properly. For more information, consult the User Guide.";

        private const string PING_FAILED_BUT_ME_UNKNOWN =
            "Unknown source responded instead of the OS. Check if the SUT's firewall is blocking the ping, or the network adapter is disabled, or not working properly. For more information, consult the User Guide.";

        /// <summary>
        /// Prefixes of exception messages from the agent connection attempt; a message starting
        /// with either one is replaced by a shorter text in the first catch block of Exec.
        /// </summary>
        private const string ERROR_SECURITY_ORIG = "A remote side security requirement was not fulfilled during authentication.";
        private const string ERROR_CONNECT_ORIG = "Could not connect to net.tcp://";

        #endregion

        private static readonly ILog _debugLogger = LogManager.GetLogger(typeof(LocalAgentVersion));

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public static bool ValidateHostName(string hostName)
        {
            var checkHostName = Uri.CheckHostName(hostName);
            if (checkHostName == UriHostNameType.Unknown)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each stage relies on the earlier ones: the ping uses the validated host name, and the
        /// final comparison uses the versions read in the connection stages. Record and ping
        /// problems throw, so the caller sees an exception rather than a false result.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Checking the SUT record");
            // Only SystemBlock is null-checked here; the reads below also dereference
            // ApplicationToolsBlock.Agent and OsData.Users.DefaultUser directly, so those parts of
            // the record must exist or a NullReferenceException is thrown instead of the hint
            // messages.
            if (ConfigMeEntity.SystemBlock == null)
            {
                logger.LogResult("Failed to retrieve the SUT record");
                throw new Exception(string.Format("No available SUT exists\n\r{0}", MISSING_SUT));
            }

            logger.LogResult("Working on SUT: {0}", ConfigMeEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address);
            var hostName = ConfigMeEntity?.SystemBlock?.OsData?.HostNetworks?.Default?.Address;
            var hostPort = ConfigMeEntity.ApplicationToolsBlock.Agent.CommunicationPort;
            var osUserName = ConfigMeEntity.SystemBlock.OsData.Users.DefaultUser.UserName;
            var osUserPassword = ConfigMeEntity.SystemBlock.OsData.Users.DefaultUser.Password;

            logger.LogAction("Checking the SUT record for host IP / FQDN");
            if (string.IsNullOrEmpty(hostName))
            {
                throw new Exception($"host IP / FQDN is missing\n\r{MISSING_HOST}");
            }
            logger.LogResult(hostName);

            logger.LogAction("Checking the SUT record for host port");
            // Accepts only the TCP port range 1 to 65535; an unset port of 0 is reported as
            // missing.
            if (hostPort <= 0 || hostPort > 65535)
            {
                throw new Exception($"Host port is missing or invalid (you should probably use port 12000)\n\r{MISSING_HOST}");
            }
            logger.LogResult(hostPort.ToString());

            logger.LogAction("Checking the SUT record for host OS user name");
            if (string.IsNullOrEmpty(osUserName))
            {
                throw new Exception($"host user name is missing\n\r{MISSING_HOST}");
            }
            logger.LogResult(osUserName);

            logger.LogAction("Checking the SUT record for host OS password");
            if (string.IsNullOrEmpty(osUserPassword))
            {
                throw new Exception($"host password is missing\n\r{MISSING_HOST}");
            }
            // Only the presence of the password is logged, never its value.
            logger.LogResult("host password is set");

            logger.LogAction("Checking the host IP / FQDN validity: {0} ", hostName);
            if (!ValidateHostName(hostName))
            {
                logger.LogResult("Invalid");
                throw new Exception($"Invalid IP address or FQDN\n\r{INVALID_IP_FQDN}");
            }
            logger.LogResult("Valid");

            // For the Embedded platform size the ME/host address comparison is skipped entirely.
            if (ConfigMeEntity.MeBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.Embedded)
            {
                logger.LogActionAndResult("Checking ME address", "Skipping ME address check");
            }
            else
            {
                logger.LogAction("Additional info - checking for a match between ME and host address", hostName);
                // The comparison ignores case, and a missing ME address makes Equals return false.
                // A mismatch only logs a warning and the run continues.
                if (!hostName.ToLower().Equals(ConfigMeEntity?.MeBlock?.Networks?.Default?.Address?.ToLower()))
                {
                    logger.LogResult(@"WARNING - no match." + "\n\r" + string.Format("ME address is = {0}"
                            , ConfigMeEntity?.MeBlock?.Networks?.Default?.Address));
                }
                else
                {
                    logger.LogResult("Address matches");
                }
            }

            logger.LogAction("Additional info - checking if default local agent port is been used",
                hostPort.ToString());

            // A non-default port is only a warning; the port's validity was already enforced
            // above.
            if (hostPort != 12000)
            {
                logger.LogResult("WARNING - you are not using the default PETS local agent port: 12000");
            }
            else
            {
                logger.LogResult("Port matches default port");
            }

            PingReply response;
            // response is read only after SendPing reports a reply, because the TTL check below
            // needs its Options.
            var replied = Pinger.SendPing(hostName, out response);
            logger.LogAction("Pinging IP / FQDN validity: {0} ", hostName);
            if (!replied)
            {
                throw new Exception($"No ping response." + $"{PING_FAILED}");
            }
            logger.LogResult("Responded");

            // The reply origin is inferred from the TTL: 125 to 131 counts as the OS, 252 to 258
            // as the ME. The ranges do not overlap, so at most one flag is set. For example TTL
            // 128 passes as OS, TTL 255 throws the ME message, and TTL 64 matches neither and
            // throws the unknown-source message, so execution continues only after an OS reply.
            var ttl = response.Options.Ttl;
            var osPing = (125 <= ttl && ttl <= 131);
            var mePing = (252 <= ttl && ttl <= 258);

            logger.LogAction("Checking ping response origin", hostName);
            if (osPing)
            {
                logger.LogResult($"OS responded. Ping response TTL = {ttl}");
            }
            if (mePing)
            {
                logger.LogResult($"ME responded. Ping response TTL = {ttl}");
                throw new Exception($"No OS response." + "\n\r" + PING_FAILED_BUT_ME_ANSER);
            }

            if (!mePing && !osPing)
            {
                logger.LogResult($"Unknown source has responded. Ping response TTL = {ttl}");
                throw new Exception($"No OS response." + "\n\r" + PING_FAILED_BUT_ME_UNKNOWN);
            }

            // Try to read PETS local agent's version. If something is wrong, at lease give some info
            var pcVersion = AssemblyVersionAndPath.GetVersion();
            var agentVersion = string.Empty;

            logger.LogAction("Trying to connect to the PETS local agent:");
            bool connected;
            try
            {
                PETSServicesClient serviceClient = new PETSServicesClient(ConfigMeEntity);
                // The availability result is kept in connected but evaluated only after the
                // version has been read in the second try block.
                connected = serviceClient.IsAgentServiceAvailable(2000, 10);
            }
            catch (Exception ex)
            {
                var errMsg = ex.Message;
                // The two known prefixes are replaced by short texts before the general prefix and
                // explanation are added; any other message is kept as it is.
                if (errMsg.StartsWith(ERROR_SECURITY_ORIG))
                {
                    errMsg = "A security error occurred.";
                }
                if (errMsg.StartsWith(ERROR_CONNECT_ORIG))
                {
                    errMsg = "Could not connect to the server.";
                }

                errMsg = "Failed while connecting to the PETS local agent. " + errMsg;

                var agentConnectErrMsg = "Security problem:         This could be a case of invalid credentials for the SUT's OS. If the SUT OS is XP, it is possible you are missing a proper setup regarding \"Sharing and Security Model\"." +
                    "\n\r" + "Connectivity problem:    It is possible there is a problem in the PETS local agent installation or the local agent service is down. It is also possible there is a mistake in the host IP / FQDN or host port. " +
                    "Please consult the User Guide for further information.)";
                ex.ReportUserAndDebugLog(_debugLogger, logger, $"{errMsg} \n{agentConnectErrMsg}");

                // Connection failures end the block with false rather than an exception, after the
                // error has been reported to both the debug logger and the result logger.
                return false; //  No point on continuing
            }

            // Trying to read the PETS local agent information
            try
            {
                // A new client is built for the read. Using runs the lambda with an IMeInfo proxy,
                // and the captured agentVersion carries the result out. Any exception here is
                // reported as an unsupported agent version and also returns false.
                PETSServicesClient serviceClient = new PETSServicesClient(ConfigMeEntity);
                serviceClient.Using<Utils.MeInfo.IMeInfo>(proxy =>
                {
                    agentVersion = proxy.AgentVersion;
                });
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(_debugLogger, logger, $"{"Connection was made - but this local agent version is no longer supported.\n\rFailed while reading to PETS local agent information."}" +
                    $" \n{"Please install a newer version of the PETS local agent on the SUT"}");

                return false;
            }

            // Reached only when the version read did not throw, so a false here means the agent
            // answered the read but the earlier availability check did not succeed.
            if (!connected)
            {
                // The agent is there but we have a problem reading the agent's version
                logger.LogResult("The agent is responsive but an unknown error occurred");
                throw new Exception("Failed to retrieve information from the PETS local agent.");
            }

            logger.LogResult("Connected");

            // Add PETS local agent information
            logger.LogAction("Trying to retrieve the PETS local agent version:");
            // An empty version from the proxy is treated as a failed read.
            if (string.IsNullOrEmpty(agentVersion))
            {
                logger.LogResult("Failed");
                throw new Exception("Failed to retrieve version from the PETS local agent.");
            }
            logger.LogResult(agentVersion);

            logger.LogAction("Trying to retrieve the PETS framework version:");
            if (string.IsNullOrEmpty(pcVersion))
            {
                logger.LogResult("Failed");
                throw new Exception("Failed to retrieve the PETS framework version.");
            }

            logger.LogResult(pcVersion);

            // Comparing PETS framework version and the local agent version
            logger.LogAction("Comparing PETS framework and local agent versions");
            if (!pcVersion.Equals(agentVersion))
            {
                logger.LogResult("No match");
                throw new Exception("PETS framework and local agent versions do not match.\n\r" +
                    "Please install PETS software from the same release on both the console and SUT (framework, local agent)");
            }

            logger.LogResult("Success: Version match");

            return true;
        }
    }
}
