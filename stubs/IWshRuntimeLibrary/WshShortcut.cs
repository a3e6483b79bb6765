// Stand-in for a Windows Script Host shortcut (.lnk). Save writes the shortcut as a small text
// file at its path, one "Name=value" line per setting, instead of the binary shell-link format.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public string IconLocation { get; set; }

        public string TargetPath { get; set; }

        public string WorkingDirectory { get; set; }

        public void Save()
        {
            File.WriteAllLines(FullName, new[]
            {
                "TargetPath=" + TargetPath,
                "WorkingDirectory=" + WorkingDirectory,
                "IconLocation=" + IconLocation
            });
        }
    }
}
