/*
 * Marker attribute for properties that carries no data.
 */
using System;

namespace Intel.PeTS.TDK
{
	[AttributeUsage(AttributeTargets.Property)]
    public class StoppableTimeout : Attribute
    {
        public StoppableTimeout()
            : base()
        {
        }
    }
}
