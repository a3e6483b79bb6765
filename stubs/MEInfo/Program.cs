// Stand-in for the MEInfo tool, which reads the management engine's information over the HECI driver and prints
// it as "Name: value" lines. It answers from the ME's state that the HECI driver stand-in starts from
// (stubs/HeciDriver/me.ini in the program folder, four levels above Extensions/Bin/MEInfo/<major>.x, or the file
// named by HECI_ME_STATE; a platform without an NFC controller reports N/A for its version). With -feat "Name" it
// prints that line only, and fails on a name it does not know.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MEInfo
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string path = Environment.GetEnvironmentVariable("HECI_ME_STATE");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "me.ini");
            }
            if (!File.Exists(path))
            {
                Console.WriteLine("Error: no management engine answers (no state at {0})", path);
                return 1;
            }
            var state = File.ReadAllLines(path).Select(l => l.Split('#')[0]).Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim(), StringComparer.OrdinalIgnoreCase);
            string Value(string key) => state.TryGetValue(key, out string value) ? value : "Unknown";
            string[] configurationStates = { "Not started", "In process", "Completed" };
            int provisioning;
            var features = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("FW Version", Value("FwVersion")),
                new KeyValuePair<string, string>("BIOS Version", Value("BiosVersion")),
                new KeyValuePair<string, string>("MEBx Version", Value("MebxVersion")),
                new KeyValuePair<string, string>("FW Capabilities", Value("FwCapabilities")),
                new KeyValuePair<string, string>("Configuration state", int.TryParse(Value("ProvisioningState"), out provisioning) && provisioning >= 0 && provisioning < 3 ? configurationStates[provisioning] : "Unknown"),
                new KeyValuePair<string, string>("NFC FW Version", state.ContainsKey("NfcFwVersion") ? Value("NfcFwVersion") : "N/A"),
            };

            int feat = Array.FindIndex(args, a => a.Equals("-feat", StringComparison.OrdinalIgnoreCase));
            if (feat >= 0)
            {
                string name = feat + 1 < args.Length ? args[feat + 1].Trim('"') : string.Empty;
                var feature = features.FirstOrDefault(f => f.Key.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (feature.Key == null)
                {
                    Console.WriteLine("Error: unknown feature \"{0}\"", name);
                    return 1;
                }
                features = new List<KeyValuePair<string, string>> { feature };
            }
            foreach (var feature in features)
            {
                Console.WriteLine("{0}: {1}", feature.Key, feature.Value);
            }
            return 0;
        }
    }
}
