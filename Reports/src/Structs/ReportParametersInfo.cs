using System.Collections.Generic;

namespace Reports.Structs
{
    public class ReportParametersInfo
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public List<ReportParametersInfoItem> Items { get; set; } = new List<ReportParametersInfoItem>();

        public ReportParametersInfo()
        {
        }

        public ReportParametersInfo(string title, string subTitle)
        {
            this.Title = title;
            this.SubTitle = subTitle;
        }
    }
}
