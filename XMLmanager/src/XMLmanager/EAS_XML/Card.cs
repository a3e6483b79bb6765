using System;
using System.Collections;
using System.Collections.Generic;

namespace XMLmanager.EAS_XML
{
    /// <summary>
    /// Root of a register map. A card holds units and one binding object per access type, and
    /// DevAccessType selects which binding applies.
    /// </summary>
    [Serializable]
    public class Card : ICloneable
    {
        public enum DeviceAccessType { PCIe, UsbToI2C, Intec, FX3 };

        private string name;
        private DeviceAccessType deviceAccessType;
        private int cardIndex;

        /// <summary>
        /// Clone copies this table by reference, so a clone shares its groups with the source card.
        /// </summary>
        public Hashtable GroupList { get; set; }

        private List<Unit> units = new List<Unit>();
        private PCIeBindingData pcieBindingInfo = new PCIeBindingData();
        private USBtoI2CBindingData usbToI2CBindingData = new USBtoI2CBindingData();
        private FX3BindingData fx3BindingData = new FX3BindingData();
        private bool enableBindingInfo = true;
        /// <summary>
        /// Clone copies this set by reference, so a clone shares it with the source card.
        /// </summary>
        private HashSet<string> registerNames = new HashSet<string>();

        //offset bits
        private string offsetBits;

        /// <summary>
        /// Only the Intec binding and GroupList are built here. The other bindings come from their
        /// field initialisers.
        /// </summary>
        public Card()
        {
            this.IntecBindingData = new IntecBindingData();
            this.GroupList = new Hashtable();
        }

        public HashSet<string> RegisterNames
        {
            get { return this.registerNames; }
            set { this.registerNames = value; }
        }

        /// <summary>
        /// Flag, whether to use the binding information in a particular card of XML.
        /// </summary>
        public bool EnableBindingInfo
        {
            get { return this.enableBindingInfo; }
            set { this.enableBindingInfo = value; }
        }

        /// <summary>
        /// Gets or Sets the Units in the card.
        /// </summary>
        public List<Unit> Units
        {
            get { return this.units; }
            set { this.units = value; }
        }

        /// <summary>
        /// Gets or Sets the card name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or Sets the card index.
        /// </summary>
        public int CardIndex
        {
            get { return this.cardIndex; }
            set { this.cardIndex = value; }
        }

        // Gets or Sets the card offset bits.
        public string OffsetBits
        {
            get { return this.offsetBits; }
            set { this.offsetBits = value; }
        }

        /// <summary>
        /// Gets or Sets the card's device access type.
        /// </summary>
        public DeviceAccessType DevAccessType
        {
            get { return this.deviceAccessType; }
            set { this.deviceAccessType = value; }
        }

        /// <summary>
        /// Gets or Sets the card's PCIe binding information
        /// </summary>
        public PCIeBindingData PcieBindingInfo
        {
            get { return this.pcieBindingInfo; }
            set { this.pcieBindingInfo = value; }
        }

        /// <summary>
        /// Gets or Sets the card's UsbToI2C binding information.
        /// </summary>
        public USBtoI2CBindingData UsbToI2CBindingData
        {
            get { return this.usbToI2CBindingData; }
            set { this.usbToI2CBindingData = value; }
        }

        public IntecBindingData IntecBindingData
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the index of the specified unit, or -1 if it does not exist, taking into account the index wildcard
        /// </summary>
        /// <param name="unitName"></param>
        /// <param name="ignoreCase">Whether or not to ignore the case.</param>
        /// <returns></returns>
        public int GetUnitIndex(string unitName, bool ignoreCase)
        {
            for (int i = 0; i < this.units.Count; i++)
            {
                if (ignoreCase == true)
                {
                    if (units[i].Name.ToLower() == unitName.ToLower())
                    {
                        return i;
                    }
                }
                else
                {
                    if (units[i].Name == unitName)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts the number of units under group.
        /// </summary>
        /// <returns></returns>
        public int CountNumberOfUnitsUnderGroup()
        {
            int count = 0;
            for (int i = 0; i < this.units.Count; i++)
            {
                // A unit counts as grouped whenever its GroupName is anything other than empty.
                if (this.units[i].GroupName != string.Empty)
                {
                    count++;
                }
            }

            return count;
        }
        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            Card newCard = (Card)this.MemberwiseClone();
            newCard.units = new List<Unit>();
            for (int i = 0; i < this.units.Count; i++)
            {
                newCard.units.Add((Unit)this.units[i].Clone());
            }
            newCard.UsbToI2CBindingData = (USBtoI2CBindingData)this.UsbToI2CBindingData.Clone();
            newCard.PcieBindingInfo = (PCIeBindingData)this.PcieBindingInfo.Clone();
            newCard.IntecBindingData = (IntecBindingData)this.IntecBindingData.Clone();
            return newCard;
        }

    }
}
