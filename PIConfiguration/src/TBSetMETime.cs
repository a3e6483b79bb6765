/*
 * Reads the ME clock through the AMT time synchronization service over WS-Management, then sets it
 * to a new value. Exec opens one connection and builds a reference to the named service instance.
 * It calls GetLowAccuracyTimeSync to fetch Ta0, which is treated as Unix seconds, and hands Ta0 to
 * SetHighAccuracyTimeSync. That method works out the target time from NewTime or TimeOffset and
 * invokes SetHighAccuracyTimeSynch. The get must come first because its Ta0 is both the base of
 * the offset and a parameter of the set call.
 */
using System;
using System.Globalization;
using Amt;
using ConfigMe.DataStructure.Blocks;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIConfiguration
{
    [TestBlock(Name = "SetMETime", Description = "Set ME Time TestBlock")]
    internal class TBSetMETime : ITestBlock
    {
        /// <summary>Gets or sets the Configurations of MeBlock.</summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        /// <summary>Gets or sets the New Changed Time.</summary>
        public string NewTime { get; set; }
        /// <summary>Gets or sets the Time Offset to be Modified</summary>
        public string TimeOffset { get; set; }

        /// <summary>Execute the TestBlock.</summary>
        /// <param name="logger">Manages the result logging and user messages.</param>
        /// <returns>The test result: True if test passed; False if test failed.</returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Trying to get AMT_TimeSynchronizationService");
            IWsmanConnection amt = null;

            // There is no catch, so connection or invocation exceptions leave Exec. The finally
            // block still closes the connection if it was opened.
            try
            {
                amt = MEBlockExtension.GetWsmanConnection(ConfigMeBlock, null, false);
                IManagedReference timeSynchronizationServiceRef =
                    amt.NewReference(
                        CimClassesUtils.GetQueryString("AMT_TimeSynchronizationService", "Name='Intel(r) AMT Time Synchronization Service'"));
                logger.LogResult("Success");
                IWsmanItem ta0Item;
                // Ta0 is only valid when this returns true. On false the failure has already been
                // logged.
                if (!GetLowAccuracyTimeSync(logger, timeSynchronizationServiceRef, out ta0Item))
                    return false;

                return SetHighAccuracyTimeSync(logger, timeSynchronizationServiceRef, ta0Item);
            }
            finally
            {
                if (amt != null)
                    amt.Close();
            }
        }

        private bool SetHighAccuracyTimeSync(
            IResultLogger logger,
            IManagedReference timeSynchronizationServiceRef,
            IWsmanItem ta0)
        {
            // uint.Parse throws if Ta0 is not a non-negative whole number that fits in 32 bits.
            uint unixTime = uint.Parse(ta0.ToString());
            uint newTimeInSeconds;

            if (string.IsNullOrEmpty(NewTime))
            {
                // With no NewTime and no TimeOffset, the offset defaults to "100". TimeSpan.Parse
                // reads a bare integer as days, so this is 100 days, or 8,640,000 seconds.
                if (string.IsNullOrEmpty(this.TimeOffset))
                {
                    TimeOffset = "100";
                }
                TimeSpan timer = TimeSpan.Parse(this.TimeOffset);
                // checked makes an offset past uint.MaxValue, or a negative offset, throw
                // OverflowException instead of wrapping. For example, Ta0 = 1,000,000,000 with
                // TimeOffset "01:00:00" gives 1,000,003,600.
                newTimeInSeconds = checked(unixTime + (uint)timer.TotalSeconds);
            }
            else
            {
                // An explicit NewTime overrides TimeOffset completely. It is parsed with the
                // current culture's date format before being converted to Unix seconds.
                DateTime newTime = DateTime.Parse(NewTime, CultureInfo.CurrentCulture,
                    DateTimeStyles.AdjustToUniversal);
                newTimeInSeconds = DateTimeUtils.DateTimeToUnixTime(newTime);
            }
            uint newTimeInSeconds2 = newTimeInSeconds;

            logger.LogAction("Trying to get SetHighAccuracyTimeSynch");
            IManagedInstance setHighAccuracyTimeSynchInput =
                timeSynchronizationServiceRef.CreateMethodInput("SetHighAccuracyTimeSynch");
            setHighAccuracyTimeSynchInput.SetProperty("Ta0", ta0.ToString());
            setHighAccuracyTimeSynchInput.SetProperty("Tm1", newTimeInSeconds.ToString());
            // Tm1 and Tm2 are sent the same computed time.
            setHighAccuracyTimeSynchInput.SetProperty("Tm2", newTimeInSeconds2.ToString());

            // Only a ReturnValue of "0" counts as success. Any other code fails the block without
            // logging the code.
            if (!timeSynchronizationServiceRef.InvokeMethod(setHighAccuracyTimeSynchInput).GetProperty("ReturnValue").ToString().Equals("0"))
            {
                logger.LogResult("Failed to invoke SetHighAccuracyTimeSynch");
                return false;
            }

            logger.LogResult("Success");
            return true;
        }

        private bool GetLowAccuracyTimeSync(
            IResultLogger logger,
            IManagedReference timeSynchronizationServiceRef,
            out IWsmanItem ta0)
        {
            ta0 = null;
            IManagedInstance lowAccuracyTimeSynchInput =
                timeSynchronizationServiceRef.CreateMethodInput("GetLowAccuracyTimeSynch");
            logger.LogAction("Trying to get GetLowAccuracyTimeSynch");

            IManagedInstance getLowAccuracyTimeSynchOutput =
                timeSynchronizationServiceRef.InvokeMethod(lowAccuracyTimeSynchInput);
            IWsmanItem wsmanItem = getLowAccuracyTimeSynchOutput.GetProperty("ReturnValue");
            // A non-zero return code is logged and leaves ta0 null.
            if (!wsmanItem.ToString().Equals("0"))
            {
                logger.LogResult(string.Format("Failed Return value :{0}", wsmanItem.ToString()));
                return false;
            }
            ta0 = getLowAccuracyTimeSynchOutput.GetProperty("Ta0");
            // A success code with no Ta0 property is still treated as a failure.
            if (ta0 == null)
            {
                logger.LogResult("Unable to retrieve the LowTimeSync");
                return false;
            }

            logger.LogResult("Success");
            return true;
        }
    }
}
