/*
 * Compares the PID reported by the local ME with the PID stored in record RecordNum of the PSK
 * text. The ME PID comes from the WMI method GetPID on OOB_Service in root\Intel_ME, and a nonzero
 * return code is logged in hex and gives false. The file PID comes from splitting PSK and taking
 * the first nine characters of the trimmed PID field. Exec passes only when the two strings are
 * equal.
 */
using System;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.Configuration;
using Utils.ResultsLog;
using Microsoft.Win32;
using ConfigCore.DataStructure.Info;
using ConfigCore.DataStructure.Blocks;
using System.IO.Ports;
using ConfigCore.DataStructure.Entiteis;
using System.Management;
using ConfigMe.DataStructure.Entiteis;
using System.Security.Cryptography;


/*---------------------------------------------------------
 * Name: TBConfirmAmtPid.cs 
 * Object: This test block Confirm that AMT verify the PID.
---------------------------------------------------------*/

namespace PIConfiguration
{
    [TestBlock(Name = "ConfirmAmtPid", Description = "Confirm that PID from the file record passed correctly to AMT")]
    public class TBConfirmAmtPid: ITestBlock
    {
        private string AmtPid = "";
        private string FilePid = "";
        /// <summary>
        /// Treated as 1-based: record 1 maps to the first "-pid" field of PSK.
        /// </summary>
        public int RecordNum { get; set; }
        public string PSK { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            using (ManagementClass OOB_SERVICE = new ManagementClass(@"root\Intel_ME", "OOB_Service", null))
            {
                ManagementBaseObject getPIDOutput = OOB_SERVICE.InvokeMethod("GetPID", null, null);
                UInt32 getPIDReturnValue = Convert.ToUInt32(getPIDOutput["ReturnValue"]);

                if (getPIDReturnValue != 0)
                {
                    // The code is written in hex with a 0x prefix, e.g. a return value of 10 is
                    // logged as "0xa".
                    logger.LogActionAndResult("Get PID from SUT", " failed.\n\r error code: " + string.Format("0x{0}", getPIDReturnValue.ToString("x")) + "\n\r For more details about the error, you can refer to the AMT SDK API reference.");
                    return false;
                }

                AmtPid = getPIDOutput["PID"].ToString();
            }

            // Retrieving psk
            if (string.IsNullOrEmpty(PSK))
            {
                logger.LogActionAndResult("Get PSK from inputResults file", " failed");
                return false;
            }

            // PSK format as follow:   -pid 013-034-31-543 -pps 00430022 -passwd mypassword
            string[] arr = new string[2];
            arr[0] = "-pid";
            arr[1] = "-pps";

            // Split returns its own array and replaces this one. Splitting on "-pid" and "-pps"
            // puts record N's PID at index 2N-1, e.g. index 3 for record 2.
            string[] subPSK = new string[RecordNum * 2];
            subPSK = PSK.Split(arr, StringSplitOptions.None);
            FilePid = subPSK[RecordNum * 2 - 1].Trim().Substring(0, 9);
            logger.LogActionAndResult("FilePid:", FilePid);
            logger.LogActionAndResult("AmtPid:", AmtPid);

            // The comparison is an exact, case-sensitive string match against the WMI PID text.
            if(!FilePid.Equals(AmtPid))
            { 
                logger.LogActionAndResult("Verifying correctness of AMT PID", " failed");
                return false;
            }
            
            logger.LogActionAndResult("Verifying correctness of AMT PID", " passed successfully");
            return true;
        }
    }
}
