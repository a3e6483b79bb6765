/*
 * Builds, applies and stores sensor-viewer configurations. Loading from a file or from defaults
 * runs through UpdateConfiguration, which remembers the config, switches the API type while
 * logging is paused, restores the logging settings and, when the API switch returns false, copies
 * saved sensor settings onto the current sensors by unique ID. Saving takes the API type, the
 * logging settings and each sensor's serialized state into a fresh MainConfig, then either keeps
 * it in memory or writes it through the configuration manager. The remembered config is replayed
 * onto single sensors through UpdateSensorViewModel until ClearConfiguration drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.Utils;

namespace SensorViewer.Mediator
{
    public abstract class ConfigDataModel
    {
        private const string SETTINGS_SAVED = "Settings saved to file: {0}";

        /// <summary>
        /// The last applied or snapshotted config. While it is null, UpdateSensorViewModel leaves
        /// sensors untouched.
        /// </summary>
        private MainConfig _currentDefaultConfiguration;

        protected ConfigDataModel(MainDataModel mainDataModel)
        {
            Manager = new ConfigurationManager();
            MainDataModel = mainDataModel;
        }

        protected MainDataModel MainDataModel { get; private set; }

        protected ConfigurationManager Manager { get; private set; }

        public async Task LoadConfigFromFile(string fileName)
        {
            var mainConfig = Manager.LoadFromFile(fileName);

            await UpdateConfiguration(mainConfig);
        }

        public async Task LoadDefaultEmptyConfig(ApiType apiType)
        {
            MainConfig mainConfig = GetDefaultConfig();
            // Only the API type is overridden here. The sensor list stays empty, so no sensor
            // settings get restored.
            mainConfig.ApiType = apiType;

            await UpdateConfiguration(mainConfig);
    }

        /// <summary>
        /// Keeps the snapshot in memory only. If serializing any sensor throws, the error is logged
        /// and the previous snapshot stays in place.
        /// </summary>
        public void SaveCurrentConfiguration()
        {
            try
            {
                MainConfig mainConfig = GetDefaultConfig();
                mainConfig.ApiType = MainDataModel.SettingsDataModel.GetApiType();
                foreach (var sensor in MainDataModel.Sensors)
                {
                    // The cast requires each sensor to serialize to a SensorConfig. An
                    // InvalidCastException is caught below and logged, and nothing is saved.
                    mainConfig.Sensors.Add((SensorConfig)sensor.Serialize());
                }

                _currentDefaultConfiguration = mainConfig;
            }
            catch (Exception exc)
            {
                MainDataModel.PrintLog(exc.Message, MessageType.Error);
            }
        }

        public void SaveToFile(string path)
        {
            try
            {
                MainConfig mainConfig = GetDefaultConfig();
                mainConfig.ApiType = MainDataModel.SettingsDataModel.GetApiType();
                foreach (var sensor in MainDataModel.Sensors)
                {
                    mainConfig.Sensors.Add((SensorConfig)sensor.Serialize());
                }

                // A null path means the default locations. LastMessage shows the first file
                // written and every file is logged; an empty result makes First() throw, which the
                // catch logs.
                if (path == null)
                {
                    var files = Manager.SaveDefault(mainConfig).ToList();
                    MainDataModel.SettingsDataModel.LastMessage = string.Format(SETTINGS_SAVED, files.First());
                    foreach (var file in files)
                    {
                        MainDataModel.PrintLog(string.Format(SETTINGS_SAVED, file), MessageType.Info);
                    }
                }
                else
                {
                    Manager.SaveToFile(path, mainConfig);
                    MainDataModel.SettingsDataModel.LastMessage = string.Format(SETTINGS_SAVED, path);
                    MainDataModel.PrintLog(string.Format(SETTINGS_SAVED, path), MessageType.Info);
                }
            }
            catch (Exception exc)
            {
                MainDataModel.PrintLog(exc.Message, MessageType.Error);
            }
        }

        protected async Task UpdateConfiguration(MainConfig mainConfig)
        {
            // The config is stored before it is applied, so UpdateSensorViewModel can use it for
            // sensors that appear after this call.
            _currentDefaultConfiguration = mainConfig;

            // Logging is switched off before the API type changes. The config's own flag decides
            // the final logging state at the end.
            MainDataModel.SettingsDataModel.LoggingSettingsDataModel.IsLoggingEnabled = false;

            bool refreshDevices = await MainDataModel.SettingsDataModel.SetApiTypeAsync(mainConfig.ApiType).ConfigureAwait(false);

            MainDataModel.SettingsDataModel.LoggingSettingsDataModel.Deserialize(mainConfig.LoggingConfig);
            // Saved sensor settings are applied here only when the API switch returned false.
            // Otherwise sensors can still pick them up later through UpdateSensorViewModel.
            if (!refreshDevices)
            {
                await UpdateSensorsConfiguration(MainDataModel.Sensors, mainConfig.Sensors).ConfigureAwait(false);
            }

            MainDataModel.SettingsDataModel.LoggingSettingsDataModel.IsLoggingEnabled = mainConfig.LoggingConfig.IsLoggingEnabled;
        }

        /// <summary>
        /// The logging part is serialized from the current logging state, so even a default config
        /// carries the present enabled flag.
        /// </summary>
        protected MainConfig GetDefaultConfig()
        {
            var config = new MainConfig()
            {
                Sensors = new List<SensorConfig>(),
                ApiType = ApiTypeUtils.GetDefaultApiType(),
                LoggingConfig = (LoggingConfig)MainDataModel.SettingsDataModel.LoggingSettingsDataModel.Serialize()
            };
            return config;
        }

        /// <summary>
        /// Updates the sensors configuration.
        /// </summary>
        /// <param name="sensors">The sensors that are updated and hold in the viewer.</param>
        /// <param name="sensorConfigs">The saved sensor configurations to use for the restore.</param>
        protected virtual async Task UpdateSensorsConfiguration(IEnumerable<ISensorViewModel> sensors, List<SensorConfig> sensorConfigs)
        {
            // Runs on the thread pool, so sensor Deserialize calls happen off the caller's thread.
            // The sensors are materialized once; configs with no matching UniqueId are skipped,
            // and with duplicate IDs only the first matching sensor is updated.
            await Task.Run(() =>
            {
                var sensorArr = sensors.ToArray();
                foreach (var config in sensorConfigs)
                {
                    var sensor = sensorArr.FirstOrDefault(s => s.GeneralSensor.UniqueID == config.UniqueId);

                    if (sensor != null)
                    {
                        sensor.Deserialize(config);
                    }
                }
            });
        }

        /// <summary>
        /// Applies the first stored config whose UniqueId matches this sensor. If nothing is stored
        /// or no entry matches, the sensor is left unchanged.
        /// </summary>
        public virtual void UpdateSensorViewModel(ISensorViewModel sensor)
        {
            if (_currentDefaultConfiguration == null)
            {
                return;
            }

            var config = _currentDefaultConfiguration.Sensors.FirstOrDefault(s => s.UniqueId == sensor.GeneralSensor.UniqueID);
            if (config == null)
            {
                return;
            }

            sensor.Deserialize(config);
        }

        public void ClearConfiguration()
        {
            _currentDefaultConfiguration = null;
        }
    }
}
