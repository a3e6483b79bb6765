/*
 * Passes when a device's detection agrees with what the test expects. DnxDeviceName and TimeOut
 * are handed to a PIGeneral.TBCheckDriver, its Exec result is taken as whether the device was
 * found, and DetectDnxMode decides which outcome counts as success.
 */
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;

namespace PIUFS
{
    /// <summary>
    /// Check
    /// </summary>
    [TestBlock(Name = "CheckDnxMode", Description = "Check if it is expected detect Dnx Mode or not")]
    public class TBCheckDnxMode : ITestBlock
    {
        #region Properties

        /// <summary>
        /// Dnx device name on device manager
        /// </summary>
        public string DnxDeviceName { get; set; }

        /// <summary>
        /// Timeout to detect Dnx Mode
        /// </summary>
        public double TimeOut { get; set; }
        
        /// <summary>
        /// Shall detect Dnx Mode
        /// </summary>
        public bool DetectDnxMode { get; set; }
        #endregion


        #region Methods

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Check if console detect Dnx Mode", "Start");
            // An empty name fails before any driver check is created, so there is nothing to
            // dispose on that path.
            if (string.IsNullOrEmpty(DnxDeviceName))
            {
                logger.LogActionAndResult("Check if console detect Dnx Mode fail", "DnxDeviceName value is empty");            
                return false;
            }
            var tbCheckDriver = new PIGeneral.TBCheckDriver();
            // The finally block disposes the driver check on every return path, and also when its
            // Exec throws.
            try
            {
                tbCheckDriver.DeviceName = DnxDeviceName;
                tbCheckDriver.TimeOut = TimeOut;
                var isDnxModeDetected = tbCheckDriver.Exec(ref logger);
                // Either branch fails only on disagreement. Expected and found, or not expected
                // and not found, both reach the success line.
                if (DetectDnxMode)
                {
                    if (!isDnxModeDetected)
                    {
                        logger.LogActionAndResult("Check if console detect Dnx fail", "Console does not detect Dnx mode");
                        return false;
                    }
                }
                else
                {
                    if (isDnxModeDetected)
                    {
                        logger.LogActionAndResult("Check if console detect Dnx fail", "Console detect Dnx mode where it should not");
                        return false;
                    }
                }
                logger.LogActionAndResult("Check if console detect Dnx Mode Complete", "Success");
                return true;
            }
            finally
            {
                tbCheckDriver.Dispose();
            }
        }
        #endregion
    }
}
