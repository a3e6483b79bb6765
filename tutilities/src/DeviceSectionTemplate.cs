/*
 * Holds one device's section values as strings, set only through the sixteen-argument constructor;
 * afterwards every property except SubbusRange is read-only. The six base-address arguments are
 * passed through Converter.Remove0x and stored twice: in their own fields, and in
 * BaseAddressesList at indexes 0 to 5. The [Serializable] mark lets BinaryFormatter in Serializer
 * write instances to a file, and Clone gives a shallow copy.
 */
using System;
using System.Linq;

namespace tutilities
{
    /// <summary>
    /// A class that is used for storing information from the system.ini file
    /// for specified device in Device sections
    /// </summary>
    [Serializable()]
    public class DeviceSectionTemplate : ICloneable
    {
        private String deviceHeaderName;
        /// <summary>
        /// The only property with a public setter, so it can change after construction; the full
        /// constructor also sets it from subbusRange.
        /// </summary>
        public String SubbusRange { get; set; }

        public String DeviceHeaderName
        {
            get { return deviceHeaderName; }
        }


        private String headerType;
        public String HeaderType
        {
            get { return headerType; }
        }

        private String deviceName;
        public String DeviceName
        {
            get { return deviceName; }
        }

        private String bus;
        public String Bus
        {
            get { return bus; }
        }

        private String device;
        public String Device
        {
            get { return device; }
        }

        private String function;
        public String Function
        {
            get { return function; }
        }

        private String deviceID;
        public String DeviceID
        {
            get { return deviceID; }
        }

        private String vendorID;
        public String VendorID
        {
            get { return vendorID; }
        }

        private String memSpace;
        public String MemSpace
        {
            get { return memSpace; }
        }

        private String baseAddress0;
        public String BaseAddress0
        {
            get { return baseAddress0; }
        }

        private String baseAddress1;
        public String BaseAddress1
        {
            get { return baseAddress1; }
        }

        private String baseAddress2;
        public String BaseAddress2
        {
            get { return baseAddress2; }
        }

        private String baseAddress3;
        public String BaseAddress3
        {
            get { return baseAddress3; }
        }

        private String baseAddress4;
        public String BaseAddress4
        {
            get { return baseAddress4; }
        }

        private String baseAddress5;
        public String BaseAddress5
        {
            get { return baseAddress5; }
        }

        /// <summary>
        /// Holds the same six strings as BaseAddress0 to BaseAddress5, in that order, so a base
        /// address can be picked by index; for example, BaseAddressesList[2] equals BaseAddress2.
        /// </summary>
        private String[] baseAddressesList;
        public String[] BaseAddressesList
        {
            get { return baseAddressesList; }
        }

        /// <summary>
        /// Leaves every field null, including BaseAddressesList, so indexing that array on such an
        /// instance throws NullReferenceException.
        /// </summary>
        public DeviceSectionTemplate()
        {

        }

        /// <summary>
        /// Parameter order differs from field order: headerType and subbusRange come last, after
        /// the base addresses, so positional callers must follow this list exactly.
        /// </summary>
        public DeviceSectionTemplate(String deviceHeaderName,
                                     String deviceName,
                                     String bus,
                                     String device,
                                     String function,
                                     String deviceID,
                                     String vendorID,
                                     String memSpace,
                                     String baseAddress0,
                                     String baseAddress1,
                                     String baseAddress2,
                                     String baseAddress3,
                                     String baseAddress4,
                                     String baseAddress5,
                                     String headerType,
                                     String subbusRange)
        {
            this.deviceHeaderName = deviceHeaderName;
            this.deviceName = deviceName;
            this.bus = bus;
            this.device = device;
            this.function = function;
            this.deviceID = deviceID;
            this.vendorID = vendorID;
            this.memSpace = memSpace;
            // Converter.Remove0x runs on the base addresses only; name, bus, device, function and
            // the IDs are stored exactly as given.
            this.baseAddress0 = Converter.Remove0x(baseAddress0);
            this.baseAddress1 = Converter.Remove0x(baseAddress1);
            this.baseAddress2 = Converter.Remove0x(baseAddress2);
            this.baseAddress3 = Converter.Remove0x(baseAddress3);
            this.baseAddress4 = Converter.Remove0x(baseAddress4);
            this.baseAddress5 = Converter.Remove0x(baseAddress5);
            this.headerType = headerType;
            this.SubbusRange = subbusRange;

            // Built after the six fields are set, so the array holds the Remove0x results, not the
            // raw arguments.
            this.baseAddressesList = new String[6];
            baseAddressesList[0] = this.baseAddress0;
            baseAddressesList[1] = this.baseAddress1;
            baseAddressesList[2] = this.baseAddress2;
            baseAddressesList[3] = this.baseAddress3;
            baseAddressesList[4] = this.baseAddress4;
            baseAddressesList[5] = this.baseAddress5;

        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly. The strings are immutable, but the clone shares
        /// the same BaseAddressesList array, so writing an element through one instance changes
        /// what the other sees.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        
    }
}
