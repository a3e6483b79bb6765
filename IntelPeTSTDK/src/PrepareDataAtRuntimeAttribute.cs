using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// Marks a step property whose value is only known when the step runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrepareDataAtRuntimeAttribute : Attribute
    {
    }
}
