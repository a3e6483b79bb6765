using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ConfigTxe.DataStructures.Entities;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils;
using Utils.ResultsLog;
using Utils.Wmi;

namespace PITxe
{
    [TestBlock(Name = "VerifyS0ixStatus", Description = @"Verify S0ix Status.", Manual = false)]
    class TbVerifyS0ixStatus : StoppableTB, ITestBlock
    {
        #region Class members

        private const int DEFAULT_TIMEOUT = 300000;
        private const int DEFAULT_POLLING_INTERVAL = 2000;

        private TxeEntity _configTxeEntity;
        //_synchronous and the associated property control how enthusiastic the CMD.cs object
        //should be in waiting for the result of the tool. Default is true.
        private bool _synchronous = true;
        private int _waitTimeOut = -1;
        #endregion

        #region Properties
        public string S0ixState { get; set; }

        //is tool specific, tool refuses to run below a certain amount of time.
        [StoppableTimeout]
        public int Timeout { get; set; }

        //how often should we poll for the results of the tool? 
        public int PollingInterval { get; set; }

        //we need a location where we agent can find the tooling.
        public string Path { get; set; }

        //command is preferable to be e.g. RunS0ixTool.cmd
        //or similar.
        public string Command { get; set; }  //command to run --- pointer to exe or a script to run or ...
        //Arguments, as required. Used for Linux runs, i.e. including the mask e.g.
        public string Arguments { get; set; }

        //CommandFor64 is the same as command, except for 64-bit OSs
        public string CommandFor64 { get; set; }

        //ArgumentsFor64 is the same as arguments, except for 64-bit OSs
        public string ArgumentsFor64 { get; set; }

        //tool may dump verbose output in a file for analysis; what is the path for that?
        public string OutputFile { get; set; }

        //what gets returned to stdout when the program is done
        public string StdOutput { get; set; }

        //what gets returned to stderr when the program is done
        public string ErrOutput { get; set; }

        //whether to process one tool and wait until it's done or else process (in parallel) multiple tools?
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

        public int WaitTimeOut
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
        /// The TXE config
        /// </summary>
        [ConfigMember]
        public TxeEntity ConfigTxeEntity
        {
            get
            {
                return _configTxeEntity;
            }
            set
            {
                _configTxeEntity = value;
            }

        }

        #endregion

        #region Constructor
        public TbVerifyS0ixStatus()
        {
            Timeout = DEFAULT_TIMEOUT;
            PollingInterval = DEFAULT_POLLING_INTERVAL;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The est step execute using local aegnt
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult(@"Timeout", $@"{Timeout} ms");

            DateTime startTime = DateTime.Now;
            TimeSpan totalTime = DateTime.Now - startTime;

            #region polling for S0ix state
            bool res = true;
            var s0StateResult = new Tuple<string, decimal>(string.Empty, decimal.Zero);
            // Keeps the log to a single line no matter how many polling runs there are.
            bool isPrint = true;  //Print stuff only first time around the lupe
            string residencyLogFile = string.Empty;
            //In case of fail to evaluate, if S0ixResidency.log created in PITxe\bin\ directory, 
            //sets fullpath of S0ixResidency.log (residencyLogFile) parameter to delete the log file for next iteration.

            while (res && !AbortPending)
            {
                using (var cmd = new CMD(_synchronous, OutputFile, null))
                {
                    // Elapsed time is taken before each run, so a run that starts just before
                    // Timeout still gets its result checked.
                    totalTime = DateTime.Now - startTime;
                    cmd.RunCommandLine(Path, Command, Arguments, WaitTimeOut, out string stdOutput, out string errOutput);

                    StdOutput = stdOutput;
                    ErrOutput = errOutput;
                    if (isPrint)
                    {
                        isPrint = false;
                        logger.LogActionAndResult("Run S0ixTool to Get S0ix State", "command run completed ");
                    }
                    // The state with the highest residency percentage is compared. With no
                    // entries, an empty state with zero residency is used instead.
                    s0StateResult = ParsingToolResult().OrderByDescending(x => x.Item2).FirstOrDefault()
                        ?? new Tuple<string, decimal>(string.Empty, decimal.Zero);

                    if (s0StateResult.Item1.Equals(S0ixState, StringComparison.InvariantCultureIgnoreCase))
                    {
                        res = true;
                        break;
                    }
                    else if ((totalTime.TotalMilliseconds >= Timeout))
                    {
                        logger.LogAction("Verify system is in {0}", S0ixState);
                        logger.LogResult($@"Polling timeout. system is in {s0StateResult.Item1}, {s0StateResult.Item2}% of total time");
                        res = false;
                        return res;
                    }
                }
            }
            #endregion

            #region Delete S0ixResidency.log
            if (!string.IsNullOrEmpty(Path))
            {
                //command.Path is add relative path, change and construct fullpath for file.
                if (Path != System.IO.Path.GetFullPath(Path))
                {
                    // Plain string concatenation with no separator, e.g. "C:\app" + "\tools" gives
                    // "C:\app\tools". This relies on Path starting with a backslash.
                    residencyLogFile =System.IO.Path.Combine(GetDirectoryName(Assembly.GetEntryAssembly().Location) + Path,
                        "S0ixResidency.log");
                }
                //file exist? delete it
                if (File.Exists(residencyLogFile))
                {
                    // A failed delete is logged but does not fail the step.
                    try
                    {
                        File.Delete(residencyLogFile);
                    }
                    catch (Exception)
                    {
                        logger.LogActionAndResult("Delete S0ixResidency.log",
                            $"Error while trying to delete S0ixResidency.log");
                    }
                }
            }
            #endregion

            logger.LogAction("Verify system is in {0}", S0ixState);
            logger.LogResult($@"Pass: system is in {s0StateResult.Item1}, {s0StateResult.Item2}% of total time ");
            logger.LogAction($@"Polling Time to get to this State");
            logger.LogResult($@"{totalTime.TotalMilliseconds} ms");
            return res;
        }

        /// <summary>
        /// ParsingToolResult
        /// </summary>
        /// <returns></returns>
        private List<Tuple<string, decimal>> ParsingToolResult()
        {
            // Split string with delimiters in disjointed tokens
            string[] lines = StdOutput.Split(';');
            //"S0IX print" ; From Tool Output: Key and Value s0ix state
            List<string> s0ixState = new List<string>();
            //"S0IX print" : From Tool Output: Value residency percentage, the decimal number before % sign
            List<string> s0ixResidencyPercentages = new List<string>();
            foreach (var item in lines)
            {
                //Gets State
                if ((item).Contains("s0"))
                {
                    s0ixState.Add(item.Trim());
                }
                //Gets Time in percentage 
                if ((item).Contains("%"))
                {
                    s0ixResidencyPercentages.Add(item.Trim('%', ' '));
                }
            }
            //Build a List of of Tuples 
            List<Tuple<string, decimal>> tps = new List<Tuple<string, decimal>>();
            // Each percentage i is paired with state i+1, so the first "s0" token is skipped as a
            // header. There must be one more state token than percentage tokens, or the index goes
            // out of range.
            for (int i = 0; i < s0ixResidencyPercentages.Count; i++)
            {
                // Convert.ToDecimal uses the current culture, so a decimal separator that differs
                // from the tool output throws FormatException.
                tps.Add(new Tuple<string, decimal>(s0ixState[i + 1], Convert.ToDecimal(s0ixResidencyPercentages[i])));
            }

            return tps;
        }

        /// <summary>
        /// The method retrieves the Os bit information from the actual remote machine.
        /// </summary>
        private string GetAndUpdateOsBits()
        {
            var remoteProxy = new PETSServicesClient(ConfigTxeEntity);
            string OsBits = string.Empty;

            remoteProxy.Using((IWmi proxy) =>
            {
                WMIInfoParser WMIinfo = new WMIInfoParser(proxy);
                // Also writes OsBits back into the shared config entity.
                OsBits = ConfigTxeEntity.SystemBlock.OsData.OsBits = WMIinfo.OsBits;
            });

            return OsBits;
        }


        #endregion

        #region helper funcs
        /// <summary>
        /// Trim the filename
        /// </summary>
        /// <returns></returns>
        private static string GetDirectoryName(string fileName)
        {
            try
            {
                // Returns everything before the last backslash, e.g. "C:\app\run.exe" gives
                // "C:\app". If there is no backslash, LastIndexOf is -1, Substring throws, and an
                // empty string is returned.
                return fileName.Substring(0, fileName.LastIndexOf('\\'));
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
