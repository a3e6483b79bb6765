// Stand-in for the clock configuration tool (CCT.exe), which reads and sets the integrated clock controller
// through the ME. The controller is that of the ICC SDK library's stand-in (stubs/IccLib): the BCLK and the
// chipset init (MPHY) table are read and set through that library, and the rest is read from its state file
// ($ICC_STATE, else ~/.iccstate), whose "name value" lines this tool does not write: profiles ("profile.N
// name,base", activeprofile, failsafeprofile, profileselectedby; without them one profile, Standard when the
// clock may not change, else Adaptive), lockmask (0 default, 1 locked, 2 all unlocked), bootstatus (a bit mask),
// clock ranges besides the BCLK's ("clockrange.N name,usage,min,max") and registers ("register.NAME value").
// Each run takes one command (profile, bclk, bclk set <kHz> <spread %>, boot_status, chipset_init, registers,
// lock_mask, clock_ranges) and prints "name = value" lines; it ends with 0, or 1 on an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace CCT
{
    public static class Program
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct GetClock { public uint Frequency; public byte SscPercent; public byte MaxSscPercent; public uint MinFrequency; public uint MaxFrequency; }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct SetClock { public uint UserFrequency; public byte SscPercent; public byte SetToDefault; public byte ForcePowerFlow; }

        [DllImport("IccLib.dll")]
        private static extern IntPtr GetErrorStringByCode(uint status);

        [DllImport("IccLib.dll")]
        private static extern uint IccLibGetClockSettingsEx(ref GetClock settings);

        [DllImport("IccLib.dll")]
        private static extern uint IccLibSetClockSettingsEx(ref SetClock settings);

        [DllImport("IccLib.dll")]
        private static extern uint IccLibGetMphySettingsWrapper(uint length, int offset, [Out] byte[] buffer, ref uint bytesRead, ref uint tableLength);

        public static int Main(string[] args)
        {
            Dictionary<string, string> state = ReadState();
            var clock = new GetClock();
            uint status = IccLibGetClockSettingsEx(ref clock);
            string changeAllowed = Value(state, "changeallowed", "0");
            switch (string.Join(" ", args.Take(2)).ToLowerInvariant())
            {
                case "profile":
                    var profiles = state.Where(k => k.Key.StartsWith("profile.")).OrderBy(k => int.Parse(k.Key.Substring(8))).Select(k => k.Value).ToList();
                    if (profiles.Count == 0)
                        profiles.Add(changeAllowed == "0" ? "Default,Standard" : "Default,Adaptive");
                    Print("number_of_icc_profiles", profiles.Count);
                    Print("active_profile", Value(state, "activeprofile", "0"));
                    Print("failsafe_boot_profile_index", Value(state, "failsafeprofile", "0"));
                    Print("icc_profile_is_selected_by", Value(state, "profileselectedby", "BIOS"));
                    for (int i = 0; i < profiles.Count; i++)
                        Print("profile." + i, profiles[i]);
                    return 0;
                case "bclk":
                    if (status != 0) break;
                    Print("frequency", clock.Frequency);
                    Print("ssc", clock.SscPercent);
                    Print("max_ssc", clock.MaxSscPercent);
                    Print("min_frequency", clock.MinFrequency);
                    Print("max_frequency", clock.MaxFrequency);
                    Print("change_allowed", changeAllowed);
                    return 0;
                case "bclk set":
                    uint frequency;
                    byte spread;
                    if (args.Length < 4 || !uint.TryParse(args[2], out frequency) || !byte.TryParse(args[3], out spread))
                        return Usage();
                    var settings = new SetClock { UserFrequency = frequency, SscPercent = spread };
                    status = IccLibSetClockSettingsEx(ref settings);
                    Print("status", Marshal.PtrToStringAnsi(GetErrorStringByCode(status)));
                    return status == 0 ? 0 : 1;
                case "boot_status":
                    Print("icc_boot_status_report", "0x" + Convert.ToUInt32(Value(state, "bootstatus", "0"), 16).ToString("X"));
                    return 0;
                case "chipset_init":
                    uint read = 0, length = 0;
                    status = IccLibGetMphySettingsWrapper(0, 0, null, ref read, ref length);
                    byte[] table = new byte[length];
                    if (status == 0)
                        status = IccLibGetMphySettingsWrapper(length, 0, table, ref read, ref length);
                    if (status != 0) break;
                    Print("chipset_init", BitConverter.ToString(table, 0, (int)read).Replace("-", ""));
                    return 0;
                case "registers":
                    if (status != 0) break;
                    Print("BCLK_FREQUENCY", "0x" + clock.Frequency.ToString("X8"));
                    Print("BCLK_SSC", "0x" + clock.SscPercent.ToString("X2"));
                    foreach (var register in state.Where(k => k.Key.StartsWith("register.")))
                        Print(register.Key.Substring(9), register.Value);
                    return 0;
                case "lock_mask":
                    Print("icc_lock_mask_state", Value(state, "lockmask", "0"));
                    return 0;
                case "clock_ranges":
                    if (status != 0) break;
                    Print("clock_range.0", string.Format("BCLK,BCLK,{0},{1}", clock.MinFrequency, clock.MaxFrequency));
                    foreach (var range in state.Where(k => k.Key.StartsWith("clockrange.")).OrderBy(k => int.Parse(k.Key.Substring(11))))
                        Print("clock_range." + range.Key.Substring(11), range.Value);
                    return 0;
                default:
                    return Usage();
            }
            Print("status", Marshal.PtrToStringAnsi(GetErrorStringByCode(status)));
            return 1;
        }

        private static int Usage()
        {
            Console.WriteLine("Usage: CCT profile | bclk | bclk set <kHz> <spread %> | boot_status | chipset_init | registers | lock_mask | clock_ranges");
            return 1;
        }

        private static void Print(string name, object value)
        {
            Console.WriteLine("{0} = {1}", name, value);
        }

        private static string Value(Dictionary<string, string> state, string name, string defaultValue)
        {
            string value;
            return state.TryGetValue(name, out value) ? value : defaultValue;
        }

        private static Dictionary<string, string> ReadState()
        {
            string path = Environment.GetEnvironmentVariable("ICC_STATE");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", ".iccstate");
            var state = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)).Where(l => l.Length >= 2))
                    state[line[0]] = line[1];
            return state;
        }
    }
}
