/*
 * Downloads a file from the SUT through the remote file system service and writes it to a path on
 * the console. The service returns a RemoteFileInformation whose byte stream is copied in chunks
 * into a newly created local file, creating the destination directory first when needed. Any
 * exception along the way is logged and turns into a false result. The file information held in
 * res is disposed in the finally block whatever the outcome.
 */
using System;
using System.IO;
using Intel.PeTS.TDK;
using Microsoft.Win32.SafeHandles;
using RemoteUtils;
using Utils.FileSystemService;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;

namespace PIFileSystem
{
    [TestBlock(Name = "CopyFileFromSUT",
               Description = "Copy file from SUT to the console")]
    public class TBCopyFileFromSUT : ITestBlock
    {
        public string SourceFilePathOnSUT { get; set; }

        public string DestinationFileOnConsole { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Starts as an empty instance so the finally block has an object to dispose even if
            // the service call fails before res is reassigned.
            RemoteFileInformation res = new RemoteFileInformation();
            PETSServicesClient drm = new PETSServicesClient(ConfigSystemEntity);
            try
            {
                var downloadRequest = new DownloadRequest();
                downloadRequest.FileName = SourceFilePathOnSUT;

                logger.LogAction("Copying file {0} from SUT and saving it to the console at {1} ", SourceFilePathOnSUT, DestinationFileOnConsole);
                //call FileSystemService from sut
                drm.Using<IFileSystemService>(proxy =>
                {
                    res = proxy.GetFileFromSUT(downloadRequest);
                });
                // GetDirectoryName gives empty for a bare name such as "out.bin" and null for a
                // root, so in those cases no folder is created and the file goes where the path
                // resolves.
                string path = Path.GetDirectoryName(DestinationFileOnConsole);
                if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // FileMode.Create overwrites an existing destination file, and FileShare.None
                // keeps others from opening it while the copy runs.
                using (FileStream outStream = new FileStream(DestinationFileOnConsole, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    //Give the required access to the file on the console post file creation
                    // The rules are re-applied on Windows only; Mono has no file access rules.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        File.SetAccessControl(DestinationFileOnConsole, new System.Security.AccessControl.FileSecurity(DestinationFileOnConsole, System.Security.AccessControl.AccessControlSections.Access));

                    byte[] buffer = new byte[65000];
                    int bytesRead = 0;
                    // Reads until the remote stream returns 0. Each chunk is written with its
                    // actual count, so a final short read of 1200 bytes writes only 1200.
                    while ((bytesRead = res.FileByteStream.Read(buffer, 0, 65000)) > 0)
                    {
                        outStream.Write(buffer, 0, bytesRead);
                    }
                    outStream.Close();                    
                }

                logger.LogResult("Success");
                return true;
            }
            catch (Exception ex)
            {
                logger.LogResult("Error: {0}", ex.Message);
                return false;
            }
            finally
            {
                res.Dispose();
            }
        }
    }
}
