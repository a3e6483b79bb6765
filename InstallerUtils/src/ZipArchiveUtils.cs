using System.IO;
using System.IO.Compression;

namespace InstallerUtils
{
    public static class ZipArchiveUtils
    {
        /// <summary>
        /// Extracts every entry of the archive under the folder, creating sub-folders as needed.
        /// Unlike ZipFile.ExtractToDirectory, an existing file is replaced when overwrite is true.
        /// </summary>
        public static void ImprovedExtractToDirectory(string archivePath, string destinationFolder, bool overwrite)
        {
            using (var archive = ZipFile.OpenRead(archivePath))
            {
                foreach (var entry in archive.Entries)
                {
                    var path = Path.Combine(destinationFolder, entry.FullName);
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, overwrite);
                }
            }
        }
    }
}
