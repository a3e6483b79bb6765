/*
 * Returns the current local time from the Windows precise system clock through P/Invoke, falling
 * back to DateTime.Now.
 */
using System;
using System.Runtime.InteropServices;

namespace SensorViewer.Common.Utils
{
    public class SensorViewerCommonUtils
    {
        private static bool _isPreciseAvailable = true;

        [DllImport("Kernel32.dll", EntryPoint = "GetSystemTimePreciseAsFileTime")]
        static extern void GetSystemTimePreciseAsFileTime(out long filetime);

        public static DateTime GetHighPrecisionLocalTime()
        {
            DateTime result;
            if (_isPreciseAvailable)
            {
                try
                {
                    long fileTime;
                    GetSystemTimePreciseAsFileTime(out fileTime);
                    // The API returns a UTC file time, so it is read as UTC and then converted to
                    // local time.
                    result = DateTime.FromFileTimeUtc(fileTime).ToLocalTime();
                }
                catch (Exception)
                {
                    // Any failure, such as kernel32 lacking this export, makes every later call
                    // use DateTime.Now for the rest of the process.
                    _isPreciseAvailable = false;
                    result = DateTime.Now;
                }
            }
            else
            {
                result = DateTime.Now;
            }
            return result;
        }
    }
}
