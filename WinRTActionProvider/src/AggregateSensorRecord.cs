/*
 * Bundles several polled SensorRecords into one record, taking its timestamps from the first
 * record and exposing all of them through PollingRecords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PelteRex.CommonResources;

namespace WinRTActionProvider
{
    public class AggregateSensorRecord : SensorRecord
    {
        private readonly IEnumerable<SensorRecord> _records;

        public AggregateSensorRecord(IEnumerable<SensorRecord> pollingRecords)
        {
            // An array input is stored as is without copying; any other sequence is enumerated
            // once into a new array.
            var records = pollingRecords as SensorRecord[] ?? pollingRecords.ToArray();
            if (records == null)
            {
                throw new ArgumentNullException("pollingRecords");
            }

            _records = records;
            // An empty input leaves TimeStamp and SystemTimeStamp at their default values.
            if (records.Length > 0)
            {
                TimeStamp = records[0].TimeStamp;
                SystemTimeStamp = records[0].SystemTimeStamp;
            }
        }

        public IEnumerable<SensorRecord> PollingRecords
        {
            get
            {
                return _records;
            }
        }

        public override string ToString()
        {
            var recordsString = _records.Aggregate(string.Empty, (current, record) => current + string.Format("{0}{1}", record, Environment.NewLine));
            // TrimEnd removes every trailing carriage-return and line-feed character, so records
            // printing as A and B give A, a newline, B. If every record prints as empty text, the
            // result is an empty string rather than EMPTY.
            recordsString = (recordsString == string.Empty) ? "EMPTY" : recordsString.TrimEnd(Environment.NewLine.ToCharArray());
            return recordsString;
        }
    }
}
