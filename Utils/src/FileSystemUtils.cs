using System.Diagnostics;

namespace Utils
{
    public static class FileSystemUtils
    {
        /// <summary>
        /// The file version of a driver or program file; a leading "\??\" of driver paths is dropped.
        /// </summary>
        public static string GetFileVersion(string path)
        {
            return FileVersionInfo.GetVersionInfo(path.Replace(@"\??\", string.Empty)).FileVersion;
        }
    }
}
