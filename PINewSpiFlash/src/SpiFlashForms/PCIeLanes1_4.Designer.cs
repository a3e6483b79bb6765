namespace PINewSpiFlash.SpiFlashForms
{
    partial class PCIeLanes1_4
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel pnl1X4Reserved;
        private AMT_SW_GUI.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private AMT_SW_GUI.AMT_Lable lblQuest1;
        private AMT_SW_GUI.AMT_RadioButton rdb1X4;
        private AMT_SW_GUI.AMT_RadioButton rdb2X2;
        private AMT_SW_GUI.AMT_RadioButton rdb1X2_2X1;
        private AMT_SW_GUI.AMT_RadioButton rdb4x1;
        private AMT_SW_GUI.AMT_RadioButton rdbReservedNo;
        private AMT_SW_GUI.AMT_Lable lblReserved;
        private AMT_SW_GUI.AMT_RadioButton rdbReservedYes;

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PCIeLanes1_4));
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            lblQuest1 = new AMT_SW_GUI.AMT_Lable(components);
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            rdb1X4 = new AMT_SW_GUI.AMT_RadioButton(components);
            rdb2X2 = new AMT_SW_GUI.AMT_RadioButton(components);
            rdb1X2_2X1 = new AMT_SW_GUI.AMT_RadioButton(components);
            rdb4x1 = new AMT_SW_GUI.AMT_RadioButton(components);
            pnl1X4Reserved = new System.Windows.Forms.Panel();
            rdbReservedNo = new AMT_SW_GUI.AMT_RadioButton(components);
            lblReserved = new AMT_SW_GUI.AMT_Lable(components);
            rdbReservedYes = new AMT_SW_GUI.AMT_RadioButton(components);
            btnOK = new AMT_SW_GUI.AMT_OuterButton(components);
            innerPane1 = new AMT_SW_GUI.InnerPane();
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            pnl1X4Reserved.SuspendLayout();
            innerPane1.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel1.Controls.Add(lblQuest1);
            flowLayoutPanel1.Controls.Add(flowLayoutPanel2);
            flowLayoutPanel1.Controls.Add(pnl1X4Reserved);
            flowLayoutPanel1.Location = new System.Drawing.Point(6, 5);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(421, 196);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // lblQuest1
            // 
            lblQuest1.AutoSize = true;
            lblQuest1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            lblQuest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 177);
            lblQuest1.Image = (System.Drawing.Image)resources.GetObject("lblQuest1.Image");
            lblQuest1.Location = new System.Drawing.Point(5, 5);
            lblQuest1.Margin = new System.Windows.Forms.Padding(5);
            lblQuest1.Name = "lblQuest1";
            lblQuest1.Size = new System.Drawing.Size(395, 26);
            lblQuest1.TabIndex = 0;
            lblQuest1.Text = "How do you want PCIe* Lanes 1-4 configured? (Requires schematic review and platform PCIe design requirements)";
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.Controls.Add(rdb1X4);
            flowLayoutPanel2.Controls.Add(rdb2X2);
            flowLayoutPanel2.Controls.Add(rdb1X2_2X1);
            flowLayoutPanel2.Controls.Add(rdb4x1);
            flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel2.Location = new System.Drawing.Point(5, 41);
            flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(414, 106);
            flowLayoutPanel2.TabIndex = 1;
            flowLayoutPanel2.WrapContents = false;
            // 
            // rdb1X4
            // 
            rdb1X4.AutoSize = true;
            rdb1X4.BackColor = System.Drawing.Color.Transparent;
            rdb1X4.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb1X4.BackgroundImage");
            rdb1X4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            rdb1X4.Checked = true;
            rdb1X4.Location = new System.Drawing.Point(3, 5);
            rdb1X4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            rdb1X4.Name = "rdb1X4";
            rdb1X4.Size = new System.Drawing.Size(154, 17);
            rdb1X4.TabIndex = 0;
            rdb1X4.TabStop = true;
            rdb1X4.Tag = 0;
            rdb1X4.Text = "1x4 – one 4 lane PCIe* port";
            rdb1X4.UseVisualStyleBackColor = false;
            rdb1X4.CheckedChanged += rdb1X4_CheckedChanged;
            // 
            // rdb2X2
            // 
            rdb2X2.AutoSize = true;
            rdb2X2.BackColor = System.Drawing.Color.Transparent;
            rdb2X2.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb2X2.BackgroundImage");
            rdb2X2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            rdb2X2.Location = new System.Drawing.Point(3, 30);
            rdb2X2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            rdb2X2.Name = "rdb2X2";
            rdb2X2.Size = new System.Drawing.Size(154, 17);
            rdb2X2.TabIndex = 1;
            rdb2X2.Tag = 1;
            rdb2X2.Text = "2x2 – two 2 lane PCIe* Port";
            rdb2X2.UseVisualStyleBackColor = false;
            // 
            // rdb1X2_2X1
            // 
            rdb1X2_2X1.AutoSize = true;
            rdb1X2_2X1.BackColor = System.Drawing.Color.Transparent;
            rdb1X2_2X1.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb1X2_2X1.BackgroundImage");
            rdb1X2_2X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            rdb1X2_2X1.Location = new System.Drawing.Point(3, 55);
            rdb1X2_2X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            rdb1X2_2X1.Name = "rdb1X2_2X1";
            rdb1X2_2X1.Size = new System.Drawing.Size(286, 17);
            rdb1X2_2X1.TabIndex = 2;
            rdb1X2_2X1.Tag = 2;
            rdb1X2_2X1.Text = "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port";
            rdb1X2_2X1.UseVisualStyleBackColor = false;
            // 
            // rdb4x1
            // 
            rdb4x1.AutoSize = true;
            rdb4x1.BackColor = System.Drawing.Color.Transparent;
            rdb4x1.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb4x1.BackgroundImage");
            rdb4x1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            rdb4x1.Location = new System.Drawing.Point(3, 80);
            rdb4x1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            rdb4x1.Name = "rdb4x1";
            rdb4x1.Size = new System.Drawing.Size(116, 17);
            rdb4x1.TabIndex = 3;
            rdb4x1.Tag = 3;
            rdb4x1.Text = "4x1: Ports (1-4) (x1)";
            rdb4x1.UseVisualStyleBackColor = false;
            // 
            // pnl1X4Reserved
            // 
            pnl1X4Reserved.Controls.Add(rdbReservedNo);
            pnl1X4Reserved.Controls.Add(lblReserved);
            pnl1X4Reserved.Controls.Add(rdbReservedYes);
            pnl1X4Reserved.Location = new System.Drawing.Point(3, 155);
            pnl1X4Reserved.Name = "pnl1X4Reserved";
            pnl1X4Reserved.Size = new System.Drawing.Size(416, 42);
            pnl1X4Reserved.TabIndex = 3;
            // 
            // rdbReservedNo
            // 
            rdbReservedNo.AutoSize = true;
            rdbReservedNo.BackColor = System.Drawing.Color.Transparent;
            rdbReservedNo.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdbReservedNo.BackgroundImage");
            rdbReservedNo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            rdbReservedNo.Location = new System.Drawing.Point(67, 21);
            rdbReservedNo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            rdbReservedNo.Name = "rdbReservedNo";
            rdbReservedNo.Size = new System.Drawing.Size(39, 17);
            rdbReservedNo.TabIndex = 4;
            rdbReservedNo.TabStop = true;
            rdbReservedNo.Text = "No";
            rdbReservedNo.UseVisualStyleBackColor = false;
            // 
            // lblReserved
            // 
            lblReserved.AutoSize = true;
            lblReserved.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            lblReserved.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 177);
            lblReserved.Image = (System.Drawing.Image)resources.GetObject("lblReserved.Image");
            lblReserved.Location = new System.Drawing.Point(5, 5);
            lblReserved.Margin = new System.Windows.Forms.Padding(5);
            lblReserved.Name = "lblReserved";
            lblReserved.Size = new System.Drawing.Size(315, 13);
            lblReserved.TabIndex = 2;
            lblReserved.Text = "Is PCIe* lane 1 reversed? (Requires schematic/layout)";
            // 
            // rdbReservedYes
            // 
            rdbReservedYes.AutoSize = true;
            rdbReservedYes.BackColor = System.Drawing.Color.Transparent;
            rdbReservedYes.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdbReservedYes.BackgroundImage");
            rdbReservedYes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            rdbReservedYes.Location = new System.Drawing.Point(8, 21);
            rdbReservedYes.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            rdbReservedYes.Name = "rdbReservedYes";
            rdbReservedYes.Size = new System.Drawing.Size(43, 17);
            rdbReservedYes.TabIndex = 3;
            rdbReservedYes.TabStop = true;
            rdbReservedYes.Tag = "";
            rdbReservedYes.Text = "Yes";
            rdbReservedYes.UseVisualStyleBackColor = false;
            // 
            // btnOK
            // 
            btnOK.BackColor = System.Drawing.Color.Transparent;
            btnOK.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnOK.BackgroundImage");
            btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            btnOK.Location = new System.Drawing.Point(199, 237);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // innerPane1
            // 
            innerPane1.BackColor = System.Drawing.Color.Transparent;
            innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            innerPane1.Controls.Add(flowLayoutPanel1);
            innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            innerPane1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            innerPane1.Location = new System.Drawing.Point(13, 12);
            innerPane1.Name = "innerPane1";
            innerPane1.RoundCorners = 5;
            innerPane1.Size = new System.Drawing.Size(448, 219);
            innerPane1.TabIndex = 2;
            // 
            // PCIeLanes1_4
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(473, 271);
            Controls.Add(innerPane1);
            Controls.Add(btnOK);
            DoubleBuffered = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PCIeLanes1_4";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "PCIeLanes1_4";
            FormClosing += PCIeLanes1_4_FormClosing;
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            pnl1X4Reserved.ResumeLayout(false);
            pnl1X4Reserved.PerformLayout();
            innerPane1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
