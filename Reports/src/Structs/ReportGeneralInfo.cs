using System.Collections.Generic;

namespace Reports.Structs
{
    public class ReportGeneralInfo
    {
        public string Title { get; set; }
        public List<ReportGeneralInfoItem> Items { get; set; } = new List<ReportGeneralInfoItem>();

        public ReportGeneralInfo()
        {
        }

        public ReportGeneralInfo(string title)
        {
            this.Title = title;
        }

        public void AddItem(string key, string value)
        {
            this.Items.Add(new ReportGeneralInfoItem(key, value));
        }
    }
}
