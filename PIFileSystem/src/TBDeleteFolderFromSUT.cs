/*
 * Asks the remote file system service to delete a directory on the SUT, optionally with its
 * contents, and logs success or the exception message.
 */
using System;
using System.ComponentModel;
using ConfigCore;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.FileSystemService;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;

namespace PIFileSystem
{
    [TestBlock(Name = "DeleteFolderFromSUT",
               Description = "Delete folder from SUT")]

    public class TBDeleteFolderFromSUT : ITestBlock
    {
        public string DirectoryPathOnSUT { get; set; }

        public bool RecursiveRemove { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            PETSServicesClient drm = new PETSServicesClient(ConfigSystemEntity);

            try
            {
                string message = "Removing directory from SUT {0} {1}";
                // When RecursiveRemove is false, the second placeholder is filled with an empty
                // string.
                logger.LogAction(message, DirectoryPathOnSUT, RecursiveRemove ? "Including it's childs" : "");

                drm.Using<IFileSystemService>(proxy => {
                    // Both properties are passed to the service unchanged. Any exception raised by
                    // the call is caught below and makes the result false.
                    proxy.DeleteDirectoryFromSUT(DirectoryPathOnSUT, RecursiveRemove);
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
