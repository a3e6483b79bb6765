/*
 * Binding settings for an Intec device, defaulting to device index zero, a USB connection and a
 * new device typed FX2.
 */
using System;
using Intel.SSR.Data.Intec;

namespace XMLmanager.EAS_XML
{
    [Serializable]
    public class IntecBindingData : ICloneable
    {
        public enum IntecConnectionTypes { USB }

        public int DeviceIndex { get; set; }
        public IntecConnectionTypes IntecConnectionType { get; set; }
        public IntecDevice IntecDevice { get; set; }

        public IntecBindingData()
        {
            DeviceIndex = 0;
            IntecConnectionType = IntecConnectionTypes.USB;
            IntecDevice = new IntecDevice();
            IntecDevice.DeviceType = IntecUsbDeviceType.FX2;
        }

        /// <summary>
        /// The memberwise copy shares the same IntecDevice instance with the original, unlike the
        /// value-type fields.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
