using System.ServiceModel;

namespace Utils.FileSystemService
{
    /// <summary>
    /// Copies files to and from the agent's machine and deletes folders there.
    /// </summary>
    [ServiceContract(Namespace = "http://namespaces.pets.intel.com", SessionMode = SessionMode.Required)]
    [ContractServiceName(ServiceName = "FileSystemService")]
    public interface IFileSystemService
    {
        [OperationContract]
        void CopyFileToSUT(RemoteFileInformation request);

        [OperationContract]
        RemoteFileInformation GetFileFromSUT(DownloadRequest request);

        [OperationContract]
        void DeleteDirectoryFromSUT(string path, bool recursive);
    }
}
