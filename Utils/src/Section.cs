using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// One section of the automation parameters.
    /// </summary>
    public class Section
    {
        public string SectionName { get; set; }

        /// <summary>Whether the user may change the section's values in the program.</summary>
        public bool EditableByUser { get; set; }

        public List<AutomationParameter> AutomationParameter { get; set; } = new List<AutomationParameter>();
    }
}
