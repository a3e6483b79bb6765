using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// Names a step parameter and tells whether the user may change it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TestStepParameterAttribute : Attribute
    {
        public string Name { get; set; }
        public bool IsCustomizable { get; set; } = true;
    }
}
