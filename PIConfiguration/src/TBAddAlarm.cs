/*
 * Schedules one alarm-clock entry on the ME through an AMT instance opened from the ME block's
 * connection and disposed when Exec ends. Exec first gets the start time from CalcStartTime. It
 * then builds a recurring alarm when Interval is set, using CalcInterval, or a one-time alarm with
 * a delete option otherwise, and submits it as a one-element list. Missing or unparsable
 * parameters are logged and then raise an exception, so Exec returns true only after every step
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.AlarmClock;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;

namespace PIConfiguration
{
  /// <summary>
  /// TB to Add Alarm Clock
  /// </summary>
  [TestBlock(Name = "AddAlarm", Description = "Add Alarm Clock TestBlock")]
  class TBAddAlarm : ITestBlock
    {
        public string AlarmName { get; set; }

        /// <summary>
        /// A TimeSpan string added to the ME network time; when it is non-empty it takes precedence
        /// over StartTime, e.g. "00:10:00" starts the alarm ten minutes after the ME clock.
        /// </summary>
        public string RelativeStartTime { get; set; }
        public string StartTime { get; set; }

        /// <summary>
        /// When this is non-empty the alarm recurs at this TimeSpan and DeleteOnCompletion is not
        /// read.
        /// </summary>
        public string Interval { get; set; }

        /// <summary>
        /// Indicates whether alarm would be deleted on alarm completion; only relevant for one time alarm.
        /// </summary>
        public bool DeleteOnCompletion { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
       

        public bool Exec(ref IResultLogger logger)
        {
            using (var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
               
                // 1) Create and calculates appropriate start time
                DateTime startTime = CalcStartTime(logger, amt);

                // A start derived from RelativeStartTime and the ME network time is tagged UTC,
                // while an absolute StartTime is tagged with this machine's local time zone.
                TimeZoneInfo startTimeZone = String.IsNullOrEmpty(RelativeStartTime) ? TimeZoneInfo.Local : TimeZoneInfo.Utc;

                // 2) Create new alarm clock running once or recurring
                OptionalAlarm alarm;
                AlarmClockList newAlarm;

                // The recurring and one-time alarms use different OptionalAlarm constructors: one
                // takes the interval and the other takes the delete option.
                if (!String.IsNullOrEmpty(Interval))
                {
                    // interval
                    TimeSpan alarmInterval = CalcInterval(logger);

                    logger.LogAction("Create a new recurring alarm, starting at {0}, with interval {1}", new object[] { startTime, Interval });
                    alarm = new OptionalAlarm(AlarmName, startTime, startTimeZone, alarmInterval);
                    logger.LogResult("Success");
                }
                else
                {
                    // delete on completion
                    DeleteOptions deleteOnCompletion = DeleteOnCompletion ? DeleteOptions.DeleteOnCompletion : DeleteOptions.NoDelete;

                    logger.LogAction("Create a new alarm, scheduled to run once, starting at {0}, with {1}", new object[] { startTime, deleteOnCompletion });
                    alarm = new OptionalAlarm(AlarmName, startTime, startTimeZone, deleteOnCompletion);
                    logger.LogResult("Success");
                }

                // CreateOrUpdateAlarms takes a list, so the single alarm is wrapped in a
                // one-element AlarmClockList.
                newAlarm = new AlarmClockList(new List<OptionalAlarm> { alarm });

                // 3) Add new alarm to SUT
                logger.LogAction("Add new alarm to AlarmClock");
                amt.AlarmClock.CreateOrUpdateAlarms(newAlarm);
                logger.LogResult("Success");
            }

            return true;
        }

        /// <summary>
        /// Parses Interval with TimeSpan.TryParse, e.g. "01:00:00" gives one hour; on failure it
        /// logs a result for the open action and throws a bare Exception.
        /// </summary>
        private TimeSpan CalcInterval(IResultLogger logger)
        {
            logger.LogAction("Set the time interval to {0}", new object[] { Interval });

            TimeSpan alarmInterval;
            if (!TimeSpan.TryParse(Interval, out alarmInterval))
            {
                logger.LogResult("Failure. The parameter RelativeStartTime is invalid.");
                throw new Exception();
            }

            logger.LogResult("Success");
            return alarmInterval;
        }

        /// <summary>
        /// Start-time precedence is RelativeStartTime, then StartTime, then failure; each failing
        /// branch logs first and then throws, so a caller never receives an unset time.
        /// </summary>
        private DateTime CalcStartTime(IResultLogger logger, IAMTInstance amt)
        {
            DateTime startTime;

            // calculate start time
           if (!String.IsNullOrEmpty(RelativeStartTime))
            {
                logger.LogAction("Get the current ME time");
                DateTime meTime = amt.TimeSynchronization.GetNetworkTime();
                logger.LogResult("Success. Time is {0}", meTime);

                logger.LogAction("Set the start time to be in another {0} minutes", RelativeStartTime);
                TimeSpan alarmTimeFromMeTime;

                if (!TimeSpan.TryParse(RelativeStartTime, out alarmTimeFromMeTime))
                {
                    logger.LogResult("Failure. The parameter RelativeStartTime is invalid.");
                    throw new Exception();
                }

                // Worked example: with an ME time of 12:00 and RelativeStartTime "00:30:00", the
                // start time is 12:30.
                startTime = meTime + alarmTimeFromMeTime;
            }
            else if (!String.IsNullOrEmpty(StartTime))
            {
                logger.LogAction("Set the start time to {0}", StartTime);
                // StartTime is parsed with the he-IL culture's formats rather than the current
                // culture, so the same string is read the same way on any console.
                if (!DateTime.TryParse(StartTime, CultureInfo.CreateSpecificCulture("he-IL"), DateTimeStyles.None, out startTime))
                {
                    logger.LogResult("Failure. The parameter AbsoluteStartTime is invalid.");
                    throw new Exception();
                }
            }
            else
            {
                logger.LogActionAndResult("Set the start time", "Failure. No start time was given as a parameter.");
                throw new Exception();
            }

            // Closes whichever LogAction the chosen branch opened.
            logger.LogResult("Success");
            return startTime;
        }
    }
}
