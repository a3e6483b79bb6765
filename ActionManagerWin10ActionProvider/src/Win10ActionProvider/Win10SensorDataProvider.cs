#define USE_ACTIVITYSENSOR
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ActionManager.Win10ActionProvider.Sensors;
using ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors;
using PelteRex;
using PelteRex.CommonResources;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using Windows.Foundation;
using Windows.Graphics.Display;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;

namespace Win10ActionProvider
{
    /// <summary>
    /// The sensor provider for win10 sensors
    /// </summary>
    public class Win10SensorDataProvider : WinRTSensorDataProvider
    {
        /// <summary>
        /// Sensor watcher
        /// </summary>
        private DeviceWatcher _watcher;

        /// <summary>
        /// Event which called new sensor added
        /// </summary>
        private Action<GeneralSensorAsyncInitResult> _newSensorEvent;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Win10SensorDataProvider()
        {
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initialize array of supported sensors tasks
        /// </summary>
        /// <param name="newSensorEvent">Event which called new sensor</param>
        /// <returns>Task array</returns>
        protected override Task[] InitializeListOfSupportedSensors(Action<GeneralSensorAsyncInitResult> newSensorEvent)
        {
            _newSensorEvent = newSensorEvent;

            var taskList = new List<Task> { InitWin10Sensor() };

            #region Old sensors,readded from 8.1

            taskList.Add(InitializeSensor(new Win10SimpleOrientationSensor(), newSensorEvent));

            taskList.Add(InitializeSensor(new Win10Altimeter(), newSensorEvent));

            #endregion

            #region Common areas for win10 10240 and 10586

            bool CAN_10240_COMMON = !(Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Build >= 16215);

            if (CAN_10240_COMMON)
            {
                // inherited sensors from W8
                taskList.Add(InitializeSensor(new Win10Accelerometer(), newSensorEvent));
                taskList.Add(InitializeSensor(new Win10Compass(), newSensorEvent));
                taskList.Add(InitializeSensor(new Win10Gyrometer(), newSensorEvent));
                taskList.Add(InitializeSensor(new Win10Inclinometer(), newSensorEvent));

                taskList.Add(InitializeSensor(new Win10LightSensor(), newSensorEvent));
                taskList.Add(InitializeSensor(new Win10OrientationSensor(), newSensorEvent));

                taskList.Add(InitializeSensor(new Win10ActivitySensor(), newSensorEvent));

                taskList.Add(InitializeSensor(new Win10Barometer(), newSensorEvent));

                taskList.Add(InitializeSensor(new Win10Magnetometer(), newSensorEvent));
                taskList.Add(InitializeSensor(new Win10Pedometer(), newSensorEvent));

                // Win10 only
                if (Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Build >= 14393)
                {
                    taskList.Add(InitializeSensor(new Win10LinearAccelerometer(), newSensorEvent));

                    taskList.Add(InitializeSensor(new Win10Gravity(), newSensorEvent));

                    taskList.Add(InitializeSensor(new Win10RelativeOrientation(), newSensorEvent));

                    taskList.Add(InitializeSensor(new Win10GeomagneticOrientation(), newSensorEvent));
                }
            }

            #endregion

            return taskList.ToArray();
        }

        #endregion

        #region Readable / writeable properties

        /// <summary>
        /// Get corresponding readable/writeable sensor property
        /// </summary>
        /// <param name="propertyType">Property type</param>
        /// <param name="property">Property</param>
        /// <param name="generalSensor">General sensor</param>
        /// <param name="ex">Exception</param>
        /// <returns>Property view model</returns>
        public override PropertyViewModel GetCorrespondingReadWriteProperty(ReadWriteSensorProperty propertyType, object property,
            GeneralSensor generalSensor, Exception ex = null)
        {
            switch (propertyType)
            {
                case ReadWriteSensorProperty.DesiredDisplayOrientation:
                    return new EnumPropertyViewModel(propertyType, property as string, typeof(DisplayOrientations), this,
                        generalSensor, ex);

                case ReadWriteSensorProperty.ReadingTransform:
                    return new EnumPropertyViewModel(propertyType, property as string, typeof(SensorReadingType), this,
                        generalSensor, ex);

                case ReadWriteSensorProperty.ReportInterval:
                case ReadWriteSensorProperty.MinimumReportInterval:
                    return new UintPropertyViewModel(propertyType, ((uint?) property ?? 0), this, generalSensor, ex);

                case ReadWriteSensorProperty.SubscribeActivity:
                    return new SubscribeActivityPropertyViewModel(
                        property as List<ObservableActivityProperty>, this, generalSensor, ex);

                default:
                    return new ReadOnlyPropertyViewModel("Unknown", null,
                        new ArgumentOutOfRangeException(nameof(propertyType), propertyType, null));
            }
        }

        #endregion

        #region Sensor initialization from Device Watcher

        /// <summary>
        /// Init Win10 10586 sensor step by step
        /// </summary>
        /// <returns></returns>
        private async Task InitWin10Sensor()
        {
            try
            {
                //Получаем селектор датчиков для Win10
                string SENSOR_DEVICE_SELECTOR = CreateWin10SensorSelectorString();
                List<string> SENSOR_ADDITIONAL_PROPERTIES =
                    new List<string>(SensorProperty.PnpPropertyDictionary.Keys);

                //Создание объекта, который будет вызывать срабатывание колбека 
                _watcher = DeviceInformation.CreateWatcher(SENSOR_DEVICE_SELECTOR, SENSOR_ADDITIONAL_PROPERTIES);

                _watcher.Added += OnNewAsyncSensorAdded;

                var autoResetEvent = new AutoResetEvent(false);

                TypedEventHandler<DeviceWatcher, object> eventHandler = (sender, args) => autoResetEvent.Set();

                _watcher.EnumerationCompleted += eventHandler;

                // надо в отдельном потоке запутсить, чтобы не подвешивало ui
                _watcher.Start();
                await Task.Run(() => autoResetEvent.WaitOne()).ConfigureAwait(false); // ждем, пока закончится Enumerate

                _watcher.Stop();
                _watcher.EnumerationCompleted -= eventHandler;
                _watcher.Added -= OnNewAsyncSensorAdded;
            }
            catch (Exception ex)
            {
                _newSensorEvent.Invoke(new GeneralSensorAsyncInitResult(new SensorInitializationException(null, $@"Error during initialization custom sensors: {ex.Message}", ex)));
            }
        }

        //Строка с использованными сенсорами
        static string CreateWellKnownSensorSelectorString()
        {
            string selectorString = "";

            selectorString += "(" + Accelerometer.GetDeviceSelector(AccelerometerReadingType.Standard) + ")";
            selectorString += " OR (" + Accelerometer.GetDeviceSelector(AccelerometerReadingType.Linear) + ")";
            selectorString += " OR (" + Accelerometer.GetDeviceSelector(AccelerometerReadingType.Gravity) + ")";

            selectorString += " OR (" + Compass.GetDeviceSelector() + ")";

            selectorString += " OR (" + Inclinometer.GetDeviceSelector(SensorReadingType.Absolute) + ")";
            selectorString += " OR (" + Inclinometer.GetDeviceSelector(SensorReadingType.Relative) + ")";

            selectorString += " OR (" + OrientationSensor.GetDeviceSelector(SensorReadingType.Absolute) + ")";
            selectorString += " OR (" + OrientationSensor.GetDeviceSelector(SensorReadingType.Relative,
                                                SensorOptimizationGoal.Precision) + ")";
            selectorString += " OR (" + OrientationSensor.GetDeviceSelector(SensorReadingType.Absolute,
                                                SensorOptimizationGoal.PowerEfficiency) + ")";

            selectorString += " OR (" + Gyrometer.GetDeviceSelector() + ")";

            selectorString += " OR (" + LightSensor.GetDeviceSelector() + ")";
#if USE_ACTIVITYSENSOR
            selectorString += " OR (" + ActivitySensor.GetDeviceSelector() + ")";
#endif

            selectorString += " OR (" + Barometer.GetDeviceSelector() + ")";
            selectorString += " OR (" + Magnetometer.GetDeviceSelector() + ")";
            selectorString += " OR (" + Pedometer.GetDeviceSelector() + ")";

            return selectorString;
        }

        //Создание строки всех возможных айтемов сенсоров WIN10
        static string CreateWin10SensorSelectorString()
        {
            string selectorString = "";

            #region New sensors from Win 10.0.10240


            foreach (var item in CustomSensorXMLParser.SensorDefinitions?.CustomSensors?.CustomSensorsArray ?? Enumerable.Empty<CustomSensorList>())
            {

                if (item.SensorID != null)
                {
                    string currGuid = item.SensorID.Remove(0, 2);
                    while (currGuid.Length < 8)
                    {
                        currGuid = "0" + currGuid;
                    }

                    if (selectorString.IsNullOrEmpty())
                    {
                        selectorString = "((";
                    }
                    else
                    {
                        selectorString += " OR ";
                    }
                    selectorString +=
                        $@"System.Devices.InterfaceClassGuid: = ""{{{currGuid}-766d-4333-8262-27e82dd158b1}}""";
                }

            }
            selectorString += ")";

            selectorString += " AND System.Devices.InterfaceEnabled:=System.StructuredQueryType.Boolean#True";


            selectorString += ") OR (" + ProximitySensor.GetDeviceSelector() + ")";
            #endregion

            #region Old sensors, readded from 8.1

            // Заполнение селектора строки датчиков. В Win8 при создани DeviceWatcher фильтр по типу сенсора не работал   

            if (WinRTApiInformation.IsMethodPresent("Windows.Devices.Sensors.Accelerometer", "GetDeviceSelector"))//command needs for using on win10 with old sensors.
            {
                selectorString += " OR " + CreateWellKnownSensorSelectorString();
            }

            #endregion

            return selectorString;
        }


        #endregion

        #region Additional methods for sensor initialization

        
        /// <summary>
        /// Handler for adding new sensor device
        /// </summary>
        /// <param name="watcher">Device wather</param>
        /// <param name="sensorDevice">Sensor device</param>
        private void OnNewAsyncSensorAdded(DeviceWatcher watcher, DeviceInformation sensorDevice)
        {
            try
            {
                string sensorGuid = "";
                string persistentUniqueId = "";
                var match = SensorDeviceSelector.DeviceIdRegex.Match(sensorDevice.Id);
                if (!match.Success)
                {
                    return;
                }
                sensorGuid = match.Groups[1].Value.ToUpper();
                persistentUniqueId = match.Groups[2].Value.ToUpper();

                List<WinRTSensor> winrtInternalSensorList = new List<WinRTSensor>();

                string sensorType;

                if (SensorDeviceSelector.DeviceSelectorDict.ContainsKey(sensorGuid))
                {
                    sensorType = SensorDeviceSelector.DeviceSelectorDict[sensorGuid];
                    switch (sensorType)
                    {
                        case "0x11":
                            winrtInternalSensorList.Add(new Win10ProximitySensor());
                            break;
                        case "0x31":
                            winrtInternalSensorList.Add(new Win10Barometer());
                            break;
                        case "0x41":
                            winrtInternalSensorList.Add(new Win10LightSensor());
                            break;
                        case "0x73":
                            winrtInternalSensorList.Add(new Win10Accelerometer());
                            break;
                        case "0x76":
                            winrtInternalSensorList.Add(new Win10Gyrometer());
                            break;
                        case "0x7B":
                            winrtInternalSensorList.Add(new Win10Gravity());
                            break;
                        case "0x7C":
                            winrtInternalSensorList.Add(new Win10LinearAccelerometer());
                            break;
                        case "0x8A":
                            winrtInternalSensorList.Add(new Win10Compass());
                            winrtInternalSensorList.Add(new Win10OrientationSensor());
                            winrtInternalSensorList.Add(new Win10Inclinometer());
                            break;
                        case "0x8E":
                            winrtInternalSensorList.Add(new Win10RelativeOrientation());
                            break;
                        case "0x8F":
                            winrtInternalSensorList.Add(new Win10SimpleOrientationSensor());
                            break;
                        case "0xB1":
                            winrtInternalSensorList.Add(new Win10ActivitySensor());
                            break;
                        case "0xB4":
                            winrtInternalSensorList.Add(new Win10Pedometer());
                            break;
                        case "0xC1":
                            winrtInternalSensorList.Add(new Win10GeomagneticOrientation());
                            break;
                        case "0xC2":
                            winrtInternalSensorList.Add(new Win10Magnetometer());
                            break;
                        case "0xE1":
                        default:
                            winrtInternalSensorList.Add(new Win10CustomSensor());
                            break;
                    }
                }
                else
                {
                    sensorType = "0xE1";
                    winrtInternalSensorList.Add(new Win10CustomSensor());
                }

                foreach (var winSensor in winrtInternalSensorList)
                {

                    if (!winSensor.InitDefault(10000, sensorDevice, NewSensorDataHandler))
                    {
                        Logger.Error($"Failed to initialize sensor {sensorDevice.Name}");
                        continue;
                    }

                    winSensor.InitSensorReadOnlyPnpProperty(sensorDevice); // init readable properties

                    sensorType = winSensor.SensorType.ToString();
        
                    winSensor.SensorGUID = new Guid(sensorGuid);
                    winSensor.PersistentUniqueId = new Guid(persistentUniqueId);

                    winSensor.SensorId = GetNewSensorId(winSensor);

                    // if custom then initial frendly name is device name
                    if (winSensor.SensorType == SensorType.Custom)
                    {
                        winSensor.FriendlyName = sensorDevice.Name;
                    }
                    var generalSens = new GeneralSensor(winSensor.SensorType, winSensor.SensorId,
                        winSensor.PersistentUniqueId)
                    {

                        FriendlyName = winSensor.SensorType.ToString() != "Custom" ? winSensor.SensorType.ToString() : sensorDevice.Name,
                        DeviceId = sensorDevice.Id
                    };

                    if (winSensor.GetType() == typeof(Win10CustomSensor))
                    {
                        var custom = winSensor as Win10CustomSensor;
                        if (custom != null)
                        {
                            generalSens.Description = custom.GetDescriptionProperty();
                        }

                    }

                    _newSensorEvent?.Invoke(new GeneralSensorAsyncInitResult(new KeyValuePair<GeneralSensor, WinRTSensor>(generalSens, winSensor)));
                }
            }
            catch
            {
            }
        }
        #endregion


    }



}
