/*
 * Attribute for properties that carries a friendly name and, optionally, a description and a
 * property type for display.
 */
using System;
namespace Intel.PeTS.TDK
{
    /// <summary>
    /// This class is used to expose test block's subitem to UI.
    /// </summary>
	[AttributeUsage(AttributeTargets.Property)]
    public class DisplayTBPropertyInfo : Attribute
    {
        public string FriendlyName { get; private set; }
        public string Description { get; private set; }
        public Utils.PropertyType PropertyType { get; private set; }

        /// <summary>
        /// With only a name given, Description stays null and PropertyType keeps its default value.
        /// </summary>
        public DisplayTBPropertyInfo(string friendlyName)
        {
            FriendlyName = friendlyName;
        }

        public DisplayTBPropertyInfo(string freindlyName, string description, Utils.PropertyType propertyType)
        {
            FriendlyName = freindlyName;
            Description = description;
            PropertyType = propertyType;
        }
    }
}
