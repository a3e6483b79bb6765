/*
 * Describes one PET event pattern as a set of field values, each with an Ignore flag that turns
 * the field into a wildcard. The Parse overloads turn CSV cells into a value and a flag. The
 * Matches overloads compare a pattern with a received event or another pattern, and ToString
 * writes the pattern out with "N/A" for ignored fields. Matching looks only at sensor type, event
 * type, offset and the five EventData bytes. The other fields are stored and printed but never
 * compared.
 */
using System;

using HLAPI.Services;

namespace Amt.PETEvents
{
    public class PetDefinition
    {
        /// <summary>
        /// Name is not used by Matches or ToString.
        /// </summary>
        public string Name;
        public uint EventSensorType { get; set; }
        public uint EventType { get; set; }
        public uint EventOffset { get; set; }
        public string EventSourceType { get; set; }
        public uint EventSeverity { get; set; }
        public uint DeviceAddress { get; set; }
        public uint SensorNumber { get; set; }
        public uint Entity { get; set; }
        public uint EntityInstance { get; set; }
        public uint[] EventData { get; set; }

        /// <summary>
        /// All flags default to true, so a definition built in code matches every event until flags
        /// are cleared.
        /// </summary>
        public bool IgnoreEventSensorType = true;
        public bool IgnoreEventType = true;
        public bool IgnoreEventOffset = true;
        public bool IgnoreEventSourceType = true;
        public bool IgnoreEventSeverity = true;
        public bool IgnoreDeviceAddress = true;
        public bool IgnoreSensorNumber = true;
        public bool IgnoreEntity = true;
        public bool IgnoreEntityInstance = true;
        public bool IgnoreEventData1 = true;
        public bool IgnoreEventData2 = true;
        public bool IgnoreEventData3 = true;
        public bool IgnoreEventData4 = true;
        public bool IgnoreEventData5 = true;
        /// <summary>
        /// Both constructors set up a five-slot EventData. The Matches length checks cover an array
        /// later replaced through the setter.
        /// </summary>
        public PetDefinition()
        {
            Name = "";
            EventData = new uint[5];
            return;
        }
        /// <summary>
        /// Cells that are "N/A" in any case, empty or null count as ignored and give 0. Any other
        /// cell must be hex digits followed by one more character.
        /// </summary>
        public static uint Parse(string petFieldValue, out bool ignoreField)
        {
            if ((string.Compare(petFieldValue, "N/A", true) == 0) || (string.IsNullOrEmpty(petFieldValue)) )
            {
                ignoreField = true;
                return 0;
            }

            ignoreField = false;

            // remove the ending char
            petFieldValue = petFieldValue.Substring(0, petFieldValue.Length - 1);    

            // For example "1FH" becomes "1F" and then 31. Values above FF throw OverflowException,
            // and a one-character cell leaves an empty string, which throws FormatException.
            // Results are always in the range 0 to 255.
            return byte.Parse(petFieldValue, System.Globalization.NumberStyles.AllowHexSpecifier);
         }

        /// <summary>
        /// Expects a "0x0" prefix. Null or empty input throws, and input shorter than three
        /// characters throws ArgumentOutOfRangeException.
        /// </summary>
        public static uint Parse(string petFieldValue)
        {

            if ((string.IsNullOrEmpty(petFieldValue)))
            {
                throw new ArgumentNullException(nameof(petFieldValue));
            }

            // remove the first 3 chars 0x0
            petFieldValue = petFieldValue.Substring(3, petFieldValue.Length - 3);

            // For example "0x0A" becomes "A" and then 10.
            return byte.Parse(petFieldValue, System.Globalization.NumberStyles.AllowHexSpecifier);
        }



        public bool Matches(PETEventArgs eventArgs)
        {

            if(eventArgs == null)
            {
                throw new ArgumentNullException(nameof(eventArgs));
            }

            // The non-short-circuit & evaluates every term, so eventArgs.EventSensorType,
            // EventType, EventOffset and EventData must be non-null even when their fields are
            // ignored. If either array is too short for an index, that comparison is false, and
            // only the matching Ignore flag can pass it.
            return (((EventSensorType == eventArgs.EventSensorType.Id)|| IgnoreEventSensorType) &
                         ((EventType == eventArgs.EventType.Id) || IgnoreEventType) &
                         ((EventOffset == (uint)eventArgs.EventOffset.Id) || IgnoreEventOffset) &
                         (((EventData.Length > 0) && (eventArgs.EventData.Length > 0) && (EventData[0] == (uint)eventArgs.EventData[0])) || (IgnoreEventData1)) &
                         (((EventData.Length > 1) && (eventArgs.EventData.Length > 1) && (EventData[1] == (uint)eventArgs.EventData[1])) || (IgnoreEventData2)) &
                         (((EventData.Length > 2) && (eventArgs.EventData.Length > 2) && (EventData[2] == (uint)eventArgs.EventData[2])) || (IgnoreEventData3)) &
                         (((EventData.Length > 3) && (eventArgs.EventData.Length > 3) && (EventData[3] == (uint)eventArgs.EventData[3])) || (IgnoreEventData4)) &
                         (((EventData.Length > 4) && (eventArgs.EventData.Length > 4) && (EventData[4] == (uint)eventArgs.EventData[4])) || (IgnoreEventData5)));
        }

        public bool Matches(PetDefinition eventArgs)
        {

            if (eventArgs == null)
            {
                throw new ArgumentNullException(nameof(eventArgs));
            }

            // Same rule as the event overload, using this definition's flags only. A.Matches(B)
            // can therefore differ from B.Matches(A).
            return (((EventSensorType == eventArgs.EventSensorType) || IgnoreEventSensorType) &
                         ((EventType == eventArgs.EventType) || IgnoreEventType) &
                         ((EventOffset == eventArgs.EventOffset) || IgnoreEventOffset) &
                         (((EventData.Length > 0) && (eventArgs.EventData.Length > 0) && (EventData[0] == eventArgs.EventData[0])) || (IgnoreEventData1)) &
                         (((EventData.Length > 1) && (eventArgs.EventData.Length > 1) && (EventData[1] == eventArgs.EventData[1])) || (IgnoreEventData2)) &
                         (((EventData.Length > 2) && (eventArgs.EventData.Length > 2) && (EventData[2] == eventArgs.EventData[2])) || (IgnoreEventData3)) &
                         (((EventData.Length > 3) && (eventArgs.EventData.Length > 3) && (EventData[3] == eventArgs.EventData[3])) || (IgnoreEventData4)) &
                         (((EventData.Length > 4) && (eventArgs.EventData.Length > 4) && (EventData[4] == eventArgs.EventData[4])) || (IgnoreEventData5)));
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, so this one runs only
        /// when a name is passed.
        /// </summary>
        public PetDefinition(string name = "")
        {
                    this.Name = name;
                    EventData = new uint[5];
        }

        /// <summary>
        /// Each value that is not ignored prints as two-digit hex, for example 31 gives "0x1F".
        /// </summary>
        public override string ToString()
        {
            string str="" ;

            str += string.Format("EventSensorType = {0}",
                IgnoreEventSensorType
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventSensorType));
            str += string.Format(", EventType = {0}",
                IgnoreEventType
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventType));
            str += string.Format(", EventOffset = {0}",
                IgnoreEventOffset
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventOffset));
            // uint.Parse expects the decimal text that LoadPetDefinitions stores. Other text
            // throws when this field is not ignored.
            str += string.Format(", EventSourceType = {0}",
                IgnoreEventSourceType
                    ? "N/A"
                    : string.Format("0x{0:X2}", uint.Parse(EventSourceType)));
            str += string.Format(", EventSeverity = {0}",
                IgnoreEventSeverity
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventSeverity));
            str += string.Format(", SensorDeviceAddress = {0}",
                IgnoreDeviceAddress
                    ? "N/A"
                    : string.Format("0x{0:X2}", DeviceAddress));
            str += string.Format(", SensorNumber = {0}",
                IgnoreSensorNumber
                    ? "N/A"
                    : string.Format("0x{0:X2}", SensorNumber));
            str += string.Format(", Entity = {0}",
                IgnoreEntity
                    ? "N/A"
                    : string.Format("0x{0:X2}", Entity));
            str += string.Format(", EntityInstance = {0}",
                IgnoreEntityInstance
                    ? "N/A"
                    : string.Format("0x{0:X2}", EntityInstance));
            // The EventData indexes assume five slots whenever these flags are false.
            str += string.Format(", EventData1 = {0}",
                IgnoreEventData1
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventData[0]));
            str += string.Format(", EventData2 = {0}",
                IgnoreEventData2
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventData[1]));
            str += string.Format(", EventData3 = {0}",
                IgnoreEventData3
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventData[2]));
            str += string.Format(", EventData4 = {0}",
                IgnoreEventData4
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventData[3]));
            str += string.Format(", EventData5 = {0}",
                IgnoreEventData5
                    ? "N/A"
                    : string.Format("0x{0:X2}", EventData[4]));

            return str;
        }
    }



}
