using System;
using System.IO;

namespace Utils
{
    /// <summary>
    /// The System Scope tool on the agent's machine (Program Files\Intel\SysScope), which reports the
    /// system's configuration as XML.
    /// </summary>
    public class SysScope
    {
        private readonly string _folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Intel", "SysScope");
        private const string Tool = "SysScope.exe";

        public bool IsAvailable => File.Exists(Path.Combine(_folder, Tool));

        public bool GetInfo(bool isWCOS, out string info, out string error)
        {
            string xmlFile = Path.Combine(Path.GetTempPath(), "SysScope.xml");
            using (var cmd = new CMD())
            {
                bool ended = cmd.RunCommandLine(_folder, Tool, string.Format("-x \"{0}\"{1}", xmlFile, isWCOS ? " -wcos" : string.Empty), null, out info, out error);
                if (!ended || cmd.ExitCode != 0 || !File.Exists(xmlFile))
                {
                    return false;
                }
            }
            info = File.ReadAllText(xmlFile);
            return true;
        }
    }
}
