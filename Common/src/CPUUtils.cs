/*
 * Decides whether a CPU model name is accepted. IsGoodCPU tries three case-insensitive regex
 * patterns on the given name, then falls back to two WMI queries of Win32_Processor. Those queries
 * take the last five characters of the first processor's ProcessorId and look them up in fixed
 * lists. IsPreProductionCPU is a separate substring test.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;

namespace Common {
    public static class CPUUtils {
        /// <summary>
        /// IsMatch searches anywhere in the name, so extra text around a match is allowed. For
        /// example, "Intel(R) Core(TM) i7-8650U" matches through i, 7, -, 8, 6, 5 and 0.
        /// </summary>
        private static string CPUCoreRegex = "Intel\\(R\\) Core\\(TM\\) [i,m][3,5,7,9]-[6,7,8,9][\\d,Y][\\d][\\d]";
        private static string CPUXeonRegex = "Intel\\(R\\) Xeon\\(R\\).* e3.*V[5,6,7,8,9].*";
        private static string CPUXeonERegex = "Intel\\(R\\) Xeon\\(R\\).* e-[\\d][\\d][\\d][\\d][m,g].*cpu";
        private static List<string> CPUIclId = new List<string>() { "706E5", "706E0", "706E1", "706E2", "706E3", "706E4" }; // Ice Lake processor IDs

        private static List<string> CPUIdsAllowed = new List<string>() { "806E9", "806EC" };

        public static bool IsPreProductionCPU(string cpuModel) {
            // The check is case-sensitive. Unlike IsGoodCPU, there is no null check here.
            return (cpuModel.Contains("Intel") && cpuModel.Contains("0000"));
        }

        public static bool IsGoodCPU(string cpuModel) {
            if (string.IsNullOrEmpty(cpuModel)) {
                return false;
            }

            // Check if it meets the CPU core regex
            Regex coreRegexObj = new Regex(CPUCoreRegex, RegexOptions.IgnoreCase);
            if (coreRegexObj.IsMatch(cpuModel)) {
                return true;
            }

            // Check if it meets the CPU Xeon regex
            Regex xeonRegexObj = new Regex(CPUXeonRegex, RegexOptions.IgnoreCase);
            if (xeonRegexObj.IsMatch(cpuModel)) {
                return true;
            }

            // Check if it meets the CPU Xeon(E) regex
            Regex xeonERegexObj = new Regex(CPUXeonERegex, RegexOptions.IgnoreCase);
            if (xeonERegexObj.IsMatch(cpuModel)) {
                return true;
            }

            // These fallbacks ignore cpuModel and read the local machine's processor, so any
            // non-empty name can pass here.
            if (IsIclCPU()) {
                return true;
            }

            if (IsCPUAllowed()) {
                return true;
            }

            return false;
        }

        // Checks the first CPU in the system
        public static bool IsIclCPU() {
            string cpuId = "";
            var mngmntObjSearcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor");
            ManagementObjectCollection mngmntObjCollection = mngmntObjSearcher.Get();

            try {
                foreach (ManagementObject obj in mngmntObjCollection) {
                    // A missing ProcessorId becomes an empty string, which matches no list entry.
                    // The break stops after the first processor.
                    cpuId = obj["ProcessorId"]?.ToString() ?? "";
                    break;
                }
                // Math.Min keeps the start index at zero or more, so an ID shorter than five
                // characters is used whole.
                var technologyId = cpuId.Substring(cpuId.Length - Math.Min(5, cpuId.Length));
                return CPUIclId.Contains(technologyId);
            } catch (ArgumentOutOfRangeException) {
                return false;
            }
        }

        /// <summary>
        /// Works like IsIclCPU, but compares against CPUIdsAllowed.
        /// </summary>
        public static bool IsCPUAllowed() {
            string cpuId = "";
            var mngmntObjSearcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor");
            ManagementObjectCollection mngmntObjCollection = mngmntObjSearcher.Get();

            try {
                foreach (ManagementObject obj in mngmntObjCollection) {
                    cpuId = obj["ProcessorId"]?.ToString() ?? "";
                    break;
                }
                var technologyId = cpuId.Substring(cpuId.Length - Math.Min(5, cpuId.Length));
                return CPUIdsAllowed.Contains(technologyId);
            } catch (ArgumentOutOfRangeException) {
                return false;
            }
        }
    }
}
