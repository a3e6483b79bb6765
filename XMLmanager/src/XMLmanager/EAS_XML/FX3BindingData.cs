/*
 * An empty serializable binding record whose Clone returns a shallow memberwise copy.
 */
using System;

namespace XMLmanager.EAS_XML
{
    [Serializable]
    public class FX3BindingData : ICloneable
    {
        public FX3BindingData()
        {
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
