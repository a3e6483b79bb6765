/*
 * Event data for a newly added sensor, carrying the sensor, its property view models and an
 * optional state.
 */
using System;
using System.Collections.Generic;
using PelteRex.CommonResources;
using SensorViewer.Common.PropertiesViewModels;

namespace SensorViewer.Common.EventArgs
{
    public class SensorAddedEventArgs:System.EventArgs
    {
        public SensorAddedEventArgs(GeneralSensor generalSensor,IEnumerable<PropertyViewModel> propertyList, SensorState? sensorState)
        {
            GeneralSensor = generalSensor;
            PropertyList = propertyList;
            SensorState = sensorState;
        }

        public GeneralSensor GeneralSensor { get; private set; }
        /// <summary>
        /// PropertyList and SensorState can still be changed after construction, unlike
        /// GeneralSensor.
        /// </summary>
        public IEnumerable<PropertyViewModel> PropertyList { get; set; }
        public SensorState? SensorState { get; set; }
    }
}
