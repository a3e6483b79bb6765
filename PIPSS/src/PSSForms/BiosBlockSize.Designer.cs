namespace PIPSS.PSSForms {
    partial class BiosBlockSize {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PIPSS.PSSForms.BiosBlockSize));
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuest1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdb1X4 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb2X2 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X2_2X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X4_4X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb2MB = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb4MB = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb8MB = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.innerPane1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.Controls.Add(this.flowLayoutPanel1);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.innerPane1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.innerPane1.Location = new System.Drawing.Point(18, 14);
            this.innerPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(778, 155);
            this.innerPane1.TabIndex = 3;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.lblQuest1);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(13, 17);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(761, 119);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // lblQuest1
            // 
            this.lblQuest1.AutoSize = true;
            this.lblQuest1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblQuest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblQuest1.Image = ((System.Drawing.Image)(resources.GetObject("lblQuest1.Image")));
            this.lblQuest1.Location = new System.Drawing.Point(8, 8);
            this.lblQuest1.Margin = new System.Windows.Forms.Padding(8);
            this.lblQuest1.Name = "lblQuest1";
            this.lblQuest1.Size = new System.Drawing.Size(390, 20);
            this.lblQuest1.TabIndex = 0;
            this.lblQuest1.Text = "What size is your SPI flash BIOS boot block?";
            this.lblQuest1.Click += new System.EventHandler(this.lblQuest1_Click);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.rdb1X4);
            this.flowLayoutPanel2.Controls.Add(this.rdb2X2);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X2_2X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X4_4X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb2MB);
            this.flowLayoutPanel2.Controls.Add(this.rdb4MB);
            this.flowLayoutPanel2.Controls.Add(this.rdb8MB);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(8, 44);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(8);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(749, 59);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // rdb1X4
            // 
            this.rdb1X4.AutoSize = true;
            this.rdb1X4.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X4.BackgroundImage")));
            this.rdb1X4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X4.Location = new System.Drawing.Point(4, 8);
            this.rdb1X4.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb1X4.Name = "rdb1X4";
            this.rdb1X4.Size = new System.Drawing.Size(77, 24);
            this.rdb1X4.TabIndex = 0;
            this.rdb1X4.TabStop = true;
            this.rdb1X4.Tag = 0;
            this.rdb1X4.Text = "64 KB";
            this.rdb1X4.UseVisualStyleBackColor = false;
            // 
            // rdb2X2
            // 
            this.rdb2X2.AutoSize = true;
            this.rdb2X2.BackColor = System.Drawing.Color.Transparent;
            this.rdb2X2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb2X2.BackgroundImage")));
            this.rdb2X2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb2X2.Location = new System.Drawing.Point(89, 8);
            this.rdb2X2.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb2X2.Name = "rdb2X2";
            this.rdb2X2.Size = new System.Drawing.Size(86, 24);
            this.rdb2X2.TabIndex = 1;
            this.rdb2X2.TabStop = true;
            this.rdb2X2.Tag = 1;
            this.rdb2X2.Text = "128 KB";
            this.rdb2X2.UseVisualStyleBackColor = false;
            // 
            // rdb1X2_2X1
            // 
            this.rdb1X2_2X1.AutoSize = true;
            this.rdb1X2_2X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X2_2X1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X2_2X1.BackgroundImage")));
            this.rdb1X2_2X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X2_2X1.Location = new System.Drawing.Point(183, 8);
            this.rdb1X2_2X1.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb1X2_2X1.Name = "rdb1X2_2X1";
            this.rdb1X2_2X1.Size = new System.Drawing.Size(86, 24);
            this.rdb1X2_2X1.TabIndex = 2;
            this.rdb1X2_2X1.TabStop = true;
            this.rdb1X2_2X1.Tag = 2;
            this.rdb1X2_2X1.Text = "256 KB";
            this.rdb1X2_2X1.UseVisualStyleBackColor = false;
            // 
            // rdb1X4_4X1
            // 
            this.rdb1X4_4X1.AutoSize = true;
            this.rdb1X4_4X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X4_4X1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X4_4X1.BackgroundImage")));
            this.rdb1X4_4X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X4_4X1.Location = new System.Drawing.Point(277, 8);
            this.rdb1X4_4X1.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb1X4_4X1.Name = "rdb1X4_4X1";
            this.rdb1X4_4X1.Size = new System.Drawing.Size(86, 24);
            this.rdb1X4_4X1.TabIndex = 3;
            this.rdb1X4_4X1.TabStop = true;
            this.rdb1X4_4X1.Tag = "3";
            this.rdb1X4_4X1.Text = "512 KB";
            this.rdb1X4_4X1.UseVisualStyleBackColor = false;
            // 
            // rdb1X1
            // 
            this.rdb1X1.AutoSize = true;
            this.rdb1X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X1.BackgroundImage")));
            this.rdb1X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X1.Location = new System.Drawing.Point(371, 8);
            this.rdb1X1.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb1X1.Name = "rdb1X1";
            this.rdb1X1.Size = new System.Drawing.Size(71, 24);
            this.rdb1X1.TabIndex = 4;
            this.rdb1X1.TabStop = true;
            this.rdb1X1.Tag = "4";
            this.rdb1X1.Text = "1 MB";
            this.rdb1X1.UseVisualStyleBackColor = false;
            // 
            // rdb2MB
            // 
            this.rdb2MB.AutoSize = true;
            this.rdb2MB.BackColor = System.Drawing.Color.Transparent;
            this.rdb2MB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb2MB.BackgroundImage")));
            this.rdb2MB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb2MB.Location = new System.Drawing.Point(450, 8);
            this.rdb2MB.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb2MB.Name = "rdb2MB";
            this.rdb2MB.Size = new System.Drawing.Size(71, 24);
            this.rdb2MB.TabIndex = 5;
            this.rdb2MB.TabStop = true;
            this.rdb2MB.Tag = "5";
            this.rdb2MB.Text = "2 MB";
            this.rdb2MB.UseVisualStyleBackColor = false;
            this.rdb2MB.CheckedChanged += new System.EventHandler(this.amT_RadioButton1_CheckedChanged);
            // 
            // rdb4MB
            // 
            this.rdb4MB.AutoSize = true;
            this.rdb4MB.BackColor = System.Drawing.Color.Transparent;
            this.rdb4MB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb4MB.BackgroundImage")));
            this.rdb4MB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb4MB.Location = new System.Drawing.Point(529, 8);
            this.rdb4MB.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb4MB.Name = "rdb4MB";
            this.rdb4MB.Size = new System.Drawing.Size(71, 24);
            this.rdb4MB.TabIndex = 6;
            this.rdb4MB.TabStop = true;
            this.rdb4MB.Tag = "6";
            this.rdb4MB.Text = "4 MB";
            this.rdb4MB.UseVisualStyleBackColor = false;
            // 
            // rdb8MB
            // 
            this.rdb8MB.AutoSize = true;
            this.rdb8MB.BackColor = System.Drawing.Color.Transparent;
            this.rdb8MB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb8MB.BackgroundImage")));
            this.rdb8MB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb8MB.Location = new System.Drawing.Point(608, 8);
            this.rdb8MB.Margin = new System.Windows.Forms.Padding(4, 8, 4, 5);
            this.rdb8MB.Name = "rdb8MB";
            this.rdb8MB.Size = new System.Drawing.Size(71, 24);
            this.rdb8MB.TabIndex = 7;
            this.rdb8MB.TabStop = true;
            this.rdb8MB.Tag = "7";
            this.rdb8MB.Text = "8 MB";
            this.rdb8MB.UseVisualStyleBackColor = false;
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
            this.btnOK.Location = new System.Drawing.Point(330, 190);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 35);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // BiosBlockSize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::PIPSS.Properties.Resources.background;
            this.ClientSize = new System.Drawing.Size(809, 237);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.innerPane1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BiosBlockSize";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BiosBlockSize";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BiosBlockSize_FormClosing);
            this.innerPane1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
