/*
 * Queries the MPHY version through the ICC SDK and, on success, logs its CRC, version, product and
 * stepping fields. Success requires both a SUCCESS status and an error string that contains
 * "Success".
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using UtilsICC.ICCSDK;
using Utils.ResultsLog;



namespace PIICC.ICCSDKTBs
{
    [TestBlock(Name = "GetMPHYVersionSDK", Description = "Get MPHY Version using ICC SDK")]
    public class TBGetMPHYVersionSDK : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            GetMPHYVersion mPHYVersion = new GetMPHYVersion();
            mPHYVersion.RunICCSDKCommand();
            logger.LogAction("Get MPHY Version");

            if (mPHYVersion.Status == ICC_Status.SUCCESS && mPHYVersion.ErrorString.Contains("Success"))
            {   
                var crc = mPHYVersion.MPHYFields.Base_CRC;
                var ver = mPHYVersion.MPHYFields.Ver;
                var SOC_package = mPHYVersion.MPHYFields.Product;
                var stepping = mPHYVersion.MPHYFields.Stepping;

                logger.LogResult("Passed {0}", mPHYVersion.ErrorString);
                // Format example: a CRC of 0x1A2B prints as 0x1A2B with four hex digits, version 3
                // prints as 03, and product 10 prints as 0A.
                logger.LogActionAndResult("MPHY Version Information", String.Format("Crc Value: 0x{0:X4}, Version: {1:D2}, Product {2:X2}, Stepping {3:X2}", crc, ver, SOC_package, stepping));
                
                return true;
            }
            logger.LogResult("Failed {0}", mPHYVersion.ErrorString);
            return false;
        }
    }
}
