using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// This attribute is used to make the test set configuration as built in.
    /// </summary>
	[AttributeUsage(AttributeTargets.Property)]
    public class ConfigMemberAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute with no data; only its presence on a property counts.
        /// </summary>
        public ConfigMemberAttribute()
            : base()
        {
        }
    }
}
