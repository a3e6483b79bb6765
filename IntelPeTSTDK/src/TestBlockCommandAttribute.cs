using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// Names and describes a command value that a test block takes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public class TestBlockCommandAttribute : Attribute
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
