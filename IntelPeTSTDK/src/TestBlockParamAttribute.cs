using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// Describes one parameter of a test block.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public class TestBlockParamAttribute : Attribute
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Optional { get; set; }
        public ParamDirection Direction { get; set; }
        public Type Type { get; set; }
        public string DefaultValue { get; set; }
    }
}
