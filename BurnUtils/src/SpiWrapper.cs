/*
 * Runs the SPI tool executable at a configurable path with the given arguments, blocks until it
 * exits, and turns any nonzero exit code into an exception. Codes listed in ErrorCode are reported
 * by member name, others as an unknown error.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace BurnUtils
{
    public class SpiWrapper 
    {

        /// <summary>
        /// Known exit codes: PASS is 0, the failures count up from 1 to 9 in declaration order, and
        /// FAIL_OTHERS is 99.
        /// </summary>
        private enum ErrorCode
        {
            PASS=0,
            FAIL_ERASE,
            FAIL_PROG,
            FAIL_VERIFY,
            FAIL_READ,
            FAIL_BLANK,
            FAIL_BATCH,
            FAIL_CHKSUM,
            FAIL_IDENTIFY,
            FAIL_FIRMWARE,
            FAIL_OTHERS = 99
        }

       public SpiWrapper(string toolPath)
        {
            SPIToolPath = toolPath;
        }

        public string SPIToolPath { get; set; }

        public void  RunSpi(string args)
        {
            // Checked on every call, since SPIToolPath can be changed after construction.
            if (!File.Exists(SPIToolPath))
            {
                throw new Exception("Couldn't find " + SPIToolPath);
            }

            string tempPath = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetDirectoryName(SPIToolPath);
            using (Process process = new Process())
            {
                process.StartInfo.Arguments = args;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WorkingDirectory = Path.GetDirectoryName(SPIToolPath);
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = SPIToolPath;
                process.Start();
                // WaitForExit without a timeout blocks until the tool ends; the current directory
                // is restored only after that.
                process.WaitForExit();
                Environment.CurrentDirectory = tempPath;

                if (process.ExitCode != 0)
                {
                    if (Enum.IsDefined(typeof(ErrorCode), process.ExitCode))
                    {
                        ErrorCode errorCode = (ErrorCode)process.ExitCode;
                        // Example: exit code 3 maps to FAIL_VERIFY and gives "Failed. Exit code: 3
                        // FAIL VERIFY"; a code such as 42 falls through to the generic error.
                        throw new Exception(string.Format("Failed. Exit code: {0} {1}",process.ExitCode, errorCode.ToString().Replace("_"," ")));
                    }
                    throw new Exception("Unknown Error occure\r\n");
                }
            }
        }
    }
}
