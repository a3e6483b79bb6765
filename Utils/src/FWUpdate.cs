using System;
using System.IO;

namespace Utils
{
    /// <summary>
    /// Firmware image save, version and update through the FWUpdLcl tool of the firmware generation
    /// (Extensions\Bin\FWUpdate\&lt;major&gt;.x).
    /// </summary>
    public class FWUpdate
    {
        private const string FWVersionLabel = "FW Version:";
        private readonly string _toolPath;

        public FWUpdate(Version fwVersion)
        {
            _toolPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "Bin", "FWUpdate", fwVersion.Major + ".x");
        }

        public void SaveImageWithFWUpdate(string imagePath)
        {
            Run(string.Format("-save \"{0}\"", imagePath));
        }

        public string GetFWVersionOfImageFile(string imagePath)
        {
            return new ParseString().parseInfoOutput(Run(string.Format("-fwver \"{0}\"", imagePath)), FWVersionLabel);
        }

        public void FWUpdateWithFWUpdate(string imagePath)
        {
            Run(string.Format("-f \"{0}\"", imagePath));
        }

        private string Run(string arguments)
        {
            using (var cmd = new CMD())
            {
                cmd.RunCommandLine(_toolPath, Environment.Is64BitOperatingSystem ? "FWUpdLcl64.exe" : "FWUpdLcl.exe", arguments, null, out string output, out string error);
                if (cmd.ExitCode != 0)
                {
                    throw new Exception(string.Format("FWUpdate {0} failed ({1}): {2}", arguments, cmd.ExitCode, error));
                }
                return output;
            }
        }
    }
}
