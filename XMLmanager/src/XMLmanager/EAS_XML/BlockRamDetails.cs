using System;

using System.Drawing;
namespace XMLmanager.EAS_XML
{
    /// <summary>
    /// Block RAM layout attached to a register. All members are strings, numbers or a Color, so the
    /// member-wise copy in Clone is complete.
    /// </summary>
    [Serializable]
    public class BlockRamDetails : ICloneable
    {
        /// <summary>
        ///  Name of the bundle
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///  Number of entries
        /// </summary>
        public double NumOfEntries { get; set; }

        /// <summary>
        /// Ram offset
        /// </summary>
        public string RamOffset { get; set; }

        /// <summary>
        /// Unit offset : offset from the address space start
        /// </summary>
        public string UnitOffset { get; set; }

        /// <summary>
        /// Color assigned for entries
        /// </summary>
        public Color BlockColor { get; set; }

        /// <summary>
        /// Number of registers in a Multiple bundle details register
        /// </summary>
        public int NumOfRegisters { get; set; }
        /// <summary>
        /// Offset of the first register
        /// </summary>
        public string FirstRegOffset { get; set; }
        /// <summary>
        /// Default constructor
        /// </summary>
        public BlockRamDetails()
        {
            Name = "";
            NumOfEntries = 0;
            // Offsets are kept as hexadecimal strings, and "0x0" means no offset.
            RamOffset = "0x0";
            UnitOffset = "0x0";
            BlockColor = Color.Orange;
            NumOfRegisters = 0;
            FirstRegOffset = "0";
        }

        /// <summary>
        /// Copy of this object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
