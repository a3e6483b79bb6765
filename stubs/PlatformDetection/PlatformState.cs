// Stand-in for the native PlatformDetection.dll, which asks the Management Engine (over HECI/MEI),
// the graphics driver and the Windows services about this platform. Here the platform is
// described by a plain "name=value" file: the file named by the PLATFORM_DETECTION_STATE
// environment variable, else PlatformDetection.state beside this assembly. A name the file does
// not give is a component this platform lacks, so without a file the platform has no ME. The CPU
// name is read from /proc/cpuinfo when the file does not give it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PlatformDetection
{
    public static class PlatformState
    {
        public const string StateVariable = "PLATFORM_DETECTION_STATE";

        /// <summary>
        /// The value the platform gives for a name, e.g. "MeFirmwareVersion", or null.
        /// </summary>
        public static string Query(string name)
        {
            string value;
            Read().TryGetValue(name, out value);
            if (value == null && name == "CpuName")
            {
                value = ReadCpuName();
            }
            return value;
        }

        private static Dictionary<string, string> Read()
        {
            var state = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string path = Environment.GetEnvironmentVariable(StateVariable);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Path.GetDirectoryName(typeof(PlatformState).Assembly.Location), "PlatformDetection.state");
            }
            if (!File.Exists(path))
            {
                return state;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0 && !line.TrimStart().StartsWith("#"))
                {
                    state[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
            return state;
        }

        private static string ReadCpuName()
        {
            const string cpuInfo = "/proc/cpuinfo";
            if (!File.Exists(cpuInfo))
            {
                return null;
            }
            string line = File.ReadLines(cpuInfo).FirstOrDefault(l => l.StartsWith("model name"));
            return line == null ? null : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }
}
