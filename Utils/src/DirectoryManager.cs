using System.IO;

namespace Utils
{
    public static class DirectoryManager
    {
        /// <summary>Copies the whole folder (with its sub-folders when copySubDirs), replacing files already at the target.</summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryCopy(sourceDirName, destDirName, copySubDirs, true, null, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Copies the files of sourceDirName that match searchPattern (all when null) into destDirName,
        /// keeping their paths relative to the source; searchOption AllDirectories takes the files of
        /// every sub-folder, and copySubDirs copies the sub-folders too. An existing file is replaced
        /// only when overwrite is true.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool overwrite,
            string searchPattern, SearchOption searchOption)
        {
            var source = new DirectoryInfo(sourceDirName);
            if (!source.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

            Directory.CreateDirectory(destDirName);
            foreach (FileInfo file in source.GetFiles(searchPattern ?? "*", searchOption))
            {
                string target = Path.Combine(destDirName, file.FullName.Substring(source.FullName.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                file.CopyTo(target, overwrite);
            }
            if (copySubDirs && searchOption == SearchOption.TopDirectoryOnly)
            {
                foreach (DirectoryInfo sub in source.GetDirectories())
                    DirectoryCopy(sub.FullName, Path.Combine(destDirName, sub.Name), true, overwrite, searchPattern, searchOption);
            }
        }
    }
}
