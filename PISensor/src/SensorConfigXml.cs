/*
 * Object model for the settings XML that XmlSerializer reads, running from the MainConfig root
 * down through Sensors, each SensorConfig, its Properties and the nested sensitivity entries.
 * Every leaf, flags and numbers included, is kept as a string, so callers parse values themselves.
 * The LUID check elsewhere in this program, for example, does its own hex parsing. The classes
 * only map element names to properties and hold no logic.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

#region Root Class

/// <summary>
/// Element names must match the XML exactly, including case; an element that matches no name is
/// skipped and its property keeps its default.
/// </summary>
[XmlRoot(ElementName = "MainConfig")]
public class MainConfig
{
    [XmlElement(ElementName = "ApiType")]
    public string ApiType { get; set; }
    [XmlElement(ElementName = "Sensors")]
    public Sensors Sensors { get; set; }
    [XmlElement(ElementName = "LoggingConfig")]
    public LoggingConfig LoggingConfig { get; set; }
}



#endregion Root Class
#region Second Level Classes

/// <summary>
/// XmlRoot on these inner classes names them only when one is serialized on its own; inside
/// MainConfig, the XmlElement names on the properties decide.
/// </summary>
[XmlRoot(ElementName = "Sensors")]
public class Sensors
{
    /// <summary>
    /// XmlElement on a list means each SensorConfig element sits directly under Sensors with no
    /// extra wrapper, and each becomes one item in document order.
    /// </summary>
    [XmlElement(ElementName = "SensorConfig")]
    public List<SensorConfig> SensorConfig { get; set; }
}

[XmlRoot(ElementName = "LoggingConfig")]
public class LoggingConfig
{
    [XmlElement(ElementName = "IsLoggingEnabled")]
    public string IsLoggingEnabled { get; set; }
}


#endregion Second Level Classes

#region Third Level Classes

[XmlRoot(ElementName = "SensorConfig")]
public class SensorConfig
{
    [XmlElement(ElementName = "UniqueId")]
    public string UniqueId { get; set; }
    /// <summary>
    /// Read by TBGenerateConfigurationFile, which parses its first four characters as hex, so a
    /// LUID shorter than four characters makes that check throw.
    /// </summary>
    [XmlElement(ElementName = "LUID")]
    public string LUID { get; set; }
    [XmlElement(ElementName = "Name")]
    public string Name { get; set; }
    /// <summary>
    /// IsSelected, IsPolling and IsStreaming stay as text; nothing here turns them into bools.
    /// </summary>
    [XmlElement(ElementName = "IsSelected")]
    public string IsSelected { get; set; }
    [XmlElement(ElementName = "IsPolling")]
    public string IsPolling { get; set; }
    [XmlElement(ElementName = "IsStreaming")]
    public string IsStreaming { get; set; }
    [XmlElement(ElementName = "DisabledAxes")]
    public string DisabledAxes { get; set; }
    [XmlElement(ElementName = "Properties")]
    public Properties Properties { get; set; }
    [XmlElement(ElementName = "Plot")]
    public Plot Plot { get; set; }
}
#endregion Third Level Classes

#region Fourth Level Classes

[XmlRoot(ElementName = "Properties")]
public class Properties
{
    /// <summary>
    /// Both primitive lists use XmlElement, so their repeated elements appear side by side inside
    /// Properties, in the order they are written.
    /// </summary>
    [XmlElement(ElementName = "PrimitivePropertyConfigOfUInt32")]
    public List<PrimitivePropertyConfigOfUInt32> PrimitivePropertyConfigOfUInt32 { get; set; }
    [XmlElement(ElementName = "PrimitivePropertyConfigOfString")]
    public List<PrimitivePropertyConfigOfString> PrimitivePropertyConfigOfString { get; set; }
    [XmlElement(ElementName = "SensitivityConfig")]
    public SensitivityConfig SensitivityConfig { get; set; }
}
[XmlRoot(ElementName = "Plot")]
public class Plot
{
    [XmlElement(ElementName = "DisabledAxesInChart")]
    public string DisabledAxesInChart { get; set; }
}

#endregion Fourth Level Classes

#region Fifth Level classes
[XmlRoot(ElementName = "PrimitivePropertyConfigOfUInt32")]
public class PrimitivePropertyConfigOfUInt32
{
    [XmlElement(ElementName = "PropertyType")]
    public string PropertyType { get; set; }
    [XmlElement(ElementName = "Value")]
    public string Value { get; set; }
}

[XmlRoot(ElementName = "PrimitivePropertyConfigOfString")]
public class PrimitivePropertyConfigOfString
{
    [XmlElement(ElementName = "PropertyType")]
    public string PropertyType { get; set; }
    [XmlElement(ElementName = "Value")]
    public string Value { get; set; }
}
[XmlRoot(ElementName = "SensitivityConfig")]
public class SensitivityConfig
{
    [XmlElement(ElementName = "PropertyType")]
    public string PropertyType { get; set; }
    [XmlElement(ElementName = "SingleSensitivities")]
    public SingleSensitivities SingleSensitivities { get; set; }
}

#endregion Fifth Level classes

#region Sixth Level classes
[XmlRoot(ElementName = "SingleSensitivities")]
public class SingleSensitivities
{
    [XmlElement(ElementName = "SingleSensitivityConfig")]
    public List<SingleSensitivityConfig> SingleSensitivityConfig { get; set; }
}

[XmlRoot(ElementName = "SingleSensitivityConfig")]
public class SingleSensitivityConfig
{
    [XmlElement(ElementName = "PropertyType")]
    public string PropertyType { get; set; }
    [XmlElement(ElementName = "Name")]
    public string Name { get; set; }
    [XmlElement(ElementName = "Value")]
    public string Value { get; set; }
}

#endregion Sixth Level classes
