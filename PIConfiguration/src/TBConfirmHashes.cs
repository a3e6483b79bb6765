/*
 * Shows the OEM-enabled hashes to the user and asks whether they are correct. HashCount and
 * EnabledHashes are set as inputs before Exec runs. Exec parses the packed EnabledHashes text into
 * a name, a hash and a default flag for each entry, builds a readable listing, logs it and opens a
 * yes/no dialog. Any exception, including those raised for missing input, is reported through
 * ReportUserAndDebugLog and yields false.
 */
using log4net;
using Utils.ResultsLog;
using System;
using System.Text;
using Utils;
using Utils.Exceptions;
using lanmeNia;
using static log4net.LogManager;

namespace PIConfiguration {
    [Intel.PeTS.TDK.TestBlockAttribute(Name = "ConfirmHashes", Description = "Ask the user to confirm the hash's correctness")]
    public class TBConfirmHashes : Intel.PeTS.TDK.ITestBlock {
        private static readonly ILog _debugLog = GetLogger(typeof(TBConfirmHashes));


        /// <summary>
        /// A value of -1 marks the count as not supplied. Exec treats any negative value as missing
        /// input.
        /// </summary>
        private int _hashCount = -1;
        public int HashCount { get { return _hashCount; } set { _hashCount = value; } }
        public string EnabledHashes { get; set; }

        public bool Exec(ref IResultLogger logger) {
            try {
                if (HashCount  < 0) {
                    throw new Exception("Get number of enabled hashes from inputResults file");
                }

                // A zero count passes without reading EnabledHashes or asking the user.
                if (HashCount == 0) {
                    logger.LogActionAndResult("Get number of enabled hashes defined by the OEM", " Succeeded. There are 0 enabled hashes defined by the OEM, and therefore nothing to display.");
                    return true;
                }

                if (string.IsNullOrEmpty(EnabledHashes)) {
                    throw new Exception("Get EnabledHashes from inputResults file");
                }

                var hashSeparator = new string[1] { "-hash-name-" };
                var fieldSeparators = new string[3] { "-name", "-hash", "-default" };
                StringBuilder hashesDataSB = new StringBuilder();
                var EnabledHashesSplit = EnabledHashes.TrimStart().Split(hashSeparator, StringSplitOptions.None);
                // Only the text before the first "-hash-name-" is used. Splitting it on the field
                // markers puts whatever precedes the first marker at index 0. Each entry's name,
                // hash and default flag then sit at i*3+1, i*3+2 and i*3+3.
                var hashesInfo = EnabledHashesSplit[0].Trim().Split(fieldSeparators, StringSplitOptions.None);

                //Fill hashesDataSB with all the hashes data
                for (int i = 0; i< HashCount; i++) {
                    hashesDataSB.Append("\n"+hashesInfo[i*3+1]);
                    if (hashesInfo[i * 3 + 3].Contains("True")) {
                        hashesDataSB.Append(" (Default)");
                    }
                    hashesDataSB.AppendLine();
                    // Skips the first character of the hash field and prints ten 4-character
                    // groups joined by dashes. For example, one space plus 40 hex digits becomes
                    // "XXXX-XXXX-...-XXXX". A field shorter than 41 characters makes Substring
                    // throw.
                    for (int j = 1; j < 40; j += 4) {
                        hashesDataSB.Append(hashesInfo[i*3 + 2].Substring(j, 4));
                        if (j < 36)
                            hashesDataSB.Append("-");
                    }
                    hashesDataSB.AppendLine();
                }
                var hashesDataString = "\nAre they correct?";

                logger.LogActionAndResult("Get list of OEM enabled hashes", hashesDataSB.ToString());


                var response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoQuestion, "Please confirm that the following hashes are correct:\n" + hashesDataSB + hashesDataString);
                if (response == DialogResponse.Yes) {
                    logger.LogActionAndResult("Confirm enabled hashes", "passed successfully");
                    return true;
                } else {
                    logger.LogActionAndResult("Confirm enabled hashes", " failed");
                    return false;
                }
            } catch (Exception ex) {
                ex.ReportUserAndDebugLog(_debugLog, logger);
                return false;
            }
        }
    }
}
