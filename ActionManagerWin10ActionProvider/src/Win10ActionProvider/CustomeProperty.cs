using System.Collections.Generic;

namespace Win10ActionProvider
{
    /// <summary>
    /// Display names for vendor-defined reading properties, by property key. Keys not listed are
    /// shown as they are.
    /// </summary>
    public static class CustomeProperty
    {
        public static readonly Dictionary<string, string> CustomValueDictionary = new Dictionary<string, string>();
    }
}
