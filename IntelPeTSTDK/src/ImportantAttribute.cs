using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// Marks a step property as one the user should look at.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ImportantAttribute : Attribute
    {
    }
}
