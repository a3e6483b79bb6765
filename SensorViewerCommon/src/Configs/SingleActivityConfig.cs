/*
 * One named activity and whether it is enabled, as ObservableActivityProperty saves it.
 */
using System;
using PelteRex.CommonResources;
using PelteRex.CommonResources.PNRHelpers;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class SingleActivityConfig : PropertyConfig
    {
        public string Name { get; set; }

        public bool Value { get; set; }
    }
}
