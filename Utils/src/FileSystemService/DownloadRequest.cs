using System.ServiceModel;

namespace Utils.FileSystemService
{
    [MessageContract]
    public class DownloadRequest
    {
        [MessageBodyMember]
        public string FileName;
    }
}
