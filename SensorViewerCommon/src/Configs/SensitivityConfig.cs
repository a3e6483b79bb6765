/*
 * Saved change-sensitivity setting: the inherited property type plus a list of named sensitivity
 * values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PelteRex.CommonResources;
using PelteRex.CommonResources.PNRHelpers;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class SensitivityConfig : PropertyConfig
    {
        public List<SingleSensitivityConfig> SingleSensitivities { get; set; }
    }
}
