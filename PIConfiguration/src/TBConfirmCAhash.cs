/*
 * Checks that a CA certificate hash given as input is stored in AMT under the expected name. Exec
 * lists the hash handles through HeciHostIF and reads each entry in turn. It stops at the first
 * entry that reads successfully and whose name equals CAHashName. That entry's bytes and the input
 * hex string are both written out as concatenated decimal byte values and compared, with the AMT
 * text cut to the input's length. Every outcome is logged, and the method returns true only on a
 * match.
 */
using Utils.ResultsLog;
using System;
using System.Text;
using lanmeNia;
using static lanmeNia.AMTHIMessages;
using static log4net.LogManager;

namespace PIConfiguration {
    [Intel.PeTS.TDK.TestBlockAttribute(Name = "ConfirmCAhash", Description = "Confirm that CA hash from the file record paseed correctly to AMT")]
    public class TBConfirmCAhash : Intel.PeTS.TDK.ITestBlock {
        public string CAHash { get; set; }
        public string CAHashName { get; set; }
        public bool Exec(ref IResultLogger logger) {
            // Both inputs are required. A null or empty value fails the block before any AMT call.
            if (string.IsNullOrEmpty(CAHash) || string.IsNullOrEmpty(CAHashName)) {
                logger.LogActionAndResult("get CA Hash from input results file", " failed");
                return false;
            }

            logger.LogActionAndResult("fileHashName", CAHashName);

            CFG_ENUMERATEHASHHANDLES_RESPONSE enumerateHandlesAnswer = HeciHostIF.GetHashHandles();
            if (enumerateHandlesAnswer.Status != AMT_STATUS.SUCCESS) {
                logger.LogActionAndResult("get CA Hash from input results file fail", "Get Hash Handles fail with Error: " + enumerateHandlesAnswer.Status.ToString());
                return false;
            }

            //Verify that the hash handles are received                    
            if (enumerateHandlesAnswer.Handles == null || enumerateHandlesAnswer.Handles.Length == 0) {
                logger.LogActionAndResult("get CA Hash from input results file fail", "Get Hash Handles return empty values");
                return false;
            }

            foreach (uint handle in enumerateHandlesAnswer.Handles) {
                // read each Hash entry
                CFG_GETCERTIFICATEHASH_RESPONSE hashAnswer = HeciHostIF.GetCertificateHashEntry(handle);
                // Entries that fail to read are skipped rather than failing the block. The name is
                // compared as the whole character buffer, so it must equal CAHashName exactly.
                if (hashAnswer.Status == AMT_STATUS.SUCCESS && new string(hashAnswer.Name.Buffer).Equals(CAHashName)) {
                    //convert into string (StringBuilder)
                    byte[] Hash = hashAnswer.CertificateHash;
                    StringBuilder TestHash = new StringBuilder();
                    foreach (byte b in Hash) {
                        TestHash.Append(b.ToString());
                    }

                    // Decodes the input as hex pairs; for example, "0AFF" gives bytes 10 and 255.
                    // An odd-length string makes the last Substring throw, and that exception is
                    // not caught here.
                    var fileByteHash = new byte[CAHash.Length / 2];
                    for (int i = 0; i < CAHash.Length; i += 2) {
                        fileByteHash[i / 2] = Convert.ToByte(CAHash.Substring(i, 2), 16);
                    }

                    StringBuilder builder = new StringBuilder();
                    foreach (byte b in fileByteHash) {
                        builder.Append(b.ToString());
                    }
                    string convertedBytes = builder.ToString();

                    //Since there is not actual bit to tell us the size of the hash
                    String ActualInformedHash = TestHash.ToString().Trim().Substring(0, convertedBytes.Length);

                    logger.LogActionAndResult("fileHashDataFromBytes", convertedBytes);
                    logger.LogActionAndResult("amtHashData", ActualInformedHash);

                    if (convertedBytes == ActualInformedHash) {
                        logger.LogActionAndResult("Verifying correctness of CA hash", " passed successfully");
                        return true;
                    } else {
                        logger.LogActionAndResult("Verifying correctness of CA hash fail", "File certificate hash does not match AMT certificate hash");
                        return false;
                    }
                }
            }
            logger.LogActionAndResult("Verifying correctness of CA Hash fail", "could not find file certificate in AMT");
            return false;
        }
    }
}
