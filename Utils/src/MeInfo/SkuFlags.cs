using System;

namespace Utils.MeInfo
{
    [Flags]
    public enum SkuFlags : uint
    {
        Reserved = 0
    }
}
