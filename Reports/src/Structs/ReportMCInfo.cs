using System.Collections.Generic;

namespace Reports.Structs
{
    public class ReportMCInfo
    {
        public string Title { get; set; }
        public List<ReportMCInfoItem> Items { get; set; } = new List<ReportMCInfoItem>();

        public ReportMCInfo()
        {
        }

        public ReportMCInfo(string title)
        {
            this.Title = title;
        }

        public void AddItem(string key, string value)
        {
            this.Items.Add(new ReportMCInfoItem(key, value));
        }
    }
}
