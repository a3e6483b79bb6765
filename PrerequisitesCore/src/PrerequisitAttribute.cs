/*
 * Class-only attribute carrying a prerequisite's display metadata; the manager copies it on each
 * query and fills isSupported with its own match result.
 */
using System;

namespace Prerequisites.Core
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PrerequisitAttribute : Attribute
    {
        public string Name { get; set; }

        public bool DisplayToUser { get; set; }

        public string DisplayName { get; set; }

        public string Group { get; set; }

        public string Description { get; set; }

        public bool IsSelected { get; set; }

        public int Order { get; set; }

        public bool isSupported { get; set; }
    }
}
