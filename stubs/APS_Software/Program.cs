// Stand-in for APS_Software.exe, the control program of the APS power-switch box: each run takes
// one command (GetDev, init APS3 <device>, S, PWR [ms], RST [ms], AC, DC, ACDC, G3, Cmos,
// USB Out1|Out2), applies it to the box and the platform behind it, and prints the result. The
// box's state is kept in a name=value file, $APS_STATE or APS_Software.state beside this program,
// so that what one command sets, the next reads. The USB key on the switch output cabled to the
// console (ConsoleOut) is a drive of the console: see PlugKey.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace APS_Software
{
    public static class Program
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "Device", "APS3-0001" },
            { "Initialized", "False" },
            { "SystemState", "S0" },
            { "PowerSource", "ACDC" },
            { "DeepSxState", "NoActiveDeepSleep" },
            { "UsbSwitch", "Out1" },
            { "ConsoleOut", "Out1" },
            { "CmosClears", "0" },
        };

        public static int Main(string[] args)
        {
            string path = Environment.GetEnvironmentVariable("APS_STATE");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "APS_Software.state");
            Dictionary<string, string> state = Load(path);
            string command = args.Length > 0 ? args[0].ToUpperInvariant() : string.Empty;
            string[] rest = args.Skip(1).ToArray();

            if (command == "GETDEV")
            {
                Console.WriteLine("Connected Devices: " + state["Device"]);
                return 0;
            }
            if (command == "INIT")
            {
                if (rest.Length == 2 && rest[0] == "APS3" && rest[1] == state["Device"])
                {
                    state["Initialized"] = "True";
                    Save(path, state);
                    Console.WriteLine("Initialized APS3 successfully");
                    return 0;
                }
                Console.Error.WriteLine("No APS3 device named '{0}' is connected.", string.Join(" ", rest.Skip(1)));
                return 1;
            }
            if (state["Initialized"] != "True")
            {
                Console.Error.WriteLine("The APS3 device is not initialized.");
                return 1;
            }

            int holdTime;
            switch (command)
            {
                case "S":
                    bool on = state["SystemState"] == "S0";
                    Console.WriteLine("ME State: " + (on ? "ON" : "OFF"));
                    Console.WriteLine("System State: " + state["SystemState"]);
                    Console.WriteLine("Power Source: " + state["PowerSource"]);
                    Console.WriteLine("DeepSx State: " + state["DeepSxState"]);
                    Console.WriteLine("USB Switch: " + state["UsbSwitch"]);
                    return 0;
                case "PWR":
                    if (!TryHoldTime(rest, out holdTime))
                        return 1;
                    // Without power nothing happens; a press wakes a sleeping or off platform, and
                    // shuts down a running one.
                    if (state["PowerSource"] != "G3")
                        state["SystemState"] = state["SystemState"] == "S0" ? "S5" : "S0";
                    Console.WriteLine("Power button pressed for {0} ms", holdTime);
                    break;
                case "RST":
                    if (!TryHoldTime(rest, out holdTime))
                        return 1;
                    // A reset restarts a running platform, which comes back in S0.
                    Console.WriteLine("Reset button pressed for {0} ms", holdTime);
                    break;
                case "AC":
                case "DC":
                case "ACDC":
                case "G3":
                    string previous = state["PowerSource"];
                    state["PowerSource"] = command;
                    // Losing all power drops the platform to G3; power coming back leaves it off (S5).
                    if (command == "G3")
                        state["SystemState"] = "G3";
                    else if (previous == "G3")
                        state["SystemState"] = "S5";
                    else if (command == "AC" && previous == "DC" || command == "DC" && previous == "AC")
                        state["SystemState"] = "G3";
                    Console.WriteLine("Power source: " + command);
                    break;
                case "CMOS":
                    state["CmosClears"] = (int.Parse(state["CmosClears"]) + 1).ToString();
                    Console.WriteLine("CMOS cleared");
                    break;
                case "USB":
                    if (rest.Length != 1 || (rest[0] != "Out1" && rest[0] != "Out2"))
                    {
                        Console.Error.WriteLine("USB takes Out1 or Out2.");
                        return 1;
                    }
                    state["UsbSwitch"] = rest[0];
                    PlugKey(rest[0] == state["ConsoleOut"]);
                    Console.WriteLine("USB Switch: " + rest[0]);
                    break;
                default:
                    Console.Error.WriteLine("Unknown command '{0}'.", string.Join(" ", args));
                    return 1;
            }
            Save(path, state);
            return 0;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int mount(string source, string target, string type, ulong flags, IntPtr data);

        [DllImport("libc", SetLastError = true)]
        private static extern int umount(string target);

        private const ulong MS_BIND = 4096;

        /// <summary>
        /// The key is the folder $APS_USB_KEY (none when unset). On the console's output it is
        /// mounted onto itself, so the console lists it among its drives; on the other output it is
        /// not. Mounting needs a mount namespace the console may change (start it under unshare -rm).
        /// </summary>
        private static void PlugKey(bool onConsole)
        {
            string key = Environment.GetEnvironmentVariable("APS_USB_KEY");
            if (string.IsNullOrEmpty(key))
                return;
            umount(key);
            if (onConsole && mount(key, key, null, MS_BIND, IntPtr.Zero) != 0)
                Console.Error.WriteLine("The USB key could not be mounted for the console (error {0}).", Marshal.GetLastWin32Error());
        }

        private static bool TryHoldTime(string[] rest, out int holdTime)
        {
            holdTime = 500;
            if (rest.Length == 0 || int.TryParse(rest[0], out holdTime) && holdTime > 0)
                return true;
            Console.Error.WriteLine("The hold time must be a positive number of milliseconds.");
            return false;
        }

        private static Dictionary<string, string> Load(string path)
        {
            var state = new Dictionary<string, string>(Defaults);
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        state[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return state;
        }

        private static void Save(string path, Dictionary<string, string> state)
        {
            File.WriteAllLines(path, state.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}
