/*
 * XML-serializable shapes for SPI answer sheets and their validation schema. SPIAnswerSheetSKL
 * lists steps, each with an SKL step name and its answer strings. SpiAnswerSheetSchema lists, for
 * each step, the expected answer count and numeric rules, which SpiAnswerSheetValidator applies.
 */
using System;
using System.Collections.Generic;

namespace PINewSpiFlash.UserConfig
{
    [System.Xml.Serialization.XmlRoot(ElementName = "SpiUserConfig", IsNullable = false)]
    public struct SPIAnswerSheetSKL
    {
        [System.Xml.Serialization.XmlArray(ElementName = "StepsList")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Step", IsNullable = false)]
        public List<StepSKL> Steps { get; set; }
    }

    /// <summary>
    /// Because these are structs, their lists stay null until deserialization or code assigns them.
    /// </summary>
    public struct StepSKL
    {
        public AnswerSheet.SKLStepNames StepName { get; set; }

        [System.Xml.Serialization.XmlArray(ElementName = "AnswersList")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Answer", IsNullable = false)]
        public List<String> AnswersList { get; set; }
    }

    [System.Xml.Serialization.XmlRoot(ElementName = "SpiAnswerSheetSchema", IsNullable = false)]
    public struct SpiAnswerSheetSchema
    {
        /// <summary>
        /// SpiAnswerSheetValidator compares this with the number of steps in the sheet and rejects
        /// any mismatch.
        /// </summary>
        public uint ExpectedNumberOfSteps { get; set; }

        [System.Xml.Serialization.XmlArray(ElementName = "StepsList")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "StepSchema", IsNullable = false)]
        public List<StepSchema> Steps { get; set; }
    }

    public struct StepSchema
    {
        /// <summary>
        /// SpiAnswerSheetValidator finds the matching sheet step by calling Equals on this enum
        /// value.
        /// </summary>
        public SPI_008Steps.StepNames StepName { get; set; }

        public uint ExpectedNumberOfAnswers { get; set; }

        [System.Xml.Serialization.XmlArray(ElementName = "AnswersList")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "AnswerSchema", IsNullable = false)]
        public List<AnswerSchema> AnswersList { get; set; }
    }

    public struct AnswerSchema
    {
        /// <summary>
        /// A null bound leaves that end of the range open; both bounds are inclusive in
        /// SpiAnswerSheetValidator.
        /// </summary>
        public int? MinValue { get; set; }
        public int? MaxValue { get; set; }

        /// <summary>
        /// NumberStyles.None turns off every parse and range check for that answer; HexNumber also
        /// accepts a leading "0x".
        /// </summary>
        public System.Globalization.NumberStyles NumberStyle { get; set; }
    }
}
