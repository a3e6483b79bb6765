using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;

namespace ComplianceTool
{
    /// <summary>
    /// Asks whether a file that already stands at the export target is replaced or skipped, for
    /// this file, all files of this test, or all files; Terminate ends the export.
    /// </summary>
    public class ConfirmCopyFiles : BaseForm
    {
        public enum CopyStatus
        {
            None,
            Replace,
            ReplaceAll,
            ReplaceAllTests,
            Skip,
            SkipAll,
            SkipAllTests,
            Terminate
        }

        public CopyStatus Status { get; private set; }

        public ConfirmCopyFiles(string title, string message, CopyStatus status)
        {
            Status = status;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 150);
            Controls.Add(new Label { Text = message, Location = new Point(12, 12), Size = new Size(536, 70) });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            foreach (CopyStatus choice in new[] { CopyStatus.Terminate, CopyStatus.SkipAll, CopyStatus.SkipAllTests, CopyStatus.Skip, CopyStatus.ReplaceAll, CopyStatus.ReplaceAllTests, CopyStatus.Replace })
            {
                var button = new Button { Text = choice.ToString(), AutoSize = true, Tag = choice };
                button.Click += (s, e) => { Status = (CopyStatus)((Button)s).Tag; DialogResult = DialogResult.OK; Close(); };
                buttons.Controls.Add(button);
            }
            Controls.Add(buttons);
            FormClosing += (s, e) => { if (DialogResult != DialogResult.OK) Status = CopyStatus.Terminate; };
        }
    }
}
