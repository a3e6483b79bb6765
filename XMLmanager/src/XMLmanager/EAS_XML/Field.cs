using System;
using System.Collections.Generic;
using System.Drawing;

namespace XMLmanager.EAS_XML
{
    /// <summary>
    /// One bit range within a register, with optional named values. The start and end bits are
    /// decimal strings, parsed when needed.
    /// </summary>
    [Serializable]
    public class Field : ICloneable
    {
        private string name;
        private string startBit;
        private string endBit;
        private AccessType access;
        private AccessRdlType hwAccess;
        private AccessRdlType fwAccess;
        private string accessTypeString;
        private string defaultValue;
        private string _value;
        private string description;

        /// <summary>
        /// Value starts as null. AlignedValue throws until Value has been set.
        /// </summary>
        public Color FiledTextColor { get; set; }

        private List<Enumerator> enumerators = new List<Enumerator>();

        public Field()
        {
            this.FiledTextColor = Color.Black;

            this.accessTypeString = string.Empty;
            this.defaultValue = string.Empty;
            this.description = string.Empty;
        }

        /// <summary>
        /// Gets or Sets the field enumerators.
        /// </summary>
        public List<Enumerator> Enumerators
        {
            get { return this.enumerators; }
            set { this.enumerators = value; }
        }

        /// <summary>
        /// Gets or Sets the Field description.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets or Sets the Field value.
        /// </summary>
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        /// <summary>
        /// Gets or Sets the field's name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or Sets the field's start bit.
        /// </summary>
        public string StartBit
        {
            get { return this.startBit; }
            set { this.startBit = value; }
        }

        /// <summary>
        /// Gets or Sets the field's end bit.
        /// </summary>
        public string EndBit
        {
            get { return this.endBit; }
            set { this.endBit = value; }
        }

        /// <summary>
        /// Gets or Sets the field's access.
        /// </summary>
        public AccessType Access
        {
            get { return this.access; }
            set { this.access = value; }
        }

        /// <summary>
        /// Gets or Sets the field's hw access.
        /// </summary>
        public AccessRdlType HwAccess
        {
            get { return this.hwAccess; }
            set { this.hwAccess = value; }
        }

        /// <summary>
        /// Gets or Sets the field's fw access.
        /// </summary>
        public AccessRdlType FwAccess
        {
            get { return this.fwAccess; }
            set { this.fwAccess = value; }
        }

        /// <summary>
        /// Gets and Sets the access type string.
        /// </summary>
        public string AccessTypeString
        {
            get { return this.accessTypeString; }
            set { this.accessTypeString = value; }
        }

        /// <summary>
        /// Gets or Sets the Field's default value.
        /// </summary>
        public string DefaultValue
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        public string AlignedDefaultValue
        {
            get
            {
                return Aligned(DefaultValue);
            }
        }

        public string AlignedValue
        {
            get
            {
                return Aligned(Value);
            }
        }

        /// <summary>
        /// Pads a hex string to ceil(bit count / 4) digits, where bit count is EndBit - StartBit +
        /// 1. Example: bits 3..9 give 7 bits, so 2 digits, and "5" becomes "05". Fields wider than
        /// 32 bits are returned unchanged.
        /// </summary>
        private string Aligned(string val)
        {
            string result = val;

            // Both bits must be valid decimal strings, otherwise Int64.Parse throws.
            Int64 startBitInt = Int64.Parse(StartBit);
            Int64 endBitInt = Int64.Parse(EndBit);
            Int64 bitSize = endBitInt - startBitInt + 1;

            if (bitSize <= 32 /*ULONG32 value, aligned with prefix 0's acording to its size */)
            {
                for (; result.Length < Math.Ceiling(bitSize / 4.0); result = "0" + result) ;

                // Removes only leading zeros. A value with more significant digits than the width
                // stays over-long.
                for (; result.Length > Math.Ceiling(bitSize / 4.0); result = result.Remove(0, 1))
                    if (result[0] != '0')
                        break;
            }

            return result;
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            Field newField = (Field)this.MemberwiseClone();

            newField.Enumerators = new List<Enumerator>();
            for (int i = 0; i < this.Enumerators.Count; i++)
            {
                newField.Enumerators.Add((Enumerator)this.Enumerators[i].Clone());
            }
            return newField;
        }
    }
}
