using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AMT_SW_GUI;
using Prerequisites.Core;
using Utils.PrerequesDownload;

namespace ComplianceTool
{
    /// <summary>
    /// The prerequisites manager: each prerequisite with whether it is installed; the checked ones
    /// are downloaded and installed.
    /// </summary>
    public class PrerequiteDownload : BaseForm
    {
        private readonly PrerequisiteInstallManager _installer = new PrerequisiteInstallManager();
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true };

        public PrerequiteDownload()
        {
            Text = "Prerequisites Manager";
            Size = new Size(480, 400);
            StartPosition = FormStartPosition.CenterParent;
            _list.Columns.Add("Prerequisite", 260);
            _list.Columns.Add("Installed", 120);
            var download = new Button { Text = "Download", Dock = DockStyle.Bottom };
            download.Click += (s, e) => DownloadChecked();
            Controls.Add(_list);
            Controls.Add(download);
            Load += (s, e) => Fill();
        }

        private void Fill()
        {
            _list.Items.Clear();
            foreach (var prerequisite in PrerequisitesManager.Instance.GetAllPrerequisites())
            {
                bool installed = File.Exists(_installer.GetPrerequisiteInstallPath(prerequisite.Name));
                _list.Items.Add(new ListViewItem(new[] { prerequisite.Name, installed ? "Yes" : "No" }));
            }
        }

        private void DownloadChecked()
        {
            foreach (ListViewItem item in _list.CheckedItems)
            {
                try
                {
                    _installer.Download(item.Text);
                }
                catch (Exception ex)
                {
                    MessageManager.ShowErrorMessage(string.Format("Unable to download {0}.\n{1}", item.Text, ex.Message), "Prerequisites Manager");
                }
            }
            Fill();
        }
    }
}
