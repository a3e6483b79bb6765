/*
 * Base for editable sensor property view models. It remembers which property it represents and the
 * API and sensor to talk to, and it wraps reads and writes so that failures become a false result
 * and a logged error rather than an exception. Subclasses call TrySetProperty from setters or edit
 * commits and TryGetProperty from Refresh, and they implement Serialize and Deserialize to save
 * their value as a Config.
 */
using System;
using PelteRex.CommonResources;
using log4net;
using log4net.Repository.Hierarchy;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This is the abstract base class for properties that are not initialized with the value 
    /// and are not read-only. Currently the properties ReportInterval and ChangeSensitivity fall into this category.
    /// </summary>
    public abstract class ReadWritePropertyViewModel : PropertyViewModel,ISerializable
    {
        protected ILog Logger { get; private set; }        
        private readonly ISensorsApi _sensorApi;
        private readonly GeneralSensor _generalSensor;

        protected ReadWritePropertyViewModel(ReadWriteSensorProperty property, ISensorsApi api, GeneralSensor sensor, Exception ex = null)
            : base(property.ToString(),ex)
        {
            PropertyType = property;
            _sensorApi = api;
            _generalSensor = sensor;
            // The logger is named after the concrete subclass, because GetType returns the runtime
            // type.
            Logger = LogManager.GetLogger(GetType());
        }

        public ReadWriteSensorProperty PropertyType { get; private set; }      

        protected bool TrySetProperty(object value)
        {
            try
            {
                // Missing dependencies, as in IntervalPropertyViewModel, fall into the catch
                // below, so the call only logs and returns false.
                if (_sensorApi == null || _generalSensor == null)
                {
                    throw new Exception("Sensor api or general sensor is null");
                }

                _sensorApi.SetProperty(_generalSensor, PropertyType, value);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Setting property failed. Reason: " + ex.Message);
                return false;
            }
        }

        protected bool TryGetProperty(out object value)
        {
            try
            {
                if (_sensorApi == null || _generalSensor == null)
                {
                    throw new Exception("Sensor api or general sensor is null");
                }

                value = _sensorApi.GetProperty(_generalSensor, PropertyType);
                // A null from the API counts as failure, so callers use the out value only when it
                // is non-null.
                return value != null;
            }
            catch (Exception ex)
            {
                Logger.Error("Getting property failed. Reason: " + ex.Message);
                value = null;
                return false;
            }
        }

        public abstract void Refresh();

        #region serialization

        public abstract Config Serialize();

        public abstract void Deserialize(Config propertyConfig);

        #endregion
    }
}
