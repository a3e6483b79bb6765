/*
 * Produces synthetic sensor records without any device behind them. Each record carries a random
 * number, the running poll and event counts, and an activity label that alternates between Walking
 * and Still. InitDefault only stores the data handler. Records then come either from Poll or from
 * a background loop that StartEvent launches and StopEvent ends through a flag guarded by _lock.
 * Report interval, state, sensitivities and length live in plain fields, which GetProperty and
 * SetProperty read and write and GetAllProperties turns into view models.
 */
namespace WinRTActionProvider.Sensors
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using PelteRex.CommonResources;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Linq;
    using WinRTActionProvider.Abstract;

    public class WinRTFakeSensor : WinRTSensor
    {
        /// <summary>
        /// One shared instance, placed in the Metadata array of every record GetSensorRecord
        /// builds.
        /// </summary>
        private readonly Metadata _metadata = 
            new Metadata("ActivitySensor", "RandRecord", "PollCount", "EventCount", "FakeRecord1");

        private NewSensorDataReceived _dataReceived;
        private readonly SensorType _sensorType;
        private int _numberOfPoll;
        private int _numberOfEvent;
        private SensorState _propertySensorState;
        private double _doubleProperty = 1.5;

        /// <summary>
        /// The suffix is the current tick count modulo 10000 (0 to 9999), fixed once per instance,
        /// so two instances usually differ.
        /// </summary>
        private readonly string _deviceId = "asdaHid_+&Pid_" + DateTime.Now.Ticks % 10000;
        /// <summary>
        /// Milliseconds the event loop sleeps between records; SetProperty can change it, and the
        /// loop rereads it on each pass.
        /// </summary>
        private uint _reportInterval = 400;

        private readonly Dictionary<string, double> _sensitivityValues = new Dictionary<String, double> {
            { "sensitivity1", 1 },
            { "sensitivity2", 2.0 },
            { "sensitivity3", 3.0 }};

        public WinRTFakeSensor(SensorType type)
        {
            _sensorType = type;
        }

        public override Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler)
        {
            _dataReceived = newSensorDataHandler;
            
            // Returns an already-started no-op task so a caller awaiting initialisation completes
            // at once; there is no device lookup that could fail.
            return new TaskFactory().StartNew(() => {});
        }


        public override SensorType SensorType
        {
            get
            {
                return _sensorType;
            }
        }

        /// <summary>
        /// Built fresh from the current field values on each call. The sensitivity entries are
        /// copies, so editing them changes nothing here until the list comes back through
        /// SetProperty.
        /// </summary>
        public override IEnumerable<SensorViewer.Common.PropertiesViewModels.PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            return new List<SensorViewer.Common.PropertiesViewModels.PropertyViewModel>
            {
                new SensorViewer.Common.PropertiesViewModels.ReadOnlyPropertyViewModel("MinReportInterval", "10"),
                new SensorViewer.Common.PropertiesViewModels.ReadOnlyPropertyViewModel("DeviceId", _deviceId),
                new SensorViewer.Common.PropertiesViewModels.UintPropertyViewModel(SensorViewer.Common.Enums.ReadWriteSensorProperty.ReportInterval, _reportInterval, api, generalSensor),
                new SensorViewer.Common.PropertiesViewModels.EnumPropertyViewModel(SensorViewer.Common.Enums.ReadWriteSensorProperty.State, _propertySensorState.ToString(), typeof(SensorState), api, generalSensor),
                new SensorViewer.Common.PropertiesViewModels.SensitivityPropertyViewModel(_sensitivityValues.Select(s => new SensorViewer.Common.PropertiesViewModels.ObservableSensitivityProperty(s.Key, s.Value)).ToList(), api, generalSensor), 
                new SensorViewer.Common.PropertiesViewModels.DoublePropertyViewModel(SensorViewer.Common.Enums.ReadWriteSensorProperty.Length, _doubleProperty, api, generalSensor)
            };
        }

        public override object GetProperty(SensorViewer.Common.Enums.ReadWriteSensorProperty property)
        {
            switch (property)
            {
                case SensorViewer.Common.Enums.ReadWriteSensorProperty.ReportInterval:
                {
                    return _reportInterval;
                }
                case SensorViewer.Common.Enums.ReadWriteSensorProperty.State:
                {
                    return _propertySensorState;
                }
                case SensorViewer.Common.Enums.ReadWriteSensorProperty.Sensitivity:
                {
                    // Returns a new list of copies, so callers cannot change the dictionary
                    // through it.
                    return _sensitivityValues.Select(s => new SensorViewer.Common.PropertiesViewModels.ObservableSensitivityProperty(s.Key, s.Value)).ToList();
                }
                case SensorViewer.Common.Enums.ReadWriteSensorProperty.Length:
                {
                    return _doubleProperty;
                }
                default:
                {
                    // Any property without a case above ends here with PROPERTY_NOT_SUPPORTED.
                    throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED,
                        PropertyNotExistsErrorMessage(property.ToString()));
                }
            }
           
        }

        public override void SetProperty(SensorViewer.Common.Enums.ReadWriteSensorProperty property, object value)
        {
            try
            {
                switch (property)
                {
                    case SensorViewer.Common.Enums.ReadWriteSensorProperty.ReportInterval:
                        {
                            // The value must be a boxed uint; a boxed int fails this cast and is
                            // rewrapped by the general catch below.
                            _reportInterval = (uint)value;
                            break;
                        }
                    case SensorViewer.Common.Enums.ReadWriteSensorProperty.State:
                        {
                            // Expects the member name as a string, not the enum value. A
                            // non-string fails the cast, an unknown name makes Enum.Parse throw,
                            // and both become PROPERTY_NOT_SUPPORTED_VALUE_TYPE.
                            SensorState val = (SensorState)Enum.Parse(typeof(SensorState), (string)value);
                            _propertySensorState = val;
                            break;
                        }
                    case SensorViewer.Common.Enums.ReadWriteSensorProperty.Sensitivity:
                        {
                            var list = (IEnumerable<SensorViewer.Common.PropertiesViewModels.ObservableSensitivityProperty>)value;
                            foreach (var s in list)
                            {
                                // The indexer overwrites existing names and adds new ones; keys
                                // missing from the list keep their old values.
                                _sensitivityValues[s.Name] = s.Value;
                            }
                            break;
                        }
                    case SensorViewer.Common.Enums.ReadWriteSensorProperty.Length:
                        {
                            _doubleProperty = (double)value;
                            break;
                        }
                    default:
                    {
                        throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value));
                    }
            }
            }
            catch (WinRTApiException){
                // Rethrows the default case's own exception unchanged, so the general handler
                // below does not wrap it a second time.
                throw;
            }
            catch (Exception exception)
            {
                throw new WinRTApiException(WinRTFailureReason.PROPERTY_NOT_SUPPORTED_VALUE_TYPE, InvalidPropertyValueErrorMessage(property, value), exception);
            }
        }

        protected override SensorRecord Poll(uint timeout)
        {
            // Counts before building, so the first polled record reports a poll count of 1.
            _numberOfPoll++;
            return GetSensorRecord();
        }


        public override bool StartEvent()
        {
            lock (_lock)
            {
                // Cleared before the task starts, so an earlier StopEvent cannot end the new loop
                // at once.
                _endEvents = false;
            }
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    // The flag check and the callback share one lock, so StopEvent waits for any
                    // record being delivered. Once it returns, no further record is sent.
                    lock (_lock)
                    {
                        if (_endEvents)
                            break;
                        _numberOfEvent++;
                        if (_dataReceived != null)
                        {
                            // Called while holding _lock, so the handler runs with StopEvent
                            // blocked until it returns.
                            _dataReceived(GetSensorRecord(), null);
                        }
                    }
                    // The sleep is outside the lock so StopEvent is not held up for a whole
                    // interval. With the default 400 ms that gives about 2.5 records per second.
                    Thread.Sleep((int) _reportInterval);
                }
            });
            return true;
        }

        public override bool StopEvent()
        {
            lock (_lock)
            {
                // The loop sees this on its next wake, up to one report interval later.
                _endEvents = true;
            } 
            
            return true;
        }

        protected override void Clear()
        {
            // The event loop keeps running after this but skips delivery, because it checks the
            // handler for null.
            _dataReceived = null;
        }

        
        private SensorRecord GetSensorRecord()
        {
            // Poll and the event loop share this toggle, so consecutive records alternate labels
            // whichever path produced them.
            _activity = _activity == SensorType.Walking ? SensorType.Still : SensorType.Walking;
            // Seeded from the current millisecond (0 to 999); Next then yields a non-negative
            // value below int.MaxValue.
            var rnd = new Random(DateTime.Now.Millisecond);
            int rndNumber = rnd.Next();
            var record = new SensorRecord
            {
                Data = new double[] { rndNumber, _numberOfPoll, _numberOfEvent },
                DataString = new[] { _activity.ToString() },
                Metadata = new[] {_metadata},
                Sensor = new GeneralSensor(SensorType, new PNRHelpers.LUID(), _deviceId)
                {
                    Description = "Fake Sensor"
                },
                TimeStamp = DateTime.Now,
                SystemTimeStamp = DateTime.Now
            };
            return record;
        }

        /// <summary>
        /// Guarded by _lock; written by StartEvent and StopEvent and read by the background loop.
        /// </summary>
        private bool _endEvents = false;
        private SensorType _activity;
        private readonly object _lock = new object();
    }
}
