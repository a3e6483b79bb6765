using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// A power rules file: the &lt;Rules&gt; root holding &lt;Rule&gt; rows, read in file order.
    /// </summary>
    [Serializable]
    [XmlRoot("Rules")]
    public class Rules : List<Rule>
    {
    }
}
