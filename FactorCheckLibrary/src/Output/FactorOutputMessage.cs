/*
 * A single scan message with its text, its verbosity and an optional FactorItem, serializable to
 * XML.
 */
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Configuration.Bluetooth;

namespace FactorCheckLibrary.Output
{
    /// <summary>
    /// Lets the FactorItem property, whose declared type is abstract, be written and read as a
    /// BluetoothWirelessCard.
    /// </summary>
    [XmlInclude(typeof(BluetoothWirelessCard))]
    public class FactorOutputMessage
    {
        public string Message { get; set; }
        public Verbosity MessageVerbosity { get; set; }
        public FactorItem FactorItem { get; set;}

        /// <summary>
        /// Parameterless constructor for XmlSerializer. It leaves Message and FactorItem null and
        /// verbosity at Low, the zero value.
        /// </summary>
        public FactorOutputMessage() {}

        public FactorOutputMessage(Verbosity msgVerbosity, string msg)
        {
            MessageVerbosity = msgVerbosity;
            Message = msg;
        }

        public FactorOutputMessage(Verbosity msgVerbosity, string msg, FactorItem factorItem)
        {
            MessageVerbosity = msgVerbosity;
            Message = msg;
            FactorItem = factorItem;
        }

        public enum Verbosity
        {
            Low = 0,
            High,
        }
    }
}
