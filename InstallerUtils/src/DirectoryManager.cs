using System.IO;

namespace InstallerUtils
{
    public static class DirectoryManager
    {
        /// <summary>
        /// Copies the files of a folder into another one (created if missing), and its sub-folders
        /// too when copySubDirs is true. An existing file is replaced only when overwrite is true.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool overwrite)
        {
            var dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

            Directory.CreateDirectory(destDirName);
            foreach (var file in dir.GetFiles())
                file.CopyTo(Path.Combine(destDirName, file.Name), overwrite);

            if (copySubDirs)
            {
                foreach (var subdir in dir.GetDirectories())
                    DirectoryCopy(subdir.FullName, Path.Combine(destDirName, subdir.Name), true, overwrite);
            }
        }
    }
}
