using System;
using System.Collections.Generic;
using System.Drawing;

namespace XMLmanager.EAS_XML
{
    [Serializable]
    public enum AccessRdlType { rw, wr, r, w, na }

    [Serializable]
    public enum AccessType { NNS, RO, RW, HwInit, RW1C, ROS, RWS, RW1CS, RsvdP, RsvdZ, MIXED }

    [Serializable]
    public enum ResetType { reset_a, reset_b }

    /// <summary>
    /// A register with its bit fields. The full name is the prefix, middle name and suffix, with no
    /// wildcard replacement at this level.
    /// </summary>
    [Serializable]
    public class Register : ICloneable
    {
        private List<Field> fields = new List<Field>();
        private string name;
        private string prefix = string.Empty;
        private string suffix = string.Empty;
        private string offset;
        private string size;
        private AccessType access;
        private ResetType rst;
        private string accessTypeString;
        private string rstTypeString;
        private string defaultValue;
        private string _value;
        private string description;
        // Size in bytes of the register buffer to create on the console. (Set if count size or size in block)
        public string BufferSizeInBytes { get; set; }

        public Color RegisterTextColor { get; set; }

        public string Type { get; set; }

        // Size in bytes of the register or -1 if size is not set.
        public Int64 SizeInBytes { get; set; }

        /// <summary>
        /// Gets or Sets the register's group color.
        /// </summary>
        public Color GroupColor { get; set; }

        /// <summary>
        /// Gets or Sets the register's group name.
        /// </summary>
        public string GroupName { get; set; }

        public String Formula { get; set; }

        /// <summary>
        /// True - if register is a Block ram, else False
        /// </summary>
        public bool BlockRam { get; set; }

        /// <summary>
        /// Block ram associated details
        /// </summary>
        public BlockRamDetails BundleDetails { get; set; }

        /// <summary>
        /// Type defaults to "ULONG32". Size and SizeInBytes are left unset, so SizeInBytes is 0
        /// until someone assigns it.
        /// </summary>
        public Register()
        {
            this.RegisterTextColor = Color.Black;
            this.GroupColor = System.Drawing.Color.Empty;
            this.Type = "ULONG32";
            this.GroupName = String.Empty;
            this.offset = String.Empty;
            this.accessTypeString = string.Empty;
            this.rstTypeString = string.Empty;
            this.defaultValue = string.Empty;
            this._value = String.Empty;
            this.description = string.Empty;
            this.GroupName = string.Empty;
            this.Formula = null;
            BlockRam = false;
            BundleDetails = new BlockRamDetails();
        }

        /// <summary>
        /// Gets or Sets the Register description.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets or Sets the register fields.
        /// </summary>
        public List<Field> Fields
        {
            get { return this.fields; }
            set { this.fields = value; }
        }

        /// <summary>
        /// Gets or Sets the Register value.
        /// </summary>
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        /// <summary>
        /// Gets or Sets the register's name. Since parsing of the unit/register prefix should be chacked first, their  readings are done through the get parameter.
        /// </summary>
        public string Name
        {
            get { return this.prefix + this.name + this.Suffix; }
            private set { this.name = value; }
        }

        public string MidleName
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or Sets the register's prefix.
        /// </summary>
        public string Prefix
        {
            get { return this.prefix; }
            set
            {
                if (value != null)
                {
                    this.prefix = value;
                }
                else
                {
                    this.prefix = String.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the register's suffix.
        /// </summary>
        public string Suffix
        {
            get { return this.suffix; }
            set
            {
                if (value != null)
                {
                    this.suffix = value;
                }
                else
                {
                    this.suffix = String.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the register's Offset.
        /// </summary>
        public string Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }

        /// <summary>
        /// Gets or Sets the register's size.
        /// </summary>
        public string Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Gets or Sets the register's access.
        /// </summary>
        public AccessType Access
        {
            get { return this.access; }
            set { this.access = value; }
        }

        /// <summary>
        /// Gets or Sets the register's reset.
        /// </summary>
        public ResetType Rst
        {
            get { return this.rst; }
            set { this.rst = value; }
        }

        /// <summary>
        /// Gets or Sets the Register's default value.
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
        /// Adjusts a hex string to 2 hex digits per byte of SizeInBytes. Example: size 4 turns "1F"
        /// into "0000001F", and "00000ABC1" becomes "0000ABC1". The value is not truncated once a
        /// leading digit is non-zero. A size of 0 or less strips all leading zeros. A null value
        /// throws.
        /// </summary>
        private string Aligned(string val)
        {
            string result = val;

            if (SizeInBytes <= 4 /*ULONG32 value, aligned with prefix 0's acording to its size */)
            {
                Int64 bitSize = SizeInBytes * 8;

                // Pads on the left with '0' until the string reaches the target number of digits.
                for (; result.Length < Math.Ceiling(bitSize / 4.0); result = "0" + result);

                // Removes only leading zeros, and stops at the first significant digit even if the
                // string is still too long.
                for (; result.Length > Math.Ceiling(bitSize / 4.0); result = result.Remove(0, 1))
                    if (result[0] != '0')
                        break;
            }

            return result;
        }

        /// <summary>
        /// Gets or Sets the Register's access type string.
        /// </summary>
        public string AccessTypeString
        {
            get { return this.accessTypeString; }
            set { this.accessTypeString = value; }
        }

        /// <summary>
        /// Gets or Sets the Register's reset type string.
        /// </summary>
        public string RstTypeString
        {
            get { return this.rstTypeString; }
            set { this.rstTypeString = value; }
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            Register newRegister = (Register)this.MemberwiseClone();
            newRegister.Fields = new List<Field>();
            for (int i = 0; i < this.fields.Count; i++)
            {
                newRegister.Fields.Add((Field)this.fields[i].Clone());
            }

            return newRegister;
        }
    }
}
