using System;
using System.Net.NetworkInformation;
using log4net;

namespace Utils
{
    /// <summary>
    /// Sends an ICMP echo to an address and tells whether it answered; the destination names what
    /// is pinged, for the debug log.
    /// </summary>
    public static class Pinger
    {
        public enum PingDestination
        {
            Host,
            HostOS,
            ME,
            Both,
            SUT,
            Dut,
            DUT = Dut,
            SystemUnderTest,
            RemoteHost,
            LocalAgent,
            AMTAgent,
            Primary,
            Wan,
            NormalSpeed,
            sApos,
            TypeValue
        }

        private const int PING_TIMEOUT = 4000;
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(Pinger));

        public static bool SendPing(string address)
        {
            return SendPing(address, PingDestination.Host, out PingReply reply);
        }

        public static bool SendPing(string address, PingDestination destination)
        {
            return SendPing(address, destination, out PingReply reply);
        }

        public static bool SendPing(string address, out PingReply reply)
        {
            return SendPing(address, PingDestination.Host, out reply);
        }

        /// <summary>
        /// True when a reply with status Success came back in time; an empty or unknown address is
        /// false.
        /// </summary>
        public static bool SendPing(string address, PingDestination destination, out PingReply reply)
        {
            return SendPing(address, destination, out reply, null);
        }

        /// <summary>As above, waiting timeout milliseconds for the reply (the default when null).</summary>
        public static bool SendPing(string address, PingDestination destination, out PingReply reply, int? timeout)
        {
            reply = null;
            if (string.IsNullOrEmpty(address))
                return false;
            try
            {
                using (var ping = new Ping())
                    reply = ping.Send(address, timeout ?? PING_TIMEOUT);
            }
            catch (Exception ex) when (ex is PingException || ex is InvalidOperationException)
            {
                _debugLog.DebugFormat("Ping {0} ({1}) failed: {2}", address, destination, ex.Message);
                return false;
            }
            _debugLog.DebugFormat("Ping {0} ({1}): {2}", address, destination, reply.Status);
            return reply.Status == IPStatus.Success;
        }
    }
}
