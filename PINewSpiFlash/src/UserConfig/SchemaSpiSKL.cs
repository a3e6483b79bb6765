/*
 * SKL counterparts of the answer-sheet schema structures, keyed by AnswerSheet.SKLStepNames
 * instead of SPI_008Steps.StepNames. The root element name is the same SpiAnswerSheetSchema, so
 * XML with that root can be read into either type when its step names parse into the target enum.
 */
using System.Collections.Generic;

namespace PINewSpiFlash.UserConfig
{
    [System.Xml.Serialization.XmlRoot(ElementName = "SpiAnswerSheetSchema", IsNullable = false)]
    public struct SpiAnswerSheetSchemaSKL
    {
        public uint ExpectedNumberOfSteps { get; set; }

        [System.Xml.Serialization.XmlArray(ElementName = "StepsList")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "StepSchema", IsNullable = false)]
        public List<StepSchemaSKL> Steps { get; set; }
    }

    public struct StepSchemaSKL
    {
        public AnswerSheet.SKLStepNames StepName { get; set; }

        /// <summary>
        /// Holds the number of answers the step is expected to contain.
        /// </summary>
        public uint ExpectedNumberOfAnswers { get; set; }

        [System.Xml.Serialization.XmlArray(ElementName = "AnswersList")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "AnswerSchema", IsNullable = false)]
        public List<AnswerSchemaSKL> AnswersList { get; set; }
    }

    public struct AnswerSchemaSKL
    {
        public int? MinValue { get; set; }
        public int? MaxValue { get; set; }

        public System.Globalization.NumberStyles NumberStyle { get; set; }
    }
}
