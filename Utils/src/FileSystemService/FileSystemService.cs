using System.IO;

namespace Utils.FileSystemService
{
    /// <summary>
    /// The agent's side of file copies and folder deletion.
    /// </summary>
    public class FileSystemService : IFileSystemService
    {
        public void CopyFileToSUT(RemoteFileInformation request)
        {
            string folder = Path.GetDirectoryName(request.FileName);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            using (var file = File.Create(request.FileName))
            {
                request.FileByteStream.CopyTo(file);
            }
        }

        public RemoteFileInformation GetFileFromSUT(DownloadRequest request)
        {
            var file = new FileInfo(request.FileName);
            return new RemoteFileInformation { FileName = file.Name, Length = file.Length, FileByteStream = file.OpenRead() };
        }

        public void DeleteDirectoryFromSUT(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }
    }
}
