/*
 * Shared string constants naming properties: offset, size, access, default value, and start and
 * end bits.
 */
namespace XML.XMLmanager.EasXml
{
    /// <summary>
    /// Sealed with only constant members, so nothing here needs an instance.
    /// </summary>
    public sealed class PropertiesNames
    {
        public const string offset = "Offset";
        public const string size = "Size";
        public const string access = "Access";
        public const string defaultValue = "DefaultValue";
        public const string startBit = "StartBit";
        public const string endBit = "EndBit";
    }
}
