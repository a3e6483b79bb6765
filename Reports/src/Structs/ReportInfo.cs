/*
 * Plain row types for the report's info tables. General and MC items are key/value pairs, while
 * parameter items add a type and a description. Each has a parameterless constructor, which
 * XmlSerializer requires, and a convenience constructor.
 */
namespace Reports.Structs
{
    public class ReportGeneralInfoItem
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public ReportGeneralInfoItem()
        {
        }

        public ReportGeneralInfoItem(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }

    /// <summary>
    /// The four properties render as the Name, Value, Type and Description columns, each
    /// HTML-encoded.
    /// </summary>
    public class ReportParametersInfoItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }

        public ReportParametersInfoItem()
        {
        }

        public ReportParametersInfoItem(string key, string value, string type, string description)
        {
            this.Key = key;
            this.Value = value;
            this.Type = type;
            this.Description = description;
        }
    }

    public class ReportMCInfoItem
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public ReportMCInfoItem()
        {
        }

        public ReportMCInfoItem(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
}
