/*
 * Uploads a local console file to a path on the SUT through the remote file system service. The
 * open local stream is wrapped in a RemoteFileInformation carrying its length and the destination
 * name and handed to the service, and the outcome is logged.
 */
using System;
using System.ComponentModel;
using System.IO;
using ConfigCore;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.FileSystemService;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;

namespace PIFileSystem
{
    [TestBlock(Name = "CopyFileToSUT",
               Description = "Copy file from console to SUT")]
    public class TBCopyFileToSUT : ITestBlock
    {
        public string SourceFilePathToCopy { get; set; }

        public string DestinationFilePathOnSUT { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Opened before the try block, so an error opening the source file propagates out of
            // Exec rather than being logged and returned as false.
            using (FileStream stream = new FileStream(SourceFilePathToCopy, FileMode.Open, FileAccess.Read))
            {
                using (RemoteFileInformation remoteFileInfo = new RemoteFileInformation())
                {
                    remoteFileInfo.Length = stream.Length;
                    remoteFileInfo.FileByteStream = stream;
                    // FileName carries the destination path on the SUT, not the source file's
                    // name.
                    remoteFileInfo.FileName = DestinationFilePathOnSUT;

                    PETSServicesClient drm = new PETSServicesClient(ConfigSystemEntity);

                    try
                    {
                        logger.LogAction("Copying {0} to SUT at {1} ", SourceFilePathToCopy, DestinationFilePathOnSUT);
                        drm.Using<IFileSystemService>(proxy =>
                        {
                            proxy.CopyFileToSUT(remoteFileInfo);
                        });
                        logger.LogResult("Success");
                        return true;
                    }
                    catch (Exception ex)
                    {
                        logger.LogResult("Error:{0}", ex.Message);
                        return false;
                    }
                }
            }
        }
    }
}
