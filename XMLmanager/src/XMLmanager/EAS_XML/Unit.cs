using System;
using System.Collections.Generic;
using System.Drawing;

namespace XMLmanager.EAS_XML
{
    /// <summary>
    /// A named block of registers. Its full name is the prefix, middle name and suffix joined
    /// together, with "#" replaced by DuplicationIndex.
    /// </summary>
    [Serializable]
    public class Unit : ICloneable
    {
        /// <summary>
        /// Appears in names, prefixes and suffixes. Example: prefix "CH#_" with DuplicationIndex
        /// "2" expands to "CH2_".
        /// </summary>
        public static readonly string IndexWildcard = "#";

        private List<Register> registers = new List<Register>();
        private string name = string.Empty;
        private string prefix = string.Empty;
        private string suffix = string.Empty;
        private string baseAddress;

        /// <summary>
        /// Unit-level strings that Clone copies by reference along with the rest.
        /// </summary>
        public string UnitDesctiprion { get; set; }

        public string UnitBaseAddress { get; set; }

        /// <summary>
        /// Gets or Sets the unit's group color.
        /// </summary>
        public Color GroupColor { get; set; }

        /// <summary>
        /// Gets or Sets the unit's group name.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the unit's parent
        /// </summary>

        public Unit Parent { get; set; }

        /// <summary>
        /// Gets or sets the unit's associated childs
        /// </summary>
        public HashSet<Unit> Childs { get; set; }


        /// <summary>
        /// Gets or Sets the unit's memory space exponent.
        /// </summary>
        public int MemorySpaceExp { get; set; }

        /// <summary>
        /// Gets or Sets the unit's DuplicationIndex.
        /// </summary>
        public string DuplicationIndex { get; set; }

        /// <summary>
        /// DuplicationIndex starts at "0", so a wildcard name expands to index 0 until it is set.
        /// </summary>
        public Unit()
        {
            this.GroupColor = System.Drawing.Color.Empty;
            this.GroupName = String.Empty;
            this.Parent = null;
            Childs = new HashSet<Unit>();
            this.prefix = string.Empty;
            this.suffix = string.Empty;
            baseAddress = string.Empty;
            UnitBaseAddress = "00000000";
            this.DuplicationIndex = "0";
        }

        /// <summary>
        /// Gets or Sets the unit's registers.
        /// </summary>
        public List<Register> Registers
        {
            get { return this.registers; }
            set { this.registers = value; }
        }

        /// <summary>
        /// Gets or Sets the unit's name.
        /// Since parsing of the unit/register prefix should be chacked first, their readings are done through the get parameter.
        /// </summary>
        public string MidleName
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// This value is built on every read. Assigning the name must therefore go through
        /// MidleName.
        /// </summary>
        public string Name
        {
            get { return (this.prefix + this.name + this.Suffix).Replace(IndexWildcard, DuplicationIndex); }
            private set { this.name = value; }
        }

        /// <summary>
        /// Gets or Sets the unit's prefix.
        /// </summary>
        public string Prefix
        {
            get { return this.prefix; }
            // Null is stored as empty so that the concatenation in Name and the Replace call never
            // see null.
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
        /// Gets or Sets the unit's suffix.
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

        public string BaseAddress
        {
            get { return this.baseAddress; }
            set { this.baseAddress = value; }
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            Unit newUnit = (Unit)this.MemberwiseClone();
            newUnit.registers = new List<Register>();
            for (int i = 0; i < this.registers.Count; i++)
            {
                newUnit.registers.Add((Register)this.registers[i].Clone());
            }
            if (this.Childs != null)
                newUnit.Childs = new HashSet<Unit>(this.Childs);

            return newUnit;

        }

        /// <summary>
        /// Registers take the expanded prefix, so registers inside duplicated units get distinct
        /// names.
        /// </summary>
        public string GetPrefixForRegister()
        {
            return Prefix.Replace(IndexWildcard, DuplicationIndex);
        }

        public string GetSuffixForRegister()
        {
            return Suffix.Replace(IndexWildcard, DuplicationIndex);
        }

        /// <summary>
        /// Returns the index if the register exists, otherwise -1.
        /// </summary>
        /// <param name="registerName"></param>
        /// <param name="ignoreCase">whether or not to ignore the case.</param>
        /// <returns></returns>
        public int GetRegisterIndex(string registerName, bool ignoreCase)
        {
            for (int i = 0; i < this.registers.Count; i++)
            {
                if (ignoreCase == true)
                {
                    if (this.registers[i].Name.ToLower() == registerName.ToLower())
                    {
                        return i;
                    }
                }
                else
                {
                    if (this.registers[i].Name == registerName)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts the number of registers under group.
        /// </summary>
        /// <returns></returns>
        public int CountNumberOfUnitsUnderGroup()
        {
            int count = 0;
            for (int i = 0; i < this.registers.Count; i++)
            {
                if (this.registers[i].GroupName != string.Empty)
                {
                    count++;
                }
            }

            return count;
        }
        /// <summary>
        /// Size in bytes of 2^exponent four-byte words. Example: an exponent of 10 gives 1024 * 4 =
        /// 4096.
        /// </summary>
        public long GetMemorySpaceSize(int exponent)
        {
            long memSpace = (long)Math.Pow(2, exponent);
            memSpace = memSpace * 4;
            return memSpace;
        }
        public long GetMemorySpaceSize()
        {
            return GetMemorySpaceSize(MemorySpaceExp);
        }
    }
}
