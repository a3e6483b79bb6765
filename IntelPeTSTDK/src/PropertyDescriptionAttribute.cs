/*
 * Attribute that gives a property a description, a required flag and a parameter direction.
 */
using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// This class is used to set the description to attribute.
    /// </summary>
	[AttributeUsage(AttributeTargets.Property)]
    public class PropertyDescriptionAttribute : Attribute
    {
        public string Description { get; set;}
        public bool Required { get; set; }
        public PropertyDescriptionAttribute() : base()
        {
            Description = null;
            Required = false;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so every constructor starts from a null
        /// description and Required set to false.
        /// </summary>
        public PropertyDescriptionAttribute(string description) : this()
        {
            Description = description;
            Required = false;
        }
        public PropertyDescriptionAttribute(string description,bool required)
            : this()
        {
            Description = description;
            Required = required;
        }        

        public enum Direction
        {
            Not_Defined = 0,
            Input = 1,
            Output = 2,
            InputOutput = 3
        }
        /// <summary>
        /// No constructor sets ParameterDirection, so it stays Not_Defined (0) unless it is
        /// assigned as a named argument.
        /// </summary>
        public Direction ParameterDirection { get; set; }
    }
}
