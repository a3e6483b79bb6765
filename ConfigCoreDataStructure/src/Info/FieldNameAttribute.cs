using System;

namespace ConfigCore.DataStructure.Info
{
    /// <summary>
    /// The display name of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldNameAttribute : Attribute
    {
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
