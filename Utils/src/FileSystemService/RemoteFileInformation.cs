using System;
using System.IO;
using System.ServiceModel;

namespace Utils.FileSystemService
{
    /// <summary>
    /// A file travelling to or from the agent: its name and length as headers, its bytes as the body.
    /// </summary>
    [MessageContract]
    public class RemoteFileInformation : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public string FileName;

        [MessageHeader(MustUnderstand = true)]
        public long Length;

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream;

        public void Dispose()
        {
            FileByteStream?.Dispose();
            FileByteStream = null;
        }
    }
}
