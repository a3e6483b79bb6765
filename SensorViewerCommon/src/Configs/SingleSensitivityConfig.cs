/*
 * One named sensitivity value in saved form, written and read by ObservableSensitivityProperty.
 */
using System;
using PelteRex.CommonResources.PNRHelpers;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class SingleSensitivityConfig : PropertyConfig
    {
        public string Name { get; set; }

        public double Value { get; set; }
    }
}
