/*
 * XML-serializable structs for an SpiUserConfig root holding a StepsList of Step elements, each
 * naming its step and keeping its answers as strings in an AnswersList.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PINewSpiFlash.UserConfig
{
    [XmlRoot(ElementName = "SpiUserConfig", IsNullable = false)]
    public struct SpiAnswerSheet
    {
        [XmlArray(ElementName = "StepsList")]
        [XmlArrayItem(ElementName = "Step", IsNullable = false)]
        public List<Step> Steps{get; set;}
    }

    public struct Step
    {
        public SPI_008Steps.StepNames StepName{ get; set;}

        [XmlArray(ElementName = "AnswersList")]
        [XmlArrayItem(ElementName = "Answer", IsNullable = false)]
        public List<string> AnswersList { get; set;} 
    }

    
    
}
