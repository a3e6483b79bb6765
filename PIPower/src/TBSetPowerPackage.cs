/*
 * Sets the Intel ME power package on the SUT over an AMT connection, either to the PowerPackage
 * parameter or by flipping the package currently read from the device. Exec opens a connection,
 * reads the current package details, picks the target through one of two mapping helpers, writes
 * it back and stores the applied value in OutputPowerPackage. Each attempt opens a fresh
 * connection. Failed attempts are retried until Timeout elapses or an abort is pending.
 */
using System;
using Intel.Manageability;
using System.Threading;
using Utils.ResultsLog;
using Utils;
using Intel.Manageability.Exceptions;
using log4net;
using Intel.PeTS.TDK;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability.PowerPackages;
using PetsPowerDataStructure;
using Amt;
using Power;
using Utils.Exceptions;

namespace PIPower
{
    [TestBlock(Name="SetPowerPackage" , Description = "Toggle power package of Intel® ME")]
    public class TBSetPowerPackage : StoppableTB, ITestBlock
    {        
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSetPowerPackage));     
       
        private enum ResultID
        {
            PowerPackage = 0          
        }     

        /// <summary>
        /// Seconds. The value is stored but not read by Exec.
        /// </summary>
        private int _mePollingInterval = 10; // [sec.]
        private const int DEFAULT_TIMEOUT = 60000; // 60 sec.     
 
        public string OtherAddress { get; set; }

        [Obsolete("This parameter has no effect")]
        public bool IgnoreCommExceptions { get; set; }

        public PowerPackage PowerPackage { get; set; }

        public bool Toggle { get; set; }

        public bool UseWirelessAddress { get; set; }   

        public int MEPollingInterval 
        {
            get 
            {
                return _mePollingInterval;
            }
            set
            {
                _mePollingInterval = value;
            }
        }

        /// <summary>
        /// Milliseconds. Zero is replaced by DEFAULT_TIMEOUT when Exec starts.
        /// </summary>
        [StoppableTimeout]
        public int Timeout { get; set; }       

        [ConfigMember]
        public MeBlock ConfigMeBlock {get; set;}    

        /// <summary>
        /// Set only when an attempt succeeds. After a timeout or abort it keeps whatever value it
        /// held before.
        /// </summary>
        public PowerPackage OutputPowerPackage { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            IAMTInstance instance = null;
            // Despite the name, this holds a point in time. The elapsed time is compared in
            // milliseconds against Timeout.
            DateTime startTimeInMs = DateTime.Now;
            // Zero means the 60000 ms default. Because the property is overwritten, the default
            // persists on the instance.
            Timeout = Timeout == 0 ? DEFAULT_TIMEOUT : Timeout;
            TimeSpan pollingTime = new TimeSpan();

            // Each pass reconnects, rereads and resets the package. Any exception is logged and
            // retried until Timeout. There is no delay between attempts.
            while (!AbortPending)
            {
                try
                {                  
                    logger.LogActionAndResult("PowerPackage Parameter value", PowerPackage.ToString());
                    logger.LogActionAndResult("Toggle Power Package", Toggle.ToString());

                    if (!string.IsNullOrEmpty(OtherAddress))
                    {
                        _debugLog.InfoFormat("Other Address = {0} not empty", OtherAddress);
                        // OtherAddress takes precedence: the wireless connection is used only when
                        // OtherAddress is null or empty.
                        instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx(OtherAddress));
                    }
                    else if (UseWirelessAddress)
                    {
                        _debugLog.InfoFormat("Other Address = {0} is empty && UseWirelessAddress = {1}", OtherAddress, UseWirelessAddress);
                        // UseWirelessAddress is always true in this branch.
                        instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionWithWirelessEx(UseWirelessAddress));
                    }
                    else
                    {
                        _debugLog.InfoFormat("Other Address = {0} is empty && UseWirelessAddress = {1}", OtherAddress, UseWirelessAddress);
                        instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx());
                    }
                    logger.LogAction("Extracting the current Power Package");

                    // A connection or read failure here goes to the outer catch, which logs it and
                    // lets the loop try again.
                    var packageDetails = instance.PowerPackages.GetPowerPackage();
                    // The current inactivity timeout is carried over so that only the package
                    // itself changes.
                    var inactivityTimeout = packageDetails.InactivityTimeout;
                    SupportedSetPowerPackage SetPowerPackage;
                    if (Toggle)
                    {
                        var powerPolicy = packageDetails.PowerPackage;
                        // Toggle ignores the PowerPackage parameter. Any current value other than
                        // AC becomes AC.
                        SetPowerPackage = TogglePowerPolicy(powerPolicy);
                    }
                    else
                    {
                        SetPowerPackage = GetSuppoertedSetPowerPackage(PowerPackage);
                    }
                    // A toggle reports the package it applies; otherwise the parameter is reported.
                    var reportedPowerPackage = Toggle ? (PowerPackage)Enum.Parse(typeof(PowerPackage), SetPowerPackage.ToString()) : PowerPackage;

                    // This reports that reading the current package worked; the write result is
                    // logged later.
                    logger.LogResult("Success");
                    logger.LogAction("Setting Power Package to :{0}", SetPowerPackage.ToString());
                    var details = new PowerPackageDetails { InactivityTimeout = inactivityTimeout, PowerPackage = SetPowerPackage };
                    try
                    {
                        instance.PowerPackages.SetPowerPackage(details);
                    }
                    catch (PowerPackagesManageabilityException ex)
                    {
                        // Exceptions of any other type thrown by the write skip this handler and
                        // go straight to the outer catch.
                        _debugLog.Error(ex);
                        // Set power pack = AC raises an exception although the operation succeeds
                        if ((SetPowerPackage == SupportedSetPowerPackage.AC) && !PetsPowerProvider.CurrentProvider.IsSystemInState(PowerDataStructure.SystemState.S5))
                        {
                            // For example, with a target of AC and the provider reporting any
                            // state other than S5, the exception is taken as success. In S5, or
                            // for a DC target, it is rethrown and the attempt is retried.
                            logger.LogResult("Success Set {0}", SetPowerPackage);
                            OutputPowerPackage = reportedPowerPackage;
                            return true;
                        }
                        else 
                        {
                            throw;
                        }
                    }
             
                    logger.LogResult("Success");
                    OutputPowerPackage = reportedPowerPackage;
                    return true;

                }
                catch (Exception ex)
                {
                    // Execution then falls through to the timeout check, so the next attempt
                    // starts immediately.
                    ex.ReportUserAndDebugLog(_debugLog, logger, ex.Message);
                }
                finally
                {
                    // The instance is disposed on every attempt, including the early returns.
                    if (instance != null) instance.Dispose();
                }
                // Measured from the start of Exec across all attempts. With the 60000 ms default,
                // a new attempt begins as long as less than 60 seconds have passed, so the last
                // attempt can run past the limit.
                pollingTime = DateTime.Now - startTimeInMs;
                // Timeout is never 0 at this point, because it was defaulted at entry.
                if (Timeout != 0 && pollingTime.TotalMilliseconds >= Timeout)
                {
                    // The logged value is the elapsed time, even though the label says timeout.
                    logger.LogResult("Failed-Polling Timeout! (timeout: {0}) ", pollingTime.ToString());
                    break;
                }
            }
            // Reached after a timeout, or when an abort is pending, including one already pending
            // before the first attempt.
            return false;
        }

        /// <summary>
        /// Maps the package read from the device to its opposite. AC becomes DC, and every other
        /// read value, not only DC, becomes AC.
        /// </summary>
        private SupportedSetPowerPackage TogglePowerPolicy(SupportedGetPowerPackages powerPolicy)
        {
            if (powerPolicy == SupportedGetPowerPackages.AC)
            {
                return SupportedSetPowerPackage.DC;
            }
            return SupportedSetPowerPackage.AC;
        }

        /// <summary>
        /// Only AC maps to AC. Every other PowerPackage value, including Undefined-like values,
        /// maps to DC.
        /// </summary>
        private SupportedSetPowerPackage GetSuppoertedSetPowerPackage(PowerPackage powerPackage )
        { 
            if(powerPackage == PowerPackage.AC)
            {
                return SupportedSetPowerPackage.AC;
            }
            return SupportedSetPowerPackage.DC;
        }
    }
}
