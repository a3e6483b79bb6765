/*
 * Runs a PowerShell query for recent Kernel-boot provider events with id 27 and extracts the text
 * that follows "The boot type was". The step passes when that text contains the boot-type code
 * that matches Operation. A failed command, a mismatch or any exception gives false, and each is
 * logged. An Operation outside the three enum members throws, but that exception is caught and
 * logged as well.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "LastBootReason", Description = "Check last boot reason")]
    public class TBLastBootReason : StoppableTB, ITestBlock
    {
        public enum PowerOperation {Shutdown, Hybrid, Hibernate};

        /// <summary>
        /// Selects which boot-type code Exec expects: Shutdown expects 0x0, Hybrid 0x1 and
        /// Hibernate 0x2.
        /// </summary>
        public PowerOperation Operation { get; set; }

        private const string PATH = "C:\\Windows\\System32\\WindowsPowerShell\\v1.0";
        private const string COMMAND = "PowerShell.exe";
        /// <summary>
        /// Reads at most the last 10 Kernel-boot events and keeps only those whose id matches '27'
        /// through -like. If none of those 10 has that id, the output carries no boot-type line.
        /// </summary>
        private const string ARGUMENTS = "Get-WinEvent -ProviderName Microsoft-Windows-Kernel-boot -MaxEvents 10 | Where-Object {$_.id -like '27'}";
        private const string LASTBOOT = "The boot type was";
        private const string SHUTDOWNTYPE = "0x0";
        private const string HYBRIDTYPE = "0x1";
        private const string HIBERNATETYPE = "0x2";

        public bool Exec(ref IResultLogger logger)
        {
            bool res = false;
            ParseString objParseCommandOutput = new ParseString();
            try
            {
                logger.LogAction("Run command {0}, with arguments {1} , path {2} ", COMMAND, ARGUMENTS, PATH);
                string strOutput;
                string strError;
                bool commandSucceeded = false;
                using (CMD objCMD = new CMD())
                {
                    // The CMD object is disposed right after the call; only the success flag and
                    // the captured output and error text are used afterwards.
                    commandSucceeded = objCMD.RunCommandLine(PATH, COMMAND, ARGUMENTS, -1, out strOutput, out strError);
                }
                if (commandSucceeded)
                {
                    // parseInfoOutput gets the whole command output together with the LASTBOOT
                    // marker, and its return value is what gets logged and matched below.
                    string lastBootReason = objParseCommandOutput.parseInfoOutput(strOutput, LASTBOOT); 

                    logger.LogResult("Command Output: {0}", lastBootReason);
                    switch (Operation)
                    {
                        case PowerOperation.Hibernate:
                            {
                                logger.LogAction("Expected last boot type is {0}", HIBERNATETYPE);
                                // The check is a substring test on the parsed text, not an exact
                                // compare; for example, a parsed value of "0x2" passes only in the
                                // Hibernate case.
                                if (lastBootReason.Contains(HIBERNATETYPE))
                                {
                                    res = true;
                                }
                                break;
                            }
                        case PowerOperation.Hybrid:
                            {
                                logger.LogAction("Expected last boot type is {0}", HYBRIDTYPE);
                                if (lastBootReason.Contains(HYBRIDTYPE))
                                {
                                    res = true;
                                }
                                break;
                            }
                        case PowerOperation.Shutdown:
                            {
                                logger.LogAction("Expected last boot type is {0}", SHUTDOWNTYPE);
                                if (lastBootReason.Contains(SHUTDOWNTYPE))
                                {
                                    res = true;
                                }
                                break;
                            }
                        default:
                            // Reached only for a value cast outside the three named members. The
                            // throw lands in the catch below, which logs it and returns false.
                            throw new InvalidOperationException(string.Format("Uknown operation {0}", Operation));
                    }
                    if (res)
                    {
                        logger.LogResult("Done, last boot type is {0}", lastBootReason);
                        return true;
                    }
                    else
                    {
                        logger.LogResult("Failed, last boot type is {0}", lastBootReason);
                        return false;
                    }
                }
                else
                {
                    logger.LogResult("Failed executing command: {0}", strError);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try ends here; it is logged, and the method
                // falls through to return false.
                logger.LogResult("Failed: {0}", ex.Message);
            }
            return false;
        }
    }
}
