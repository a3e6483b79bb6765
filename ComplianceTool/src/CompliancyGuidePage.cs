using System;
using System.Windows.Forms;

namespace ComplianceTool
{
    /// <summary>
    /// The compliance guide (an HTML file) shown in a browser, opened at the section of a test
    /// case (its name as the page anchor).
    /// </summary>
    public class CompliancyGuidePage : UserControl
    {
        private readonly WebBrowser _browser = new WebBrowser { Dock = DockStyle.Fill };

        public string CompliancyGuidePath { get; set; }

        public string TestCaseName { get; set; }

        public CompliancyGuidePage()
        {
            Controls.Add(_browser);
        }

        public void NavigateToCompliancyGuide()
        {
            if (string.IsNullOrEmpty(CompliancyGuidePath))
            {
                return;
            }
            var uri = new UriBuilder(new Uri(CompliancyGuidePath)) { Fragment = TestCaseName ?? string.Empty };
            _browser.Navigate(uri.Uri);
        }
    }
}
