using System;
using AMT_SW_GUI;

namespace ComplianceTool
{
    public class Browser : BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        private CompliancyGuidePage _CompliancyGuidePage;

        public Browser(string path, string fragment)
        {
            InitializeComponent();
            _CompliancyGuidePage.CompliancyGuidePath = path;
            _CompliancyGuidePage.TestCaseName = fragment;
        }        

        private void _CompliancyGuidePage_SizeChanged(object sender, EventArgs e)
        {
            _CompliancyGuidePage.NavigateToCompliancyGuide();
        }

        protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
            base.OnFormClosed(e);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Browser));
            this._CompliancyGuidePage = new ComplianceTool.CompliancyGuidePage();
            this.SuspendLayout();
            this._CompliancyGuidePage.CompliancyGuidePath = null;
            this._CompliancyGuidePage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._CompliancyGuidePage.Location = new System.Drawing.Point(0, 0);
            this._CompliancyGuidePage.Name = "_CompliancyGuidePage";
            this._CompliancyGuidePage.Size = new System.Drawing.Size(642, 666);
            this._CompliancyGuidePage.TabIndex = 0;
            this._CompliancyGuidePage.TestCaseName = null;
            this._CompliancyGuidePage.SizeChanged += new System.EventHandler(this._CompliancyGuidePage_SizeChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 666);
            this.Controls.Add(this._CompliancyGuidePage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(@"$this.Icon")));
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "Browser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Run Test Results";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
