namespace PINewSpiFlash.SpiFlashForms
{
    partial class BiosBlockSize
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BiosBlockSize));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuest1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdb1X4 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb2X2 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X2_2X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X4_4X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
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
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(421, 171);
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
            this.lblQuest1.Size = new System.Drawing.Size(408, 26);
            this.lblQuest1.TabIndex = 0;
            this.lblQuest1.Text = "What size is your boot BIOS block? Note: Default is 64 KB. (It requires BIOS implementation requirements of boot block structure.)";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.rdb1X4);
            this.flowLayoutPanel2.Controls.Add(this.rdb2X2);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X2_2X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X4_4X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X1);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(5, 41);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(414, 157);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // rdb1X4
            // 
            this.rdb1X4.AutoSize = true;
            this.rdb1X4.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdb1X4.BackgroundImage")));
            this.rdb1X4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X4.Location = new System.Drawing.Point(3, 5);
            this.rdb1X4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X4.Name = "rdb1X4";
            this.rdb1X4.Size = new System.Drawing.Size(54, 17);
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
            this.rdb2X2.Location = new System.Drawing.Point(3, 30);
            this.rdb2X2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb2X2.Name = "rdb2X2";
            this.rdb2X2.Size = new System.Drawing.Size(60, 17);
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
            this.rdb1X2_2X1.Location = new System.Drawing.Point(3, 55);
            this.rdb1X2_2X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X2_2X1.Name = "rdb1X2_2X1";
            this.rdb1X2_2X1.Size = new System.Drawing.Size(60, 17);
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
            this.rdb1X4_4X1.Location = new System.Drawing.Point(3, 80);
            this.rdb1X4_4X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X4_4X1.Name = "rdb1X4_4X1";
            this.rdb1X4_4X1.Size = new System.Drawing.Size(60, 17);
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
            this.rdb1X1.Location = new System.Drawing.Point(3, 105);
            this.rdb1X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X1.Name = "rdb1X1";
            this.rdb1X1.Size = new System.Drawing.Size(50, 17);
            this.rdb1X1.TabIndex = 4;
            this.rdb1X1.TabStop = true;
            this.rdb1X1.Tag = "4";
            this.rdb1X1.Text = "1 MB";
            this.rdb1X1.UseVisualStyleBackColor = false;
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
            this.btnOK.Location = new System.Drawing.Point(192, 223);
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
            this.innerPane1.Size = new System.Drawing.Size(448, 179);
            this.innerPane1.TabIndex = 2;
            // 
            // BiosBlockSize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(473, 258);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BiosBlockSize";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bios Block Size";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BiosBlockSize_FormClosing);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.innerPane1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private AMT_SW_GUI.AMT_Lable lblQuest1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private AMT_SW_GUI.AMT_RadioButton rdb1X4;
        private AMT_SW_GUI.AMT_RadioButton rdb2X2;
        private AMT_SW_GUI.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_RadioButton rdb1X2_2X1;
        private AMT_SW_GUI.AMT_RadioButton rdb1X4_4X1;
        private AMT_SW_GUI.AMT_RadioButton rdb1X1;
    }
}
