/*
 * Marks a class with a test-block name, description and manual flag; the constructors chain so
 * that any value not passed stays null or false.
 */
using System;

namespace PluginsInterface
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TestBlockAttribute : Attribute
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Manual { get; set; }

        public TestBlockAttribute()
        {
            Name = null;
            Description = null;
            Manual = false;
        }

        public TestBlockAttribute(string name, string description)
            : this()
        {
            Name = name;
            Description = description;
        }

        /// <summary>
        /// Runs the parameterless constructor, then the two-argument one, before setting Manual.
        /// </summary>
        public TestBlockAttribute(string name, string description, bool manual)
            : this(name, description)
        {
            Manual = manual;
        }
    }
}
