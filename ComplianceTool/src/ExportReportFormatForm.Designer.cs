namespace ComplianceTool
{
    partial class ExportReportFormatForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportReportFormatForm));
            this.dlgDirectory = new System.Windows.Forms.FolderBrowserDialog();
            this.btnExport = new PETSCustomControls.CustomAMTOuterButton(this.components);
            this.btnOk = new PETSCustomControls.CustomAMTOuterButton(this.components);
            this.btnClose = new PETSCustomControls.CustomAMTOuterButton(this.components);
            this.innerPane1 = new PETSCustomControls.CustomInnerPane();
            this.ExportFormTo_Lable = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txtTargetDir = new System.Windows.Forms.TextBox();
            this.rdbHTMLFormat = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdbXMLFormat = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdbXSLFormat = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.ExportForm_Lable = new AMT_SW_GUI.AMT_Lable(this.components);
            this.chbXSLFormat = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.chbHTMLFormat = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.chbXMLFormat = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.innerPane1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExport.BackgroundImage")));
            this.btnExport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnExport.Location = new System.Drawing.Point(185, 136);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(53, 21);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "Browse";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOk.Location = new System.Drawing.Point(139, 185);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(53, 21);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClose.BackgroundImage")));
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnClose.Location = new System.Drawing.Point(200, 185);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(53, 21);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.Controls.Add(this.ExportFormTo_Lable);
            this.innerPane1.Controls.Add(this.txtTargetDir);
            this.innerPane1.Controls.Add(this.btnExport);
            this.innerPane1.Controls.Add(this.rdbHTMLFormat);
            this.innerPane1.Controls.Add(this.rdbXMLFormat);
            this.innerPane1.Controls.Add(this.rdbXSLFormat);
            this.innerPane1.Controls.Add(this.ExportForm_Lable);
            this.innerPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.Location = new System.Drawing.Point(10, 10);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(243, 166);
            this.innerPane1.TabIndex = 0;
            // 
            // ExportFormTo_Lable
            // 
            this.ExportFormTo_Lable.AutoSize = true;
            this.ExportFormTo_Lable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.ExportFormTo_Lable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.ExportFormTo_Lable.Image = ((System.Drawing.Image)(resources.GetObject("ExportFormTo_Lable.Image")));
            this.ExportFormTo_Lable.Location = new System.Drawing.Point(11, 120);
            this.ExportFormTo_Lable.Name = "ExportFormTo_Lable";
            this.ExportFormTo_Lable.Size = new System.Drawing.Size(108, 13);
            this.ExportFormTo_Lable.TabIndex = 5;
            this.ExportFormTo_Lable.Text = "Destination Directory:";
            // 
            // txtTargetDir
            // 
            this.txtTargetDir.Enabled = false;
            this.txtTargetDir.Location = new System.Drawing.Point(9, 136);
            this.txtTargetDir.Name = "txtTargetDir";
            this.txtTargetDir.Size = new System.Drawing.Size(173, 20);
            this.txtTargetDir.TabIndex = 4;
            // 
            // rdbHTMLFormat
            // 
            this.rdbHTMLFormat.AutoSize = true;
            this.rdbHTMLFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.rdbHTMLFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbHTMLFormat.BackgroundImage")));
            this.rdbHTMLFormat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbHTMLFormat.Checked = true;
            this.rdbHTMLFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rdbHTMLFormat.Location = new System.Drawing.Point(14, 68);
            this.rdbHTMLFormat.Name = "rdbHTMLFormat";
            this.rdbHTMLFormat.Size = new System.Drawing.Size(103, 17);
            this.rdbHTMLFormat.TabIndex = 2;
            this.rdbHTMLFormat.TabStop = true;
            this.rdbHTMLFormat.Text = "HTML (Portable)";
            this.rdbHTMLFormat.UseVisualStyleBackColor = false;
            this.rdbHTMLFormat.CheckedChanged += new System.EventHandler(this.rdbHTMLFormat_CheckedChanged);
            // 
            // rdbXMLFormat
            // 
            this.rdbXMLFormat.AutoSize = true;
            this.rdbXMLFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.rdbXMLFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbXMLFormat.BackgroundImage")));
            this.rdbXMLFormat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbXMLFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rdbXMLFormat.Location = new System.Drawing.Point(14, 40);
            this.rdbXMLFormat.Name = "rdbXMLFormat";
            this.rdbXMLFormat.Size = new System.Drawing.Size(140, 17);
            this.rdbXMLFormat.TabIndex = 1;
            this.rdbXMLFormat.TabStop = true;
            this.rdbXMLFormat.Text = "Standard PETS log (xml)";
            this.rdbXMLFormat.UseVisualStyleBackColor = false;
            this.rdbXMLFormat.CheckedChanged += new System.EventHandler(this.rdbXMLFormat_CheckedChanged);
            // 
            // rdbXSLFormat
            // 
            this.rdbXSLFormat.AutoSize = true;
            this.rdbXSLFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.rdbXSLFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbXSLFormat.BackgroundImage")));
            this.rdbXSLFormat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbXSLFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rdbXSLFormat.Location = new System.Drawing.Point(14, 94);
            this.rdbXSLFormat.Name = "rdbXSLFormat";
            this.rdbXSLFormat.Size = new System.Drawing.Size(122, 17);
            this.rdbXSLFormat.TabIndex = 3;
            this.rdbXSLFormat.TabStop = true;
            this.rdbXSLFormat.Text = "SpreadSheet (Excel)";
            this.rdbXSLFormat.UseVisualStyleBackColor = false;
            this.rdbXSLFormat.CheckedChanged += new System.EventHandler(this.rdbXSLFormat_CheckedChanged);
            // 
            // ExportForm_Lable
            // 
            this.ExportForm_Lable.AutoSize = true;
            this.ExportForm_Lable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.ExportForm_Lable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.ExportForm_Lable.Image = ((System.Drawing.Image)(resources.GetObject("ExportForm_Lable.Image")));
            this.ExportForm_Lable.Location = new System.Drawing.Point(11, 13);
            this.ExportForm_Lable.Name = "ExportForm_Lable";
            this.ExportForm_Lable.Size = new System.Drawing.Size(77, 13);
            this.ExportForm_Lable.TabIndex = 0;
            this.ExportForm_Lable.Text = "Report Format:";
            // 
            // chbXSLFormat
            // 
            this.chbXSLFormat.AutoSize = true;
            this.chbXSLFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.chbXSLFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbXSLFormat.BackgroundImage")));
            this.chbXSLFormat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chbXSLFormat.Enabled = false;
            this.chbXSLFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.chbXSLFormat.Location = new System.Drawing.Point(14, 94);
            this.chbXSLFormat.Name = "chbXSLFormat";
            this.chbXSLFormat.Size = new System.Drawing.Size(123, 17);
            this.chbXSLFormat.TabIndex = 3;
            this.chbXSLFormat.Text = "SpreadSheet (Excel)";
            this.chbXSLFormat.UseVisualStyleBackColor = false;
            this.chbXSLFormat.CheckedChanged += new System.EventHandler(this.chbXSLFormat_CheckedChanged);
            // 
            // chbHTMLFormat
            // 
            this.chbHTMLFormat.AutoSize = true;
            this.chbHTMLFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.chbHTMLFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbHTMLFormat.BackgroundImage")));
            this.chbHTMLFormat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chbHTMLFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.chbHTMLFormat.Location = new System.Drawing.Point(14, 68);
            this.chbHTMLFormat.Name = "chbHTMLFormat";
            this.chbHTMLFormat.Size = new System.Drawing.Size(104, 17);
            this.chbHTMLFormat.TabIndex = 2;
            this.chbHTMLFormat.Text = "HTML (Portable)";
            this.chbHTMLFormat.UseVisualStyleBackColor = false;
            this.chbHTMLFormat.CheckedChanged += new System.EventHandler(this.chbHTMLFormat_CheckedChanged);
            // 
            // chbXMLFormat
            // 
            this.chbXMLFormat.AutoSize = true;
            this.chbXMLFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.chbXMLFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbXMLFormat.BackgroundImage")));
            this.chbXMLFormat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chbXMLFormat.Checked = true;
            this.chbXMLFormat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbXMLFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.chbXMLFormat.Location = new System.Drawing.Point(14, 40);
            this.chbXMLFormat.Name = "chbXMLFormat";
            this.chbXMLFormat.Size = new System.Drawing.Size(141, 17);
            this.chbXMLFormat.TabIndex = 1;
            this.chbXMLFormat.Text = "Standard PETS log (xml)";
            this.chbXMLFormat.UseVisualStyleBackColor = false;
            this.chbXMLFormat.CheckedChanged += new System.EventHandler(this.chbXMLFormat_CheckedChanged);
            // 
            // ExportReportFormatForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(263, 216);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.innerPane1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = false;
            this.Name = "ExportReportFormatForm";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 40);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Report Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReportFormatForm_FormClosing);
            this.Load += new System.EventHandler(this.ExportReportFormatForm_Load);
            this.innerPane1.ResumeLayout(false);
            this.innerPane1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private PETSCustomControls.CustomInnerPane innerPane1;
        private AMT_SW_GUI.AMT_CheckBox chbXMLFormat;
        private PETSCustomControls.CustomAMTOuterButton btnExport;
        private PETSCustomControls.CustomAMTOuterButton btnClose;
        private AMT_SW_GUI.AMT_Lable ExportForm_Lable;
        private AMT_SW_GUI.AMT_CheckBox chbXSLFormat;
        private AMT_SW_GUI.AMT_CheckBox chbHTMLFormat;
        private AMT_SW_GUI.AMT_RadioButton rdbHTMLFormat;
        private AMT_SW_GUI.AMT_RadioButton rdbXMLFormat;
        private AMT_SW_GUI.AMT_RadioButton rdbXSLFormat;
        private System.Windows.Forms.FolderBrowserDialog dlgDirectory;
        private System.Windows.Forms.TextBox txtTargetDir;
        private PETSCustomControls.CustomAMTOuterButton btnOk;
        private AMT_SW_GUI.AMT_Lable ExportFormTo_Lable;
    }
}
