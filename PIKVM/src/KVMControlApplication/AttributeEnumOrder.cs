using System;

namespace KVMControlApplication
{
    /// <summary>
    /// AttributeEnumOrder is an attribute that can be used to specify the order of enum values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AttributeEnumOrder : Attribute
    {
        /// <summary>
        /// Set only by the constructor and never changed afterward. Any int is accepted, including
        /// negative or duplicate values; nothing here enforces uniqueness or applies the ordering.
        /// </summary>
        private int _val;

        /// <summary>
        /// Initializes a new instance of the AttributeEnumOrder class with the specified value.
        /// </summary>
        /// <param name="val">The value to set for the attribute.</param>
        public AttributeEnumOrder(int val) {_val = val;}

        /// <summary>
        /// Gets the value of the AttributeEnumOrder.
        /// </summary>
        public int Value { get { return _val; } }
    }
}
