/*
 * Property config that stores one value of type T next to the inherited property type.
 */
using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public class PrimitivePropertyConfig<T> : PropertyConfig
    {
        public T Value { get; set; }
    }
}
