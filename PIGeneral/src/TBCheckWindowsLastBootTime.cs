using Intel.PeTS.TDK;
using System;
using System.Management;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Get and Store and SUT's Windows Last Boot Time , or compare it before and after Power State transition
    /// 
    /// Comparing function: compare the SUT’s Windows Last Boot Time before and after Power State transition  
    /// it is been used after system done with its Power State transition
    /// current Last Boot Time after power state transition loaded automatically by the function
    /// </summary>
    [TestBlock(
        Name = "CheckWindowsLastBootTime",
        Description = "Check Windows Last Boot Time")]
    class TBCheckWindowsLastBootTime : ITestBlock
    {
        #region Members
        /// <summary>
        /// Gets and Stores last boot time as string var
        /// </summary>
        public string WindowsLastBootTime
        {
            get
            {
                return _windowsLastBootTime;
            }
            set
            {
                _windowsLastBootTime = value;
            }
        }
        private string _currentwindowsLastBootTime = String.Empty;
        private string _windowsLastBootTime = String.Empty;

        /// <summary>
        /// Set if you want to compare dates , meaning this test block will not store the current time
        /// instead it will compare to the active (probably last) boot time 
        /// </summary>
        public bool CompareResults { get; set; }
        public enum Operation
        {
            None,
            NotEqual
        }
        public Operation CompareOperation { get; set; }

        public enum PowerOper { S3, Reset };
        public PowerOper PowerOperation { get; set; }
        #endregion Members

        /// <summary>
        /// This function Store the last boot time or compare it base on the input properties that been set before executing the test blocks
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Several rows may come back; the last one read wins.
            using (var Searcher = new ManagementObjectSearcher("SELECT LastBootUpTime FROM Win32_OperatingSystem WHERE Primary='true'"))
            {
                DateTime parsedTime = default(DateTime);

                foreach (var operatingSystem in Searcher.Get())
                {
                    parsedTime = ManagementDateTimeConverter.ToDateTime(((ManagementObject)operatingSystem).Properties["LastBootUpTime"].Value.ToString());
                }

                // A default DateTime here means no row was returned, so there is nothing to store
                // or compare.
                if (parsedTime != default(DateTime))
                {
                    string rBootTime = parsedTime.ToString();

                    // In compare mode the stored WindowsLastBootTime must already hold the value
                    // saved by an earlier run of this block in store mode.
                    if (CompareResults == true)
                    {
                        _currentwindowsLastBootTime = rBootTime;
                        logger.LogActionAndResult($"Windows Boot Time before {PowerOperation}:", WindowsLastBootTime.ToString());
                        logger.LogActionAndResult($"Windows Boot Time after {PowerOperation}:", rBootTime);
                        // The difference is absolute whole seconds, and -1 means a parse failure.
                        // Both times are round-tripped through strings, so precision below one
                        // second is lost.
                        int timeDifferenceBetweenBoots = ComparreDatesWithOffset(WindowsLastBootTime, rBootTime);
                        if (timeDifferenceBetweenBoots == -1)
                        {
                            logger.LogActionAndResult("Getting last boot time", $"Failed to parse DateTime");
                            return false;
                        }
                        logger.LogActionAndResult("Getting last boot time", $"Time difference betweeen boot times: {timeDifferenceBetweenBoots} Sec");

                        if (this.CompareOperation == Operation.NotEqual)
                        {
                            // Anything up to 5 seconds counts as the same boot time, so a reboot
                            // must move it by at least 6 seconds to count as different.
                            if (timeDifferenceBetweenBoots > 5)
                            {
                                logger.LogActionAndResult(
                                    $"Verifying boot time is NOT the same when resuming from {PowerOperation}",
                                    $"Success. Boot time before and after {PowerOperation} is NOT the same");
                                return true;
                            }
                            logger.LogActionAndResult(
                                    $"Verifying boot time is NOT the same when resuming from {PowerOperation}",
                                    $"Failed. Boot time before and after {PowerOperation} is the same");
                            return false;
                        }

                        // The default operation (None) expects the boot time to be unchanged, as
                        // when resuming from S3.
                        if (timeDifferenceBetweenBoots <= 5)
                        {
                            logger.LogActionAndResult(
                                $"Verifying boot time is the same when resuming from {PowerOperation} ",
                                $"Success. Boot time before and after {PowerOperation} is {rBootTime}");
                            return true;
                        }
                        logger.LogActionAndResult(
                            $"Verifying boot time is the same when resuming from {PowerOperation} ",
                            $"Failed. Boot time before and after {PowerOperation} is not the same");

                        return false;
                    }
                    else
                    {
                        // Store mode only records the time for a later compare run and always
                        // passes.
                        WindowsLastBootTime = rBootTime;
                        logger.LogActionAndResult("Windows Last Boot Time:", rBootTime);
                        return true;
                    }
                }
                logger.LogActionAndResult("Getting last boot time", $"Failed, Last boot time is NOT available");
                return false;
            }
        }

        /// <summary>
        /// compare if the last boot time stored is different then the current boot time readed to the SUT
        /// base on the Power State transition
        /// </summary>
        /// <param name="lastBootTime"></param>
        /// <param name="currentBootTime"></param>
        /// <returns></returns>
        public int ComparreDatesWithOffset(string lastBootTime, string currentBootTime)
        {
            DateTime parsedCurrentDateTime = new DateTime();
            DateTime parsedLastBootTime = new DateTime();
            bool sucessParsingCurrentTime = DateTime.TryParse(currentBootTime, out parsedCurrentDateTime);
            bool sucessParsingLastBootTime = DateTime.TryParse(lastBootTime, out parsedLastBootTime);
            if (sucessParsingCurrentTime && sucessParsingLastBootTime)
            {
                return Math.Abs((int)parsedCurrentDateTime.Subtract(parsedLastBootTime).TotalSeconds);
            }
            return -1;

        }
    }
}
