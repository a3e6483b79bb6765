/*
 * XML root type for deserializing a list of BKCDriver entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SPC.BKC
{
    [XmlRoot("BKCDrivers")]
    public class BKCDrivers : List<BKCDriver>
    {
    }
}
