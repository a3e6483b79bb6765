/*
 * Top-level configuration that combines the sensor API choice, the settings for each sensor and
 * the logging switch.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class MainConfig : Config
    {
        public ApiType ApiType { get; set; }

        public List<SensorConfig> Sensors { get; set; } 

        public LoggingConfig LoggingConfig { get; set; }
    }
}
