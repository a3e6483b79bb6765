/*
 * Copies a file from another machine, or a file or directory to it, through a share, by opening an
 * authenticated network connection to \\address\share, copying through the UNC path and closing
 * the connection again. Each method fills a NETRESOURCE with the share's UNC root, marshals it
 * into an unmanaged block for WNetAddConnection2, and turns a nonzero Win32 code into an
 * exception. The finally block frees that block and calls WNetCancelConnection2 only when the
 * connection was made; a failed disconnect is printed to the console rather than thrown. Copy and
 * connection errors are rethrown through AddMessage with a message naming both paths.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Utils.Exceptions;

namespace OSUtils
{
    public static class FileManagement
    {
        /// <summary>
        /// Pulls remoteFileName from the share into localFileName, replacing an existing local
        /// file. For remoteAddress "srv", remoteShareName "data" and remoteFileName "a.txt", the
        /// source is \\srv\data\a.txt.
        /// </summary>
        public static void CopyRemoteFileToLocalFile(string remoteFileName, string localFileName, string remoteShareName, string remoteAddress, string remoteUserName, string remoteUserPassword)
        {
            WindowsNetwork.NETRESOURCE nr = new WindowsNetwork.NETRESOURCE();
            IntPtr ptrNr = IntPtr.Zero;
            // Starts nonzero so the finally block skips WNetCancelConnection2 when the exception
            // came before or from WNetAddConnection2; only 0 here means there is a connection to
            // close.
            int result = 1;

            try
            {
                nr.dwType = WindowsNetwork.RESOURCETYPE_ANY;
                nr.lpLocalName = "";
                // The same UNC root is used to connect, to build the copy path and to disconnect,
                // so all three refer to one share.
                nr.lpRemoteName = string.Concat("\\\\", remoteAddress, "\\", remoteShareName);

                ptrNr = Marshal.AllocHGlobal(Marshal.SizeOf(nr));
                // fDeleteOld is false because the block was just allocated and holds no earlier
                // structure to release.
                Marshal.StructureToPtr(nr, ptrNr, false);

                // The wrapper takes the password before the user name; flags 0 set none of the
                // CONNECT_ options, so CONNECT_UPDATE_PROFILE is not applied.
                result = WindowsNetwork.WNetAddConnection2(ptrNr, remoteUserPassword, remoteUserName, 0);
                if (result != 0)
                {
                    // A Win32Exception built from the code supplies the system's text for it, so
                    // the message carries both the number and the description.
                    throw new Exception(string.Format("Win32 Error (code {0}): {1}",
                        result,
                        new System.ComponentModel.Win32Exception(result).Message));
                }

                File.Copy((nr.lpRemoteName + "\\" + remoteFileName), localFileName, true);
            }
            catch (Exception e)
            {
                // Runs for any failure, including a failed connection; when the local file exists,
                // its access section is read and written back before the error is rethrown.
                if (File.Exists(localFileName))
                {
                    File.SetAccessControl(localFileName, new FileSecurity(localFileName, AccessControlSections.Access));
                }
                string message = string.Format("Failed to copy remote system's file, {0}, to local system's file, {1} due to the following:\n" + e.Message,
                    string.Concat("\\\\", remoteAddress, "\\", remoteShareName, "\\", remoteFileName),
                    localFileName);

                // Rethrows what AddMessage returns for the caught exception and the message naming
                // both full paths.
                throw e.AddMessage(message);
            }
            finally
            {
                // Runs even when allocation never happened; FreeHGlobal does nothing for
                // IntPtr.Zero.
                Marshal.FreeHGlobal(ptrNr);
                int deleteResult = 0;
                if (result == 0)
                {
                    // fForce true closes the connection even if files on it are still open.
                    deleteResult = WindowsNetwork.WNetCancelConnection2(nr.lpRemoteName, 0, true);
                }

                // Disconnect failures are only logged, so they never replace the copy's exception
                // or turn a successful copy into a failure.
                if (deleteResult != 0)
                {
                    System.Console.WriteLine("Failed to disconnect existing network connection to share, '{0}', due to Win32 Error #{1}: {2}.",
                        nr.lpRemoteName,
                        deleteResult,
                        new System.ComponentModel.Win32Exception(deleteResult).Message);
                }
            }
        }

        /// <summary>
        /// Copies a file from local machine's filesystem to a remote machine's filesystem.
        /// </summary>
        /// <param name="remoteFileName">The name of the file to create on remote machine after the copy.</param>
        /// <param name="localFilePath">The path of the file on local machine to copy.</param>
        /// <param name="remoteShareName">The name of the share on the remote machine the file should be copied to.</param>
        /// <param name="remoteAddress">The IP address of the remote machine.</param>
        /// <param name="remoteUserName">The username to login to the remote machine for copying.</param>
        /// <param name="remoteUserPassword">The password to login to the remote machine for copying.</param>
        /// <exception cref="Exception">Thrown if an error occurs while copying file.</exception>
        public static void CopyLocalFileToRemoteFile(string remoteFileName, string localFilePath, string remoteShareName, string remoteAddress, string remoteUserName, string remoteUserPassword)
        {
            WindowsNetwork.NETRESOURCE nr = new WindowsNetwork.NETRESOURCE();
            IntPtr ptrNr = IntPtr.Zero;
            int result = 1;

            try
            {
                nr.dwType = WindowsNetwork.RESOURCETYPE_ANY;
                nr.lpLocalName = "";
                nr.lpRemoteName = string.Concat("\\\\", remoteAddress, "\\", remoteShareName);

                ptrNr = Marshal.AllocHGlobal(Marshal.SizeOf(nr));
                Marshal.StructureToPtr(nr, ptrNr, false);

                result = WindowsNetwork.WNetAddConnection2(ptrNr, remoteUserPassword, remoteUserName, 0);
                if (result != 0)
                {
                    throw new Exception(string.Format("Win32 Error (code {0}): {1}",
                        result,
                        new System.ComponentModel.Win32Exception(result).Message));
                }

                // Pushes the local file to \\address\share\remoteFileName, overwriting a file of
                // that name on the share; unlike the remote-to-local copy, the catch does not
                // touch file permissions.
                File.Copy(localFilePath, (nr.lpRemoteName + "\\" + remoteFileName), true);
            }
            catch (Exception e)
            {
                string message = string.Format("Failed to copy local system's file, {0}, to remote system's file, {1} due to the following:\n" + e.Message,
                  localFilePath,
                    string.Concat("\\\\", remoteAddress, "\\", remoteShareName, "\\", remoteFileName));
                throw e.AddMessage(message);
            }
            finally
            {
                Marshal.FreeHGlobal(ptrNr);
                int deleteResult = 0;
                if (result == 0)
                {
                    deleteResult = WindowsNetwork.WNetCancelConnection2(nr.lpRemoteName, 0, true);
                }

                if (deleteResult != 0)
                {
                    System.Console.WriteLine("Failed to disconnect existing network connection to share, '{0}', due to Win32 Error #{1}: {2}.",
                        nr.lpRemoteName,
                        deleteResult,
                        new System.ComponentModel.Win32Exception(deleteResult).Message);
                }
            }
        }

        /// <summary>
        /// Copies the local directory tree to a folder under the share using the same connect, copy
        /// and disconnect sequence, passing overwrite through to DirectoryCopy together with
        /// SearchOption.AllDirectories.
        /// </summary>
        public static void CopyLocalDirToRemoteDir(
            string remoteDirName,
            string localDirPath,
            string remoteShareName,
            string remoteAddress,
            string remoteUserName,
            string remoteUserPassword,
            bool overwrite)
        {
            WindowsNetwork.NETRESOURCE nr = new WindowsNetwork.NETRESOURCE();
            IntPtr ptrNr = IntPtr.Zero;
            int result = 1;

            try
            {
                nr.dwType = WindowsNetwork.RESOURCETYPE_ANY;
                nr.lpLocalName = "";
                nr.lpRemoteName = string.Concat("\\\\", remoteAddress, "\\", remoteShareName);

                ptrNr = Marshal.AllocHGlobal(Marshal.SizeOf(nr));
                Marshal.StructureToPtr(nr, ptrNr, false);

                result = WindowsNetwork.WNetAddConnection2(ptrNr, remoteUserPassword, remoteUserName, 0);
                if (result != 0)
                {
                    throw new Exception(string.Format("Win32 Error (code {0}): {1}",
                        result,
                        new System.ComponentModel.Win32Exception(result).Message));
                }

                Utils.DirectoryManager.DirectoryCopy(
                    localDirPath,
                    (nr.lpRemoteName + "\\" + remoteDirName),
                    true,
                    overwrite,
                    null,
                    SearchOption.AllDirectories);
            }
            catch (Exception e)
            {
                // The message reuses the file wording but names the local directory and the target
                // folder on the share.
                string message = string.Format("Failed to copy local system's file, {0}, to remote system's file, {1} due to the following:\n" + e.Message,
                localDirPath,
                    string.Concat("\\\\", remoteAddress, "\\", remoteShareName, "\\", remoteDirName));
                throw e.AddMessage(message);
            }
            finally
            {
                Marshal.FreeHGlobal(ptrNr);
                int deleteResult = 0;
                if (result == 0)
                {
                    deleteResult = WindowsNetwork.WNetCancelConnection2(nr.lpRemoteName, 0, true);
                }

                if (deleteResult != 0)
                {
                    System.Console.WriteLine("Failed to disconnect existing network connection to share, '{0}', due to Win32 Error #{1}: {2}.",
                        nr.lpRemoteName,
                        deleteResult,
                        new System.ComponentModel.Win32Exception(deleteResult).Message);
                }
            }
        }
    }
}
