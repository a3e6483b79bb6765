/*
 * Joins StaticBeforeStrValInput, StrValInput and StaticAfterStrValInput into one string and reads
 * it as hex byte pairs. It then computes the SHA-256 of those bytes and writes the digest to
 * StrValOutput as 64 lowercase hex characters. The joined string replaces StrValInput itself, so
 * the property holds the combined text after Exec. An empty joined string fails the step before
 * hashing.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using Intel.PeTS.TDK;
using Utils.ResultsLog;



namespace PIGeneral
{
    [TestBlock(Name = "CalculateHash", Description = "Calculate Hash for specific string")]
    public class TBCalculateHash : StoppableTB, ITestBlock
    {        

       [PrepareDataAtRuntimeAttribute, Important]
        public string StaticBeforeStrValInput { get; set; }

        [PrepareDataAtRuntimeAttribute, Important]
        public string StaticAfterStrValInput { get; set; }

        [Important]
        public string StrValInput { get; set; }

        [PrepareDataAtRuntimeAttribute, Important]
        public string StrValOutput { get; set; }

  
        public bool Exec(ref IResultLogger logger)
        {
            // Null parts join as empty text; for example, "AB" + "01" + null gives "AB01".
            StrValInput = StaticBeforeStrValInput + StrValInput + StaticAfterStrValInput;

            if (string.IsNullOrEmpty(StrValInput))
            {
                logger.LogActionAndResult("Try to calculate hash256", "Failed, Parameter Input 'StrValInput' is null or empty");
                return false;
            }

            bool Res = true;
            logger.LogAction("Try to calculate hash256 for {0}", StrValInput); 

            // Every even index starts a two-character pair parsed in base 16, so "AB01" becomes
            // the bytes 0xAB and 0x01. An odd length or a non-hex character makes Substring or
            // Convert.ToByte throw, and no catch here stops the exception from leaving Exec.
            using (SHA256 algorithm = SHA256.Create())
            {
                //First, convert the string to byte array
                Byte[] bytes = Enumerable.Range(0, StrValInput.Length)
                     .Where(x => x % 2 == 0)
                     .Select(x => Convert.ToByte(StrValInput.Substring(x, 2), 16))
                     .ToArray();

                //Now calculate the Hash256 for the Byte array
                Byte[] hash = algorithm.ComputeHash(bytes);

                var sb = new StringBuilder();

                // "x2" gives two zero-padded lowercase digits per byte, so a 32-byte digest
                // becomes 64 characters.
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }

                StrValOutput = sb.ToString();

            }

            if (String.IsNullOrEmpty(StrValOutput))
            {
                Res = false;
                logger.LogResult("Failed, the output is Empty");
            }
            else
            {
                logger.LogResult("Passed, the output of hash 256 is {0}", StrValOutput);
            }

            return Res;          
        }       
    }
}
