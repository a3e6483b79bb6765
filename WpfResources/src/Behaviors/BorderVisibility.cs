/*
 * Bit flags choosing the first item, the second, or both (value 3).
 */
using System;

namespace WpfResources.Behaviors
{
    [Flags]
    public enum BorderVisibility
    {
        First = 1,
        Second = 2,
        Both = First | Second
    }
}
