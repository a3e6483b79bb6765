/*
 * Polls the AMT event log until a record matches a configured PET alert definition, the timeout
 * runs out, or an abort is requested. The string properties write straight into one PetDefinition,
 * parsing each value and setting its Ignore flag through the out parameter, and Exec later calls
 * Matches on that same definition against each log record. Each pass reads the whole log, converts
 * every record to a PetDefinition and then waits WaitTimeout milliseconds before trying again.
 * Exec returns true only when a match was found.
 */
using System; 
using Intel.PeTS.TDK; 
using System.Linq;
using Intel.Manageability;
using Utils;
using Utils.ResultsLog;
using Amt;
using Amt.PETEvents;
using Intel.Manageability.Exceptions;
using ConfigMe.DataStructure.Entiteis;


namespace PIBootOptions
{
    [TestBlock(Name = "PollingEvent", Description = "Polling for specific event")]
    class TBPollingEvent : Intel.PeTS.TDK.StoppableTB, ITestBlock
    {

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        private PetDefinition baePetDefinition;

        /// <summary>
        /// Total polling time in milliseconds; the default 300000 gives up after five minutes.
        /// </summary>
        private double _timeout = 300000; // default is 5 minues

        public double Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// Pause between log reads in milliseconds; Exec converts it to int through its text form,
        /// so only a whole number within int range works, and a value such as 2500.5 makes
        /// int.Parse throw.
        /// </summary>
        private double _waitTimeout = 5000; // default is 5000 which is 5 secondes
        public double WaitTimeout
        {
            get { return _waitTimeout; }
            set { _waitTimeout = value; }
        }

        public string BaePetEventName
        {
            get { return baePetDefinition.Name; }
            set { baePetDefinition.Name = value; }
        }

        public string BaePetSensorType
        {
            get { return baePetDefinition.EventSensorType.ToString(); }
            // PetDefinition.Parse both returns the numeric value and writes the field's Ignore
            // flag, so each setter updates two parts of baePetDefinition at once.
            set { baePetDefinition.EventSensorType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSensorType); }
        }

        public string BaePetEventType
        {
            get { return baePetDefinition.EventType.ToString(); }
            set { baePetDefinition.EventType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventType); }
        }

        public string BaePetEventOffset
        {
            get { return baePetDefinition.EventOffset.ToString(); }
            set { baePetDefinition.EventOffset = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventOffset); }
        }

        public string BaePetEventSourceType
        {
            get { return baePetDefinition.EventSourceType; }
            // EventSourceType is held as text, so the parsed number is stored in its ToString
            // form, matching how Exec fills EventSourceType from log records.
            set { baePetDefinition.EventSourceType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSourceType).ToString(); }
        }


        public string BaePetEventSeverity
        {
            get { return baePetDefinition.EventSeverity.ToString(); }
            set { baePetDefinition.EventSeverity = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSeverity); }
        }


        public string BaePetSensorDevice
        {
            get { return baePetDefinition.DeviceAddress.ToString(); }
            set { baePetDefinition.DeviceAddress = PetDefinition.Parse(value, out baePetDefinition.IgnoreDeviceAddress); }
        }


        public string BaePetSensorNumber
        {
            get { return baePetDefinition.SensorNumber.ToString(); }
            set { baePetDefinition.SensorNumber = PetDefinition.Parse(value, out baePetDefinition.IgnoreSensorNumber); }
        }

        public string BaePetEntity
        {
            get { return baePetDefinition.Entity.ToString(); }
            set { baePetDefinition.Entity = PetDefinition.Parse(value, out baePetDefinition.IgnoreEntity); }
        }

        public string BaePetEntityInstance
        {
            get { return baePetDefinition.EntityInstance.ToString(); }
            set { baePetDefinition.EntityInstance = PetDefinition.Parse(value, out baePetDefinition.IgnoreEntityInstance); }
        }

        public string BaePetEventData1
        {
            get { return baePetDefinition.EventData[0].ToString(); }
            // The five data setters each fill one slot of EventData, indexes 0 to 4, each with its
            // own Ignore flag.
            set { baePetDefinition.EventData[0] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData1); }
        }
        public string BaePetEventData2
        {
            get { return baePetDefinition.EventData[1].ToString(); }
            set { baePetDefinition.EventData[1] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData2); }
        }
        public string BaePetEventData3
        {
            get { return baePetDefinition.EventData[2].ToString(); }
            set { baePetDefinition.EventData[2] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData3); }
        }
        public string BaePetEventData4
        {
            get { return baePetDefinition.EventData[3].ToString(); }
            set { baePetDefinition.EventData[3] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData4); }
        }
        public string BaePetEventData5
        {
            get { return baePetDefinition.EventData[4].ToString(); }
            set { baePetDefinition.EventData[4] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData5); }
        }

        public TBPollingEvent()
        {            
            baePetDefinition = new PetDefinition();
        }

        public bool Exec(ref IResultLogger logger)
        {
            bool pollingRes = false;

            using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))

            {
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                var polling_start = DateTime.Now;
                // Starts near zero, so the loop runs at least one poll unless Timeout is zero or
                // less or an abort is already pending.
                var elapsed = DateTime.Now - polling_start;

                while (elapsed.TotalMilliseconds < _timeout && !AbortPending)
                {
                   
                    // Elapsed is measured before the log read, so the read still runs on the pass
                    // whose start falls past the timeout; with the defaults, polls fall about 5
                    // seconds apart plus read time, about 60 of them in five minutes.
                    elapsed = DateTime.Now - polling_start;
                    

                    // Each record is mapped field by field into a PetDefinition, with its event
                    // data bytes widened to uint, and Any stops at the first record that the
                    // configured definition matches.
                    if (amt.Events.Log.GetAllRecords()
                       .Select(r => new PetDefinition
                       {
                           DeviceAddress = r.DeviceAddress,
                           Entity = r.Entity.Id,
                           EntityInstance = r.EntityInstance,
                           EventData = r.EventData.Select(b => (uint)b).ToArray(),
                           EventOffset = r.EventOffset.Id,
                           EventSensorType = r.SensorType.Id,
                           EventSeverity = r.Severity.Id,
                           EventSourceType = r.EventSource.ToString(),
                           EventType = r.EventType.Id,
                           SensorNumber = r.SensorNumber
                       }).ToList().Any(petAlert => this.baePetDefinition.Matches(petAlert))
                       )
                    {
                        logger.LogActionAndResult("Verify that BAE PET alert indicating {0}", "Succeeded. BAE PET for {0} was sent from BIOS and logged in AMT Event Logs", BaePetEventName);
                        pollingRes = true;
                        break;
                    }
                    

                    // The while condition still holds the elapsed value from before the last wait,
                    // so an expired timeout is normally detected here and logged; an abort instead
                    // leaves the loop silently and Exec returns false.
                    if (elapsed.TotalMilliseconds > _timeout)
                    {
                        logger.LogActionAndResult("Timeout. could not get event {0}", BaePetEventName);
                        break;
                    }

                    Wait((int.Parse(_waitTimeout.ToString())), false);


                }
             
            }         

            return pollingRes;
        }


    }
}
