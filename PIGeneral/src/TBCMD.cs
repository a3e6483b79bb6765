/*
 * Runs an external command line as a test step, optionally retrying it until it passes, and checks
 * the result against user expectations. Exec opens one Utils.CMD for the whole step and loops over
 * attempts. On each pass it may switch to the 64-bit command and arguments after querying the
 * target's OS bitness over the remote WMI client. It then runs the command, stores the outputs in
 * the verdict properties and, for synchronous runs, verifies them through CheckParamsFromUser.
 * GetAndUpdateOsBits writes the bitness into the shared ConfigSystemEntity, and the loop ends on
 * success, after PullingNumberOfTimes attempts, or when an abort is pending.
 */
using log4net;
using System;
using Intel.PeTS.TDK;
using RemoteUtils;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.ServiceProcess;
using System.IO;
using System.Management;
using Utils.ResultsLog;
using Utils;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Blocks;
using System.Windows.Forms;
using System.Security;
using BurnUtils;

namespace PIGeneral
{
    [TestBlock(Name = "CMD", Description = "Run a given command  and spoecified set of arguments.")]
    public class TBCMD : StoppableTB, ITestBlock
    {

        #region Test Block Members

        #region Configuration Members

        public string Path { get; set; }

        public string Command { get; set; }

        public string Arguments { get; set; }

        /// <summary>
        /// Used instead of Command when either 64-bit property is set and the queried OS bits text
        /// contains "64"; leave it null to keep Command.
        /// </summary>
        public string CommandFor64 { get; set; }

        /// <summary>
        /// Same rule as CommandFor64, applied independently, so only the arguments can be switched
        /// while the command stays the same.
        /// </summary>
        public string ArgumentsFor64 { get; set; }



        /// <summary>
        /// ExpectedOutputRegEx, ExpectedOutput and ExpectedExitCode reach the Utils.CMD verify
        /// calls only after a synchronous run whose RunCommandLine call returned true.
        /// </summary>
        public string ExpectedOutputRegEx { get; set; }
        public string ExpectedOutput { get; set; }

        /// <summary>
        /// Starts at Int32.MinValue and is passed to VerifyExitCode unchanged when no exit code is
        /// configured.
        /// </summary>
        private int _exitcode = Int32.MinValue;
        public int ExpectedExitCode { get { return _exitcode; } set { _exitcode = value; } }

        public bool Verbose { get; set; }
        #endregion

        #region Verdict Members
        /// <summary>
        /// StdOutput and ErrOutput are overwritten on each attempt, and ExitCode is filled once
        /// after the loop, so all three reflect the last attempt only.
        /// </summary>
        public string ExitCode { get; set; }
        public string OutputFile { get; set; }
        public string StdOutput { get; set; }
        public string ErrOutput { get; set; }
        #endregion

        #region Advanced Configuration Members
        /// <summary>
        /// When false, the RunCommandLine result alone decides the step, because the expectations
        /// are not verified.
        /// </summary>
        private bool _synchronous = true;
        public bool Synchronous
        {
            get
            {
                return _synchronous;
            }
            set
            {
                _synchronous = value;
            }
        }


        /// <summary>
        /// Cast to int and passed to RunCommandLine; the fraction is dropped, e.g. 1500.7 becomes
        /// 1500.
        /// </summary>
        private double _waitTimeOut = -1;
        public double WaitTimeOut
        {
            get
            {
                return _waitTimeOut;
            }
            set
            {
                _waitTimeOut = value;
            }
        }


        /// <summary>
        /// Handed to the Utils.CMD constructor, so the same stdin text is fixed for every attempt
        /// of one Exec.
        /// </summary>
        private string _stdin = "";
        public string Stdin
        {
            get
            {
                return _stdin;
            }
            set
            {
                _stdin = value;
            }
        }

        

        #endregion

        #region Pulling mechanism 

        /// <summary>
        /// When set, per-attempt logging and verbose output are suppressed, and one summary entry
        /// is written after the loop instead.
        /// </summary>
        public bool PullingReducedLogMessages { get; set; }

        /// <summary>
        /// Upper bound on attempts; a value of 1 or less still runs the command once because the
        /// loop is a do-while.
        /// </summary>
        private int _pullingTimes = 1;
        public int PullingNumberOfTimes
        {
            get
            {
                return _pullingTimes;
            }
            set
            {
                _pullingTimes = value;
            }
        }

        /// <summary>
        /// Delay in milliseconds between failed attempts; it is cast to int when waiting.
        /// </summary>
        private double _pullingDelayTime = 1000.0 * 60.0;            // default 1 minute
        public double PullingDelayTime
        {
            get
            {
                return _pullingDelayTime;
            }
            set
            {
                _pullingDelayTime = value;

            }
        }
        #endregion

        #endregion
        #region System Blocks and Entities
        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

        #endregion
        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            // One CMD instance, with its synchronous mode, output file and stdin, serves every
            // retry and is disposed when the step ends.
            using (Utils.CMD cmd = new Utils.CMD(Synchronous, OutputFile, Stdin))
            {
                string stdOut; string stdErr;


                // The local copies start as the 32-bit values; once a pass switches them to the
                // 64-bit values, they stay switched for the later passes.
                string _command = this.Command;
                string _arguments = this.Arguments;


                int pullingCount = 0;
                bool bRes = false;
                do
                {

                    // The OS is queried again on every attempt, but only when a 64-bit command or
                    // 64-bit arguments are configured.
                    if ((CommandFor64 != null) || (ArgumentsFor64 != null))
                    {
                        // see if this is x64 os and if so, use the x64 version of command and arguments
                        logger.LogAction("Trying to find the OS bits", new object[0]);
                        try{
                            GetAndUpdateOsBits();
                            logger.LogResult("OS bits: " + this.ConfigSystemEntity.SystemBlock.OsData.OsBits);
                            // This is a substring test on the reported bits: e.g. "64-bit" selects
                            // the 64-bit values, and any other text keeps the current ones.
                            if (ConfigSystemEntity.SystemBlock.OsData.OsBits.Contains("64"))
                            {
                                if (CommandFor64 != null) 
                                {
                                    _command = CommandFor64;
                                }

                                if (ArgumentsFor64 != null)
                                {
                                    _arguments = ArgumentsFor64;
                                }
                            }
                        }

                        catch (Exception)
                        {
                            // A failed remote query does not fail the step; the pass continues
                            // with the command and arguments it already holds.
                            logger.LogResult("Error while trying to get the OS bits. Command and Arguments will be as for x86 OS bits");
                        }
           
                    }


                    #region Performing Command
                    if (!PullingReducedLogMessages)
                    {
                        logger.LogAction((pullingCount + 1).ToString() + ") " + "Performing Command");
                    }
                    // bRes starts from RunCommandLine's success flag. stdOut and stdErr are
                    // assigned here on every pass, which is what lets stdOut be read after the
                    // loop.
                    bRes = cmd.RunCommandLine(Path, _command, _arguments, (int)WaitTimeOut, out stdOut, out stdErr);
                    StdOutput = stdOut;
                    ErrOutput = stdErr;
                    #region Command Results
                    if (Synchronous == false)
                    {
                        if (!PullingReducedLogMessages)
                        {
                            logger.LogResult("Asynchronous command run completed ");
                        }
                    }
                    else
                    {
                        if (!PullingReducedLogMessages)
                        {
                            logger.LogResult("Synchronous command run completed " + " (Exit Code {0})", cmd.ExitCode);
                        }

                        // Expectations are checked only when the run itself succeeded, so a failed
                        // run never becomes a pass.
                        if (bRes)
                        {
                            bRes = CheckParamsFromUser(ref logger);
                        }
                    }
                    #endregion

                    #region Verbose Output
                    if (Verbose && (!PullingReducedLogMessages))
                    {
                        // The placeholder replaces stdOut only for this log line; StdOutput
                        // already holds the real text.
                        if (String.IsNullOrEmpty(stdOut) || (String.IsNullOrWhiteSpace(stdOut)))
                        {
                            stdOut = "There is no output";
                        }

                        logger.LogActionAndResult("Standard ExpectedOutput", stdOut);
                    }

                    // Error output is logged whenever it is present, even when reduced pulling
                    // logs are on.
                    if (!(string.IsNullOrEmpty(ErrOutput)))
                    {
                        logger.LogActionAndResult("Output", ErrOutput);
                    }
                    #endregion

                    pullingCount++;
                    // Waits only if another attempt will follow. With 3 attempts that all fail,
                    // the command runs 3 times with 2 delays; a pass on the first attempt causes
                    // no delay.
                    if ((pullingCount < PullingNumberOfTimes) && (!bRes))
                    {
                        this.Wait((int)PullingDelayTime);
                    }
                    #endregion

                } while ((pullingCount < PullingNumberOfTimes) && (!bRes) && (!AbortPending));

                #region More logs for pulling mechanism
                if (PullingReducedLogMessages)
                {
                    // Reports the attempt count and the delay in seconds, e.g. 60000 ms is shown
                    // as 60; stdOut is the last attempt's raw output.
                    logger.LogActionAndResult(String.Format("Command was performed {0} Times with delay of {1} seconds between the times", pullingCount, (PullingDelayTime)/(1000.0)),
                        "The last output is: " + stdOut
                        );
                }
                #endregion
                ExitCode = cmd.ExitCode.ToString();
                return bRes;
            }
        }




        /// <summary>
        /// Checks run in the order regex, exact output, exit code, and the first failure stops the
        /// rest, so later mismatches are not evaluated.
        /// </summary>
        private bool CheckParamsFromUser(ref IResultLogger logger)
        {
            if (Utils.CMD.VerifyOutputbyRegex(ExpectedOutputRegEx, ref logger)
                           &&
                           Utils.CMD.VerifyOutput(ExpectedOutput, ref logger)
                           &&
                           Utils.CMD.VerifyExitCode(ExpectedExitCode, ref logger))
            {
                return true;
            }


            return false;

        }

        /// <summary>
        /// Queries the OS bits through a remote WMI proxy built from ConfigSystemEntity, stores
        /// them in its SystemBlock.OsData and returns them. Exec reads the stored copy rather than
        /// the return value.
        /// </summary>
        string GetAndUpdateOsBits() 
        {
            PETSServicesClient remote = new PETSServicesClient(ConfigSystemEntity);
            string osBits = String.Empty;
            remote.Using(
                     delegate(Utils.Wmi.IWmi proxy)
                     {
                         osBits = new Utils.Wmi.WMIInfoParser(proxy).OsBits;
                     });

            ConfigSystemEntity.SystemBlock.OsData.OsBits = osBits;
            return osBits;
        }

    }
}
