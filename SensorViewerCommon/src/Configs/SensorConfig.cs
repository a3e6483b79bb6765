/*
 * Saved state for one sensor: its identity, selection and polling/streaming flags, axes to hide,
 * property settings and plot options, shaped for XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PelteRex.CommonResources;
using PelteRex.CommonResources.PNRHelpers;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class SensorConfig : Config
    {
        public uint UniqueId { get; set; }

        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public bool IsPolling { get; set; }

        public bool IsStreaming { get; set; }

        [XmlArray]
        [XmlArrayItem(ElementName = "Axis")]
        public List<string> DisabledAxes { get; set; }

        [XmlIgnore]
        public LUID Luid { get; set; }

        /// <summary>
        /// Luid is XmlIgnore'd, so it is written and read through this string as the LUID element;
        /// null maps to null in both directions.
        /// </summary>
        [XmlElement("LUID")]
        public string LuidString
        {
            get { return Luid == null ? null : Luid.ToString(); }
            set { Luid = value == null ? null : new LUID(value); }
        }

        /// <summary>
        /// Each XmlArrayItem names a concrete PropertyConfig type the serializer may meet in this
        /// list, so a new PropertyConfig subclass stored here needs its own entry.
        /// </summary>
        [XmlArray("Properties")]
        [XmlArrayItem(typeof(PrimitivePropertyConfig<uint>))]
        [XmlArrayItem(typeof(PrimitivePropertyConfig<string>))]
        [XmlArrayItem(typeof(PrimitivePropertyConfig<double>))]
        [XmlArrayItem(typeof(SensitivityConfig))]
        [XmlArrayItem(typeof(ActivityConfig ))]
        public List<PropertyConfig> Properties { get; set; }

        #region Plot

        public PlotConfig Plot { get; set; }
        #endregion
    }
}
