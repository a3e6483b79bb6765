using System;
using System.IO;
using PetsPowerDataStructure;

namespace Utils.MeInfo
{
    /// <summary>
    /// Runs the MEInfo tool of the firmware generation (Extensions\Bin\MEInfo\&lt;major&gt;.x) and reads its fields.
    /// </summary>
    public static class MeInfoUtils
    {
        private const int FieldTimeoutInMs = 4000;

        public static string getMeInfoFullPath(Version fwVersion, bool osBits64, PlatformSize platformSize)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "Bin", "MEInfo", fwVersion.Major + ".x");
            return Path.Combine(folder, osBits64 ? "MEInfoWin64.exe" : "MEInfoWin.exe");
        }

        /// <summary>
        /// The MEInfo output for one field, e.g. "FW Version: 11.8.50.3399".
        /// </summary>
        public static string GetMeInfoField(string label, string meInfoFullPath, bool osBits64)
        {
            return runMeInfoExecutable(meInfoFullPath, string.Format("-feat \"{0}\"", label.TrimEnd(':')), osBits64, FieldTimeoutInMs);
        }

        public static string runMeInfoExecutable(string meInfoFullPath, string arguments, bool osBits64, int timeoutInMs)
        {
            using (var cmd = new CMD())
            {
                cmd.RunCommandLine(Path.GetDirectoryName(meInfoFullPath), Path.GetFileName(meInfoFullPath), arguments, timeoutInMs, out string output, out string error);
                return output;
            }
        }
    }
}
