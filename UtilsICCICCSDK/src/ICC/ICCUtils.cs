using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UtilsICC.ICC
{
    /// <summary>
    /// The integrated clock controller through the clock configuration tool (CCT.exe beside the program): each call
    /// runs the tool once with one command and reads the "name = value" lines it prints.
    /// </summary>
    public class ICCUtils
    {
        private static ILog _logger = LogManager.GetLogger(typeof(ICCUtils));
        private const string CCT_FILE_NAME = "CCT.exe";

        /// <summary>
        /// The profiles on the flash and the active one; without any when the tool fails.
        /// </summary>
        public GetProfileResult GetProfile()
        {
            var result = new GetProfileResult();
            string output;
            Dictionary<string, string> values;
            if (!RunCCT("profile", out output, out values))
                return result;
            for (int i = 0; values.ContainsKey("profile." + i); i++)
            {
                string[] profile = values["profile." + i].Split(',');
                result.AvailableProfiles.Add(new ICCProfile { ProfileName = profile[0].Trim(), ProfileBase = profile.Length > 1 ? profile[1].Trim() : string.Empty });
            }
            result.number_of_icc_profiles = int.Parse(values["number_of_icc_profiles"]);
            result.failsafe_boot_profile_index = int.Parse(values["failsafe_boot_profile_index"]);
            result.icc_profile_is_selected_by = values["icc_profile_is_selected_by"];
            int active = int.Parse(values["active_profile"]);
            result.SelectedProfile = active >= 0 && active < result.AvailableProfiles.Count ? result.AvailableProfiles[active] : null;
            return result;
        }

        /// <summary>
        /// The BCLK PLL settings (null when the tool fails); output is what the tool printed.
        /// </summary>
        public BCLKSettings GetBCLKPLLSettings(out bool status, out string output)
        {
            Dictionary<string, string> values;
            status = RunCCT("bclk", out output, out values);
            return status ? new BCLKSettings { ChangeAllowed = int.Parse(values["change_allowed"]) } : null;
        }

        /// <summary>
        /// Writes the BCLK's current frequency and spread back to its PLL; returns the tool's status text
        /// ("Success", or why the PLL refused), output is what the tool printed.
        /// </summary>
        public string SetBCLKPLLSettings(out bool status, out string output)
        {
            Dictionary<string, string> values;
            status = RunCCT("bclk", out output, out values);
            if (!status)
                return output;
            status = RunCCT(string.Format("bclk set {0} {1}", values["frequency"], values["ssc"]), out output, out values);
            string text;
            return values.TryGetValue("status", out text) ? text : output;
        }

        /// <summary>
        /// The boot status bit mask in hex ("0x..."), or the tool's output when it fails.
        /// </summary>
        public string GetBootStatusReport(out bool status)
        {
            return Value("boot_status", "icc_boot_status_report", out status);
        }

        /// <summary>
        /// The chipset init table in hex, or the tool's output when it fails.
        /// </summary>
        public string GetChipsetInitSettings(out bool status)
        {
            return Value("chipset_init", "chipset_init", out status);
        }

        /// <summary>
        /// Splits the chipset init table (hex, as GetChipsetInitSettings gives it): CRC, version, product, stepping,
        /// length (2 bytes), group count, the groups (4 bytes each) and the entries (address and value, 4 bytes each),
        /// little-endian.
        /// </summary>
        public ChipsetInitSettings ParseChipsetInitSettingsData(string data)
        {
            data = data.Trim();
            byte[] table = Enumerable.Range(0, data.Length / 2).Select(i => Convert.ToByte(data.Substring(2 * i, 2), 16)).ToArray();
            if (table.Length < 8)
                throw new FormatException("The chipset init table is shorter than its header");
            var settings = new ChipsetInitSettings { CRC = BitConverter.ToUInt16(table, 0), Version = table[2], Product = table[3], Stepping = table[4], Length = BitConverter.ToUInt16(table, 5) };
            int entries = 8 + 4 * table[7];
            if (settings.Length != table.Length || entries > table.Length)
                throw new FormatException(string.Format("The chipset init table holds {0} bytes, its header gives {1} bytes and {2} groups", table.Length, settings.Length, table[7]));
            for (int at = 8; at < entries; at += 4)
                settings.GroupTable.Add(BitConverter.ToUInt32(table, at).ToString("X8"));
            for (int at = entries; at + 8 <= table.Length; at += 8)
                settings.Entries.Add(string.Format("{0:X8}, 0x{1:X8}", BitConverter.ToUInt32(table, at), BitConverter.ToUInt32(table, at + 4)));
            return settings;
        }

        /// <summary>
        /// The registers of the active profile, a "name = value" line each, or the tool's output when it fails.
        /// </summary>
        public string GetCurrentProfileRegisters(out bool status)
        {
            string output;
            Dictionary<string, string> values;
            status = RunCCT("registers", out output, out values);
            return output;
        }

        /// <summary>
        /// Compares the registers (as GetCurrentProfileRegisters gives them) with the "register,value" lines of the
        /// CSV file (a first line that holds no value is its header): a different value fails, a register that was
        /// not read is a warning. Item2 lists both.
        /// </summary>
        public Tuple<bool, string> CompareICCResultvsCSV(string registers, string csvFilePath)
        {
            Dictionary<string, string> read = Values(registers ?? string.Empty);
            var details = new StringBuilder();
            bool passed = true;
            string[] lines = File.ReadAllLines(csvFilePath);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(',');
                if (cells.Length < 2 || string.IsNullOrWhiteSpace(cells[0]))
                    continue;
                string name = cells[0].Trim(), value;
                ulong expected, actual;
                if (!Number(cells[1], out expected))
                {
                    if (i == 0)
                        continue;
                    passed = false;
                    details.AppendLine(string.Format("Register {0}: no value in the CSV file", name));
                }
                else if (!read.TryGetValue(name, out value))
                {
                    details.AppendLine(string.Format("Warning: register {0} was not read", name));
                }
                else if (!Number(value, out actual) || actual != expected)
                {
                    passed = false;
                    details.AppendLine(string.Format("Register {0} is {1}, expected 0x{2:X}", name, value, expected));
                }
            }
            return Tuple.Create(passed, details.ToString());
        }

        /// <summary>
        /// The lock mask state (0 default, 1 locked, 2 all unlocked), or -1 with the tool's output in status.
        /// </summary>
        public int GetFWLockState(out string status)
        {
            bool passed;
            string value = Value("lock_mask", "icc_lock_mask_state", out passed);
            status = passed ? "Passed" : value;
            return passed ? int.Parse(value) : -1;
        }

        /// <summary>
        /// The clock range definition records; status is "Passed", or the tool's output when it fails.
        /// </summary>
        public List<ClockRange> GetClockRangeDefinition(out string status)
        {
            var ranges = new List<ClockRange>();
            string output;
            Dictionary<string, string> values;
            if (!RunCCT("clock_ranges", out output, out values))
            {
                status = output;
                return ranges;
            }
            foreach (var record in values.Where(v => v.Key.StartsWith("clock_range.")))
            {
                string[] fields = record.Value.Split(',');
                ranges.Add(new ClockRange
                {
                    Id = int.Parse(record.Key.Substring(12)),
                    Name = fields[0].Trim(),
                    clock_usage = fields[1].Trim(),
                    frequency_min = uint.Parse(fields[2].Trim()),
                    frequency_max = uint.Parse(fields[3].Trim())
                });
            }
            status = "Passed";
            return ranges;
        }

        /// <summary>
        /// Runs the tool with one command and returns the named value, or the tool's output when it fails.
        /// </summary>
        private string Value(string command, string name, out bool status)
        {
            string output, value;
            Dictionary<string, string> values;
            status = RunCCT(command, out output, out values) && values.TryGetValue(name, out value);
            return status ? values[name] : output;
        }

        /// <summary>
        /// Runs the tool; true when it ends with exit code 0. output is what it printed, values its "name = value" lines.
        /// </summary>
        private bool RunCCT(string arguments, out string output, out Dictionary<string, string> values)
        {
            string tool = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CCT_FILE_NAME);
            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(tool, arguments)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    WorkingDirectory = Path.GetDirectoryName(tool)
                };
                process.Start();
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                _logger.DebugFormat("CCT {0}: exit code {1}\n{2}", arguments, process.ExitCode, output);
                values = Values(output);
                return process.ExitCode == 0;
            }
        }

        private static Dictionary<string, string> Values(string output)
        {
            var values = new Dictionary<string, string>();
            foreach (string line in output.Split('\n'))
            {
                int equals = line.IndexOf(" = ", StringComparison.Ordinal);
                if (equals > 0)
                    values[line.Substring(0, equals).Trim()] = line.Substring(equals + 3).Trim();
            }
            return values;
        }

        private static bool Number(string text, out ulong value)
        {
            text = text.Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ulong.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
                : ulong.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}
