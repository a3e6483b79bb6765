using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// This attribute is used to expose the test block information, and these information is used to display on TTK UI.
    /// </summary>
	[AttributeUsage(AttributeTargets.Class)]
    public sealed class TestBlockAttribute : Attribute
    {
        /// <summary>
        /// Defaults are null name and description, not manual and mandatory.
        /// </summary>
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Manual { get; set; }
        public bool Mandatory { get; set; }

		public TestBlockAttribute()
            : base()
        {
            Name = null;
            Description = null;
            Manual = false;
            // Mandatory defaults to true in every constructor unless it is passed explicitly.
            Mandatory = true;
        }

        public TestBlockAttribute(string name, string description, bool mandatory = true)
            : this()
        {
            Name = name;
            Description = description;
            Mandatory = mandatory;
        }

        public TestBlockAttribute(string name, string description, bool manual, bool mandatory = true)
            : this(name, description, mandatory)
        {
            Manual = manual;
        }
    }
}
