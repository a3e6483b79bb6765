using System;

namespace Utils.FIT
{
    /// <summary>
    /// Marks a step property as the value of a FIT flow parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FITFlowTestParamAttribute : Attribute
    {
        public FITFlowTestParamAttribute(FITStepsParamName name)
        {
            Name = name;
        }

        public FITStepsParamName Name { get; private set; }
    }
}
