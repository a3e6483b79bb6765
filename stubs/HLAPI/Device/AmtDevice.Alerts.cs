// Stand-in for the Intel AMT firmware: platform events. Each event is kept in the event log
// (AMT_EventLogEntry instances, newest last, unless the log is frozen) and sent as a PET over UDP
// to the subscribers (port AMT_PET_PORT, else the PET port 162). The stand-in runs on this machine,
// so a subscriber is reached on the loopback address whatever address it subscribed.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace HLAPI.Device
{
    internal partial class AmtDevice
    {
        public const string SubscriptionClass = "PETSubscription";
        public const string LogClass = "AMT_EventLogEntry";
        public const int DefaultPetPort = 162;

        public static int PetPort => int.TryParse(Environment.GetEnvironmentVariable("AMT_PET_PORT"), out int port) ? port : DefaultPetPort;

        public bool LogFrozen
        {
            get { return Get("AMT_MessageLog", "Frozen") == "true"; }
            set { Set("AMT_MessageLog", "Frozen", value); }
        }

        private static string Loopback(string destination)
        {
            return IPAddress.TryParse(destination, out var ip) && IPAddress.IsLoopback(ip) ? destination : IPAddress.Loopback.ToString();
        }

        public void RaiseEvent(PetAlert alert)
        {
            lock (Sync)
            {
                if (!LogFrozen)
                {
                    var entry = new CimInstance(LogClass);
                    entry["InstanceID"] = NewHandle("Intel(r) AMT:Event Log Entry ");
                    entry["TimeStamp"] = DateTime.UtcNow.ToString("o");
                    entry["Record"] = alert.ToString();
                    Add(entry);
                }
                var bytes = alert.Encode();
                using (var udp = new UdpClient())
                {
                    foreach (var destination in Find(SubscriptionClass).Select(s => Loopback(s["Destination"])).Distinct())
                    {
                        try
                        {
                            udp.Send(bytes, bytes.Length, destination, PetPort);
                        }
                        catch (SocketException)
                        {
                            // An unreachable subscriber does not stop the alert going to the others.
                        }
                    }
                }
            }
        }
    }
}
