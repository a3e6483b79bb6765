namespace PINewSpiFlash.SpiFlashForms
{
    partial class PCIeLanes5_8
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PCIeLanes5_8));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuest1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdb1X4 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X2_2X1_Mobile = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X2_2X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb4x1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.pnl1X4Reserved = new System.Windows.Forms.Panel();
            this.rdbReservedNo = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.lblReserved = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rdbReservedYes = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.pnl1X4Reserved.SuspendLayout();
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
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(421, 191);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // lblQuest1
            // 
            this.lblQuest1.AutoSize = true;
            this.lblQuest1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblQuest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblQuest1.Image = ((System.Drawing.Image)(resources.GetObject("lblQuest1.Image")));
            this.lblQuest1.Location = new System.Drawing.Point(5, 5);
            this.lblQuest1.Margin = new System.Windows.Forms.Padding(5);
            this.lblQuest1.Name = "lblQuest1";
            this.lblQuest1.Size = new System.Drawing.Size(395, 26);
            this.lblQuest1.TabIndex = 0;
            this.lblQuest1.Text = "How do you want PCIe* Lanes 5-8 configured? (Requires schematic review and platform PCIe design requirements)";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.rdb1X4);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X2_2X1_Mobile);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X2_2X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb4x1);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(5, 41);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(414, 106);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // rdb1X4
            // 
            this.rdb1X4.AutoSize = true;
            this.rdb1X4.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X4.BackgroundImage")));
            this.rdb1X4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X4.Checked = true;
            this.rdb1X4.Location = new System.Drawing.Point(3, 5);
            this.rdb1X4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X4.Name = "rdb1X4";
            this.rdb1X4.Size = new System.Drawing.Size(150, 17);
            this.rdb1X4.TabIndex = 0;
            this.rdb1X4.TabStop = true;
            this.rdb1X4.Tag = 0;
            this.rdb1X4.Text = "1x4 – one 4 lane PCIe port";
            this.rdb1X4.UseVisualStyleBackColor = false;
            this.rdb1X4.CheckedChanged += new System.EventHandler(this.rdb1X4_CheckedChanged);
            // 
            // rdb1X2_2X1_Mobile
            // 
            this.rdb1X2_2X1_Mobile.AutoSize = true;
            this.rdb1X2_2X1_Mobile.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X2_2X1_Mobile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X2_2X1_Mobile.BackgroundImage")));
            this.rdb1X2_2X1_Mobile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X2_2X1_Mobile.Location = new System.Drawing.Point(3, 30);
            this.rdb1X2_2X1_Mobile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X2_2X1_Mobile.Name = "rdb1X2_2X1_Mobile";
            this.rdb1X2_2X1_Mobile.Size = new System.Drawing.Size(239, 17);
            this.rdb1X2_2X1_Mobile.TabIndex = 1;
            this.rdb1X2_2X1_Mobile.TabStop = true;
            this.rdb1X2_2X1_Mobile.Tag = 1;
            this.rdb1X2_2X1_Mobile.Text = "2x1, 2x1 – two 2 lane PCIe* Port (Mobile only)";
            this.rdb1X2_2X1_Mobile.UseVisualStyleBackColor = false;
            // 
            // rdb1X2_2X1
            // 
            this.rdb1X2_2X1.AutoSize = true;
            this.rdb1X2_2X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X2_2X1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X2_2X1.BackgroundImage")));
            this.rdb1X2_2X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X2_2X1.Location = new System.Drawing.Point(3, 55);
            this.rdb1X2_2X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X2_2X1.Name = "rdb1X2_2X1";
            this.rdb1X2_2X1.Size = new System.Drawing.Size(286, 17);
            this.rdb1X2_2X1.TabIndex = 2;
            this.rdb1X2_2X1.TabStop = true;
            this.rdb1X2_2X1.Tag = 2;
            this.rdb1X2_2X1.Text = "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port";
            this.rdb1X2_2X1.UseVisualStyleBackColor = false;
            // 
            // rdb4x1
            // 
            this.rdb4x1.AutoSize = true;
            this.rdb4x1.BackColor = System.Drawing.Color.Transparent;
            this.rdb4x1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb4x1.BackgroundImage")));
            this.rdb4x1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb4x1.Location = new System.Drawing.Point(3, 80);
            this.rdb4x1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb4x1.Name = "rdb4x1";
            this.rdb4x1.Size = new System.Drawing.Size(42, 17);
            this.rdb4x1.TabIndex = 3;
            this.rdb4x1.TabStop = true;
            this.rdb4x1.Tag = 3;
            this.rdb4x1.Text = "4x1";
            this.rdb4x1.UseVisualStyleBackColor = false;
            // 
            // pnl1X4Reserved
            // 
            this.pnl1X4Reserved.Controls.Add(this.rdbReservedNo);
            this.pnl1X4Reserved.Controls.Add(this.lblReserved);
            this.pnl1X4Reserved.Controls.Add(this.rdbReservedYes);
            this.pnl1X4Reserved.Location = new System.Drawing.Point(3, 155);
            this.pnl1X4Reserved.Name = "pnl1X4Reserved";
            this.pnl1X4Reserved.Size = new System.Drawing.Size(416, 42);
            this.pnl1X4Reserved.TabIndex = 3;
            // 
            // rdbReservedNo
            // 
            this.rdbReservedNo.AutoSize = true;
            this.rdbReservedNo.BackColor = System.Drawing.Color.Transparent;
            this.rdbReservedNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbReservedNo.BackgroundImage")));
            this.rdbReservedNo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbReservedNo.Location = new System.Drawing.Point(67, 21);
            this.rdbReservedNo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdbReservedNo.Name = "rdbReservedNo";
            this.rdbReservedNo.Size = new System.Drawing.Size(39, 17);
            this.rdbReservedNo.TabIndex = 4;
            this.rdbReservedNo.TabStop = true;
            this.rdbReservedNo.Text = "No";
            this.rdbReservedNo.UseVisualStyleBackColor = false;
            // 
            // lblReserved
            // 
            this.lblReserved.AutoSize = true;
            this.lblReserved.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblReserved.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblReserved.Image = ((System.Drawing.Image)(resources.GetObject("lblReserved.Image")));
            this.lblReserved.Location = new System.Drawing.Point(5, 5);
            this.lblReserved.Margin = new System.Windows.Forms.Padding(5);
            this.lblReserved.Name = "lblReserved";
            this.lblReserved.Size = new System.Drawing.Size(152, 13);
            this.lblReserved.TabIndex = 2;
            this.lblReserved.Text = "Is PCIe* lane 5 reversed?";
            // 
            // rdbReservedYes
            // 
            this.rdbReservedYes.AutoSize = true;
            this.rdbReservedYes.BackColor = System.Drawing.Color.Transparent;
            this.rdbReservedYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdbReservedYes.BackgroundImage")));
            this.rdbReservedYes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdbReservedYes.Location = new System.Drawing.Point(8, 21);
            this.rdbReservedYes.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdbReservedYes.Name = "rdbReservedYes";
            this.rdbReservedYes.Size = new System.Drawing.Size(43, 17);
            this.rdbReservedYes.TabIndex = 3;
            this.rdbReservedYes.TabStop = true;
            this.rdbReservedYes.Text = "Yes";
            this.rdbReservedYes.UseVisualStyleBackColor = false;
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
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnOK.Location = new System.Drawing.Point(191, 232);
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
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.Controls.Add(this.flowLayoutPanel1);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.innerPane1.Location = new System.Drawing.Point(13, 12);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(448, 214);
            this.innerPane1.TabIndex = 2;
            // 
            // PCIeLanes5_8
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(473, 267);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PCIeLanes5_8";
            this.Text = "PCIeLanes5_8";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PCIeLanes5_8_FormClosing);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.pnl1X4Reserved.ResumeLayout(false);
            this.pnl1X4Reserved.PerformLayout();
            this.innerPane1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private AMT_SW_GUI.AMT_Lable lblQuest1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private AMT_SW_GUI.AMT_RadioButton rdb1X4;
        private AMT_SW_GUI.AMT_RadioButton rdb1X2_2X1_Mobile;
        private AMT_SW_GUI.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_RadioButton rdb1X2_2X1;
        private AMT_SW_GUI.AMT_RadioButton rdb4x1;
        private System.Windows.Forms.Panel pnl1X4Reserved;
        private AMT_SW_GUI.AMT_RadioButton rdbReservedNo;
        private AMT_SW_GUI.AMT_Lable lblReserved;
        private AMT_SW_GUI.AMT_RadioButton rdbReservedYes;
    }
}
