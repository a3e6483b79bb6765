using System;

namespace Utils.FIT
{
    /// <summary>
    /// Marks a step property that the FIT flow takes from the step: its flow sheet or its image.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FITStepParameterAttribute : Attribute
    {
        public FITStepParameterAttribute(FITStepsParamName name)
        {
            Name = name;
        }

        public FITStepsParamName Name { get; private set; }
    }
}
