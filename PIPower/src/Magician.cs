using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;

namespace PIPower
{
    /// <summary>
    /// Sends wake-on-LAN magic packets: six 0xFF bytes, then the MAC address sixteen times, as a UDP
    /// datagram to port 9 of the address in the WakeOnLanAddress setting (this machine when not set).
    /// </summary>
    public static class Magician
    {
        private const int WakeOnLanPort = 9;

        /// <param name="macAddress">Twelve hex digits, with or without ':' or '-' between the bytes.</param>
        public static void WakeSystem(string macAddress)
        {
            string hex = new string((macAddress ?? string.Empty).Where(Uri.IsHexDigit).ToArray());
            if (hex.Length != 12)
                throw new FormatException("Not a MAC address: " + macAddress);
            byte[] mac = Enumerable.Range(0, 6).Select(i => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray();
            byte[] packet = Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(b => b)).ToArray();
            using (var client = new UdpClient { EnableBroadcast = true })
                client.Send(packet, packet.Length, ConfigurationManager.AppSettings["WakeOnLanAddress"] ?? "127.0.0.1", WakeOnLanPort);
        }
    }
}
