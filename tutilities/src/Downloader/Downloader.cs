/*
 * Uploads a local file to a web address, downloads or copies a single file into a target directory
 * under a given name, and copies a whole directory tree. It signs web requests with the current
 * user's default credentials. All members are static and share no state, so no instance is needed
 * and calls can come in any order. Web client failures are rethrown as a plain Exception whose
 * message starts with "Connection to server failed!" and keeps only the original message, not its
 * type.
 */
using System;
using System.Net;
using System.IO;
using System.Threading.Tasks;

namespace tutilities.Downloader
{
    /// <summary>
    /// Utility class used for downloading and uploading files
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public Downloader()
        {

        }

        /// <summary>
        /// A method to upload a file to a website
        /// </summary>
        /// <param name="address">an address of the website</param>
        /// <param name="fileName">the full path to the file to be uploaded</param>
        public static byte[] UploadFile(String address, String fileName)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Credentials = CredentialCache.DefaultCredentials;
                // WebClient.UploadFile sends the file with POST by default and returns the
                // server's response body as bytes.
                return webClient.UploadFile(address, fileName);
                
            }
            catch (Exception e)
            {

                throw new Exception("Connection to server failed! " + e.Message);
            }
        }

        public static Task UploadFileAsync(String address, String fileName)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Credentials = CredentialCache.DefaultCredentials;
                // A malformed address makes the Uri constructor throw here, synchronously, so it
                // is caught and rewrapped below.
                return webClient.UploadFileTaskAsync(new Uri(address), fileName);
                
            }
            catch (Exception e)
            {

                throw new Exception("Connection to server failed! " + e.Message);
            }
        }

        /// <summary>
        /// a method that allow to download files
        /// </summary>
        /// <param name="pathToFileFrom">path to a file</param>
        /// <param name="pathToDirectoryTo">path where to save a file</param>
        /// <param name="filename">a name of the file</param>
        public static void DownloadFile(String pathToFileFrom, String pathToDirectoryTo, String filename, Boolean overwrite)
        {
            try
            {
                if (pathToFileFrom.Trim().StartsWith("http"))
                {
                    try
                    {
                        WebClient webClient = new WebClient();
                        webClient.Credentials = CredentialCache.DefaultCredentials;
                        webClient.DownloadFile(pathToFileFrom, Path.Combine(pathToDirectoryTo, filename));
                    }
                    catch (Exception e)
                    {
                        
                        throw new Exception("Connection to server failed! " + e.Message);
                    }
                }
                else if (pathToFileFrom.Trim().StartsWith("ftp"))
                {
                }
                else
                {
                    // Any source that is neither http nor ftp is treated as a local file path. A
                    // missing source fails with a message naming that path.
                    if (File.Exists(pathToFileFrom))
                    {
                        File.Copy(pathToFileFrom, Path.Combine(pathToDirectoryTo, filename), overwrite);
                    }
                    else
                    {
                        throw new Exception(String.Format("File: {0} does't exist!", pathToFileFrom));
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static void CopyDirectory(
            String Src,
            String Dst,
            Boolean overwrite)
        {
            try
            {
                // Dst must be non-empty, because indexing Length - 1 on "" throws. A trailing
                // separator is added so that plain concatenation below works: "out" becomes "out\"
                // on Windows, and a file "a.txt" then lands at "out\a.txt".
                if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                {
                    Dst += Path.DirectorySeparatorChar;
                }

                if (!Directory.Exists(Dst))
                {
                    Directory.CreateDirectory(Dst);
                }
                
                // GetFileSystemEntries returns only the top-level files and subdirectories. Depth
                // is handled by the recursive call below.
                String[] Files = Directory.GetFileSystemEntries(Src);
                foreach (String Element in Files)
                {
                    // Sub directories
                    if (Directory.Exists(Element))
                    {
                        // Each subdirectory is copied into a same-named folder under Dst.
                        // Overwrite is passed along, and that folder is created on the next call.
                        CopyDirectory(Element, Dst + Path.GetFileName(Element), overwrite);
                    }
                    else // Files in directory
                    {
                        File.Copy(Element, Dst + Path.GetFileName(Element), overwrite);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            
        }
    }
}
