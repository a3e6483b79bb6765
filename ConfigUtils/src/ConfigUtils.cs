/*
 * Defines two attributes for properties, each storing one string from its constructor and exposing
 * it read-only, so code using reflection can read a description or default value from a property.
 */
using System;

namespace ConfigUtils
{
    /// <summary>
    /// The compiler rejects this attribute on anything but a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigFieldDescription : Attribute
    {
        private readonly string _description;

        public ConfigFieldDescription(string description)
        {
            _description = description;
        }

        public string Description => _description;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigFieldDefaultValue : Attribute
    {
        private readonly string _defaultValue;

        public ConfigFieldDefaultValue(string defaultValue)
        {
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Returned exactly as given, without conversion to the property's type.
        /// </summary>
        public string DefaultValue => _defaultValue;
    }
}
