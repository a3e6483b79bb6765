using System;

namespace tutilities
{
    /// <summary>
    /// A utility class representing the Device Bus Function of a device 
    /// that is being modified
    /// </summary>
    [Serializable()]
    public class BusDeviceFunction : ICloneable
    {
        #region fields

        /// <summary>
        /// All three parts are kept as strings exactly as set. Nothing here parses or checks them,
        /// so null, empty or non-numeric values are stored as they are.
        /// </summary>
        string bus;
        string device;
        string function;

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BusDeviceFunction()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// get/set bus
        /// </summary>
        public string Bus
        {
            get { return bus; }
            set { bus = value; }
        }

        /// <summary>
        /// get/set device
        /// </summary>
        public string Device
        {
            get { return device; }
            set { device = value; }
        }

        /// <summary>
        /// get/set function
        /// </summary>
        public string Function
        {
            get { return function; }
            set { function = value; }
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// MemberwiseClone makes a shallow copy. The fields are immutable strings, so the clone
        /// shares no state that can be changed through the original.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
