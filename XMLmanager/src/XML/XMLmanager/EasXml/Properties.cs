/*
 * Numbered keys for register and field properties, counted from one.
 */
namespace XML.XMLmanager.EasXml
{
    public enum Properties
    {
        offset = 1,
        size = 2,
        access = 3,
        defaultValue = 4,
        startBit = 5,
        endBit = 6,
    };
}
