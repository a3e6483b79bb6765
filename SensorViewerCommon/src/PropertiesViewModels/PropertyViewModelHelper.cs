using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PelteRex.CommonResources;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This class generates PropertyViewModels based on the data returned from the ISensorApi.
    /// </summary>
    public static class PropertyViewModelHelper
    {
        /// <summary>
        /// This method that returns an observable collection of PropertyViewModels, 
        /// the concrete type depends on the sensor data.
        /// </summary>
        public static ObservableCollection<PropertyViewModel> Win7CreateViewModels(IDictionary<ISensorDataField, ISensorValue<object>> sensorProperties, ISensorsApi sensorApi, GeneralSensor generalSensor)
        {
            // A null entry is added for every property that has no view model, so consumers must
            // skip nulls.
            var result = new ObservableCollection<PropertyViewModel>();

            foreach (var property in sensorProperties)
            {
                result.Add(Win7CreatePropertyViewModel(sensorApi, generalSensor, property));
            }

            return result;
        }

        /// <summary>
        /// This method creates a PropertyViewModel object.
        /// There are two different types (ReadOnly and ReadWrite).
        /// </summary>
        public static PropertyViewModel Win7CreatePropertyViewModel(ISensorsApi sensorApi, GeneralSensor generalSensor, KeyValuePair<ISensorDataField, ISensorValue<object>> sensorProperty)
        {
            PropertyViewModel result;
            // Read-only properties are shown as text; a missing value becomes an empty string.
            if (sensorProperty.Key.ReadOnly)
            {
                result = new ReadOnlyPropertyViewModel(sensorProperty.Key.DisplayName, sensorProperty.Value == null ? "" : sensorProperty.Value.FriendlyString);
            }
            else// the object is:  Report Interval, Sensitive, Sensitivity and Change Sensitivity  
            {
                ReadWriteSensorProperty propertyType = GetPropertyEnumFromName(sensorProperty.Key.DisplayName);
                // Writable properties with an unknown name or no value give null, not a view
                // model.
                if (propertyType == ReadWriteSensorProperty.None || sensorProperty.Value == null)
                {
                    return null;
                }

                // A nested dictionary means a value per channel, which becomes a sensitivity view
                // model.
                if (sensorProperty.Value.Value is Dictionary<ISensorDataField, ISensorValue<object>>) /* that is SensitivityProperty */
                {
                    var properties = sensorProperty.Value.Value as Dictionary<ISensorDataField, ISensorValue<object>>;
                    result = new SensitivityPropertyViewModel(Win7CreateSensitivityPropertyViewModel(properties), sensorApi, generalSensor);
                }
                else // the property is a single value property e.g: double, uint or enum
                {
                    result = Win7CreateSimplePropertyViewModel(sensorApi, generalSensor, sensorProperty, propertyType);
                }
            }
            return result;
        }

        /// <summary>
        /// This methods returns a list of <br/>ObservableSensitivityProperty</br>, which contains SensitivityProperty of Change Sensitivity
        /// </summary>
        /// <param name="propertiesList"> contains <br/>ObserserableSensitivityProperty</br> of Chanege Sensitivity</param>
        /// <returns></returns>
        public static IEnumerable<ObservableSensitivityProperty> Win7CreateSensitivityPropertyViewModel(Dictionary<ISensorDataField, ISensorValue<object>> propertiesList)
        {
            var observableSensitivityProperty = new List<ObservableSensitivityProperty>();

            foreach (var item in propertiesList)
            {
                // A channel whose status is not Ok gets -1, so that value means not available and
                // not a real setting.
                if (item.Value.FieldValueStatus == SensorFieldValueStatus.Success)
                {
                    observableSensitivityProperty.Add(new ObservableSensitivityProperty(
                        displayName: item.Key.DisplayName,
                        value: Convert.ToDouble(item.Value.Value)));
                }
                else
                {
                    //in case that property is not available than set value to -1
                    observableSensitivityProperty.Add(new ObservableSensitivityProperty(
                        displayName: item.Key.DisplayName,
                        value: -1));     
                }
            }

            return observableSensitivityProperty;
        }

        /// <summary>
        /// This method creates property view model for single value properties (e.g: Report Interval)
        /// </summary>
        /// <param name="sensorApi">An instance of sensor api API</param>
        /// <param name="generalSensor">A general sensor instance</param>
        /// <param name="sensorProperty">the real value of the sensor query</param>
        /// <param name="propertyType">the type of property (Report Interval, Sensetive or Change Sensitivity)</param>
        /// <returns>returns the created property view model</returns>
        private static PropertyViewModel Win7CreateSimplePropertyViewModel(ISensorsApi sensorApi, GeneralSensor generalSensor, KeyValuePair<ISensorDataField, ISensorValue<object>> sensorProperty, ReadWriteSensorProperty propertyType)
        {
            PropertyViewModel result = null;
            // Types other than uint, float, double or an enum give null.
            Type propertyTypeType = sensorProperty.Value.Value.GetType();
            
            if (propertyTypeType == typeof(uint)) // specialized for Report Interval
            {
                result = new UintPropertyViewModel(propertyType, (uint)sensorProperty.Value.Value, sensorApi, generalSensor);
            }
            else if (propertyTypeType == typeof(float)) // specialized for Report Interval
            {
                result = new DoublePropertyViewModel(propertyType, (float)sensorProperty.Value.Value, sensorApi, generalSensor);
            }
            else if (propertyTypeType == typeof(double)) // specialized for Report Interval
            {
                result = new DoublePropertyViewModel(propertyType, (double)sensorProperty.Value.Value, sensorApi, generalSensor);
            }          
            else if (propertyTypeType.IsEnum) // specialized for Sensetive and Change Sensitivity
            {
                result = new EnumPropertyViewModel(propertyType, sensorProperty.Value.Value.ToString(), propertyTypeType, sensorApi, generalSensor);
            }

            return result;
        }

        /// <summary>
        /// This is a helper method that converts string to the corresponding enum type
        /// </summary>
        /// <param name="displayName">the name of property (e.g: "Change sensitivity", "Report Interval")</param>
        /// <returns>the corresponding enum value, None if the name is unknown</returns>
        private static ReadWriteSensorProperty GetPropertyEnumFromName(string displayName)
        {
            // Matching is exact and case-sensitive on the raw property key, and a null name
            // throws.
            if (displayName.Equals("SENSOR_PROPERTY_CHANGE_SENSITIVITY"))
            {
                return ReadWriteSensorProperty.Sensitivity;
            }
            else if(displayName.Equals("SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL"))
            {
                return ReadWriteSensorProperty.ReportInterval;
            }

            return ReadWriteSensorProperty.None;
        }
    }
}
