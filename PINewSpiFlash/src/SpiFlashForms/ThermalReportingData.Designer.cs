namespace PINewSpiFlash.SpiFlashForms
{
    partial class ThermalReportingData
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThermalReportingData));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuest1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdbYes = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdbNo = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.pnl1X4Reserved = new System.Windows.Forms.Panel();
            this.rdbReservedNo = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.lblReserved = new AMT_SW_GUI.AMT_Lable(this.components);            
            this.rdbReservedYes = new AMT_SW_GUI.AMT_RadioButton(this.components);            
            SMLink_panel = new System.Windows.Forms.Panel();
            NO_RadioButton = new AMT_SW_GUI.AMT_RadioButton(components);
            SML_Link_lbl = new AMT_SW_GUI.AMT_Lable(components);
            YES_RadioButton = new AMT_SW_GUI.AMT_RadioButton(components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.pnl1X4Reserved.SuspendLayout();
            SMLink_panel.SuspendLayout();
            this.innerPane1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.lblQuest1);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.Controls.Add(this.pnl1X4Reserved);
            this.flowLayoutPanel1.Controls.Add(SMLink_panel);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(421, 176);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // lblQuest1
            // 
            this.lblQuest1.AutoSize = true;
            this.lblQuest1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblQuest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblQuest1.Image = ((System.Drawing.Image)(resources.GetObject("lblQuest1.Image")));
            this.lblQuest1.Location = new System.Drawing.Point(5, 5);
            this.lblQuest1.Margin = new System.Windows.Forms.Padding(5);
            this.lblQuest1.Name = "lblQuest1";
            this.lblQuest1.Size = new System.Drawing.Size(388, 39);
            this.lblQuest1.TabIndex = 0;
            this.lblQuest1.Text = "Is there a third party device connected to SMLink1 that will gather Thermal Report" +
    "ing Data? – (Must be yes on Mobile Platforms) (Requires Schematic review for all " +
    "others).";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.rdbYes);
            this.flowLayoutPanel2.Controls.Add(this.rdbNo);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(5, 54);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(414, 58);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // rdbYes
            // 
            this.rdbYes.AutoSize = true;
            this.rdbYes.BackColor = System.Drawing.Color.Transparent;
            this.rdbYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbYes.BackgroundImage")));
            this.rdbYes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbYes.Checked = true;
            this.rdbYes.Location = new System.Drawing.Point(3, 5);
            this.rdbYes.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdbYes.Name = "rdbYes";
            this.rdbYes.Size = new System.Drawing.Size(43, 17);
            this.rdbYes.TabIndex = 0;
            this.rdbYes.TabStop = true;
            this.rdbYes.Tag = 0;
            this.rdbYes.Text = "Yes";
            this.rdbYes.UseVisualStyleBackColor = false;
            this.rdbYes.CheckedChanged += new System.EventHandler(this.rdb1X4_CheckedChanged);
            // 
            // rdbNo
            // 
            this.rdbNo.AutoSize = true;
            this.rdbNo.BackColor = System.Drawing.Color.Transparent;
            this.rdbNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbNo.BackgroundImage")));
            this.rdbNo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbNo.Location = new System.Drawing.Point(3, 30);
            this.rdbNo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdbNo.Name = "rdbNo";
            this.rdbNo.Size = new System.Drawing.Size(39, 17);
            this.rdbNo.TabIndex = 1;
            this.rdbNo.Tag = 1;
            this.rdbNo.Text = "No";
            this.rdbNo.UseVisualStyleBackColor = false;
            // 
            // pnl1X4Reserved
            // 
            this.pnl1X4Reserved.Controls.Add(this.rdbReservedNo);
            this.pnl1X4Reserved.Controls.Add(this.lblReserved);
            this.pnl1X4Reserved.Controls.Add(this.rdbReservedYes);
            this.pnl1X4Reserved.Location = new System.Drawing.Point(3, 120);
            this.pnl1X4Reserved.Name = "pnl1X4Reserved";
            this.pnl1X4Reserved.Size = new System.Drawing.Size(416, 41);
            this.pnl1X4Reserved.TabIndex = 3;
            // 
            // rdbReservedNo
            // 
            this.rdbReservedNo.AutoSize = true;
            this.rdbReservedNo.BackColor = System.Drawing.Color.Transparent;
            this.rdbReservedNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbReservedNo.BackgroundImage")));
            this.rdbReservedNo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbReservedNo.Location = new System.Drawing.Point(83, 21);
            this.rdbReservedNo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdbReservedNo.Name = "rdbReservedNo";
            this.rdbReservedNo.Size = new System.Drawing.Size(161, 17);
            this.rdbReservedNo.TabIndex = 4;
            this.rdbReservedNo.TabStop = true;
            this.rdbReservedNo.Text = "PCH, Processor and DIMMs.";
            this.rdbReservedNo.UseVisualStyleBackColor = false;
            // 
            // lblReserved
            // 
            this.lblReserved.AutoSize = true;
            this.lblReserved.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblReserved.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblReserved.Image = ((System.Drawing.Image)(resources.GetObject("lblReserved.Image")));
            this.lblReserved.Location = new System.Drawing.Point(5, 5);
            this.lblReserved.Margin = new System.Windows.Forms.Padding(5);
            this.lblReserved.Name = "lblReserved";
            this.lblReserved.Size = new System.Drawing.Size(180, 13);
            this.lblReserved.TabIndex = 2;
            this.lblReserved.Text = "Thermal Data to be collected  ";
            // 
            // rdbReservedYes
            // 
            this.rdbReservedYes.AutoSize = true;
            this.rdbReservedYes.BackColor = System.Drawing.Color.Transparent;
            this.rdbReservedYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbReservedYes.BackgroundImage")));
            this.rdbReservedYes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbReservedYes.Checked = true;
            this.rdbReservedYes.Location = new System.Drawing.Point(8, 21);
            this.rdbReservedYes.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdbReservedYes.Name = "rdbReservedYes";
            this.rdbReservedYes.Size = new System.Drawing.Size(69, 17);
            this.rdbReservedYes.TabIndex = 3;
            this.rdbReservedYes.TabStop = true;
            this.rdbReservedYes.Tag = "";
            this.rdbReservedYes.Text = "PCH only";
            this.rdbReservedYes.UseVisualStyleBackColor = false;
            // 
            // SMLink_panel
            // 
            SMLink_panel.Controls.Add(NO_RadioButton);
            SMLink_panel.Controls.Add(SML_Link_lbl);
            SMLink_panel.Controls.Add(YES_RadioButton);
            SMLink_panel.Location = new System.Drawing.Point(3, 167);
            SMLink_panel.Name = "SMLink_panel";
            SMLink_panel.Size = new System.Drawing.Size(416, 41);
            SMLink_panel.TabIndex = 5;
            SMLink_panel.Visible = false;
            // 
            // NO_RadioButton
            // 
            NO_RadioButton.AutoSize = true;
            NO_RadioButton.BackColor = System.Drawing.Color.Transparent;
            NO_RadioButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("NO_RadioButton.BackgroundImage")));
            NO_RadioButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            NO_RadioButton.Location = new System.Drawing.Point(83, 21);
            NO_RadioButton.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            NO_RadioButton.Name = "NO_RadioButton";
            NO_RadioButton.Size = new System.Drawing.Size(39, 17);
            NO_RadioButton.TabIndex = 4;
            NO_RadioButton.TabStop = true;
            NO_RadioButton.Text = "No";
            NO_RadioButton.UseVisualStyleBackColor = false;
            // 
            // SML_Link_lbl
            // 
            SML_Link_lbl.AutoSize = true;
            SML_Link_lbl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            SML_Link_lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            SML_Link_lbl.Image = ((System.Drawing.Image)(resources.GetObject("SML_Link_lbl.Image")));
            SML_Link_lbl.Location = new System.Drawing.Point(5, 5);
            SML_Link_lbl.Margin = new System.Windows.Forms.Padding(5);
            SML_Link_lbl.Name = "SML_Link_lbl";
            SML_Link_lbl.Size = new System.Drawing.Size(404, 13);
            SML_Link_lbl.TabIndex = 2;
            SML_Link_lbl.Text = "Is there any device other then thermal device connected to SMLink1?";
            // 
            // YES_RadioButton
            // 
            YES_RadioButton.AutoSize = true;
            YES_RadioButton.BackColor = System.Drawing.Color.Transparent;
            YES_RadioButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("YES_RadioButton.BackgroundImage")));
            YES_RadioButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            YES_RadioButton.Checked = true;
            YES_RadioButton.Location = new System.Drawing.Point(8, 21);
            YES_RadioButton.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            YES_RadioButton.Name = "YES_RadioButton";
            YES_RadioButton.Size = new System.Drawing.Size(43, 17);
            YES_RadioButton.TabIndex = 3;
            YES_RadioButton.TabStop = true;
            YES_RadioButton.Tag = "";
            YES_RadioButton.Text = "Yes";
            YES_RadioButton.UseVisualStyleBackColor = false;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOK.Location = new System.Drawing.Point(200, 202);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.Controls.Add(this.flowLayoutPanel1);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.innerPane1.Location = new System.Drawing.Point(13, 12);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(448, 184);
            this.innerPane1.TabIndex = 2;
            // 
            // ThermalReportingData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(473, 234);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThermalReportingData";
            this.Text = "ThermalReportingData";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ThermalReportingData_FormClosing);
            this.Load += new System.EventHandler(this.ThermalReportingData_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.pnl1X4Reserved.ResumeLayout(false);
            this.pnl1X4Reserved.PerformLayout();
            SMLink_panel.ResumeLayout(false);
            SMLink_panel.PerformLayout();
            this.innerPane1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private AMT_SW_GUI.AMT_Lable lblQuest1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private AMT_SW_GUI.AMT_RadioButton rdbYes;
        private AMT_SW_GUI.AMT_RadioButton rdbNo;
        private AMT_SW_GUI.InnerPane innerPane1;
        private System.Windows.Forms.Panel pnl1X4Reserved;
        private AMT_SW_GUI.AMT_RadioButton rdbReservedNo;
        private AMT_SW_GUI.AMT_Lable lblReserved;
        private AMT_SW_GUI.AMT_RadioButton rdbReservedYes;
        private System.Windows.Forms.Panel SMLink_panel;
        private AMT_SW_GUI.AMT_RadioButton NO_RadioButton;
        private AMT_SW_GUI.AMT_Lable SML_Link_lbl;
        private AMT_SW_GUI.AMT_RadioButton YES_RadioButton;
    }
}
