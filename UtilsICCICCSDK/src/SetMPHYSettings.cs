/*
 * Builds an MPHY settings file and applies it through the native wrapper. RunICCSDKCommand first
 * calls GetMPHYSettingsFile, which reads the current table into a buffer, alters its last read
 * byte, and writes the buffer to MPHYSettings.bin under the application's Extensions/ICCSDK
 * folder. The returned path then goes to the set call, and the error string for the returned code
 * decides Status.
 */
using log4net;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UtilsICC.ICCSDK
{
    public class SetMPHYSettings : ICCBaseClass
    {
        private static ILog _logger = LogManager.GetLogger(typeof(SetMPHYSettings));
        private uint Length;
        private const int Offset = 0;
        private uint bytesRead;
        public uint MPHYTableLength { get; set; }
        public override void RunICCSDKCommand()
        {
            try
            {
                // If building the file throws, GetMPHYSettingsFile returns null, and that null is
                // what the set wrapper receives.
                uint status = ICCWrapper.IccLibSetMphySettingsWrapper(GetMPHYSettingsFile());
                ErrorStringPointer = ICCWrapper.GetErrorStringByCode(status);
                ErrorString = Marshal.PtrToStringAnsi(ErrorStringPointer);
                _logger.DebugFormat("Set MPHY settings: {0}", ErrorString);
                // The outcome is judged by whether the error text contains "Success", not by the
                // numeric code.
                if (!ErrorString.Contains("Success"))
                {
                    _logger.DebugFormat("Set MPHY settings: error: {0}", ErrorString);
                    this.Status = ICC_Status.Failed;
                }
                else
                {
                    _logger.DebugFormat("Set MPHY settings: Successful {0}", ErrorString);
                    this.Status = ICC_Status.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                _logger.DebugFormat("Set MPHY settings: {0}", ex.Message);
                this.Status = ICC_Status.Failed;
            }
        }

        private string GetMPHYSettingsFile()
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "ICCSDK");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                path = Path.Combine(path, "MPHYSettings.bin");
                _logger.DebugFormat("Set path: {0}", path);

                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                // MPHYTableLength must be set before running, because it sizes the buffer and the
                // length passed by reference.
                Length = MPHYTableLength;
                byte[] bytes = new byte[MPHYTableLength];
                ICCWrapper.IccLibGetMphySettingsWrapper(MPHYTableLength, Offset, bytes, ref bytesRead, ref Length);
                _logger.DebugFormat("bytesRead : {0}", bytesRead);
                // The last byte read is changed so that the written table differs from the one
                // read: 0xff becomes 0, 0 becomes 0xff, and any other value gains one, so 0x10
                // becomes 0x11.
                if (bytes[bytesRead - 1] == 0xff)
                {
                    bytes[bytesRead - 1] = 0;
                }
                else if (bytes[bytesRead - 1] == 0x0)
                {
                    bytes[bytesRead - 1] = 0xff;
                }
                else
                {
                    bytes[bytesRead - 1] = (byte)(bytes[bytesRead - 1] + 1);
                }
                _logger.DebugFormat("Write data to file :{0}, File Length {1}", path, bytes.Length);
                // The whole buffer is written, so the file is always MPHYTableLength bytes long,
                // even when fewer were read.
                File.WriteAllBytes(path, bytes);
                return path;
            }
            catch(Exception e)
            {
                _logger.DebugFormat("Get MPHY settings: error: {0}", e.Message);
                return null;
            }
        }
    }
}
