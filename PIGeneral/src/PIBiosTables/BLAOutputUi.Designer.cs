namespace PIBiosTables
{
    partial class BLAOutputUi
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
            if (_syncObject != null)
            {
                _syncObject.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLAOutputUi));
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btn_yes = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btn_No = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.dataDisplaySection = new System.Windows.Forms.GroupBox();
            this.dataDisplayTextBox = new System.Windows.Forms.RichTextBox();
            this.innerPane1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.dataDisplaySection.SuspendLayout();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.Controls.Add(this.tableLayoutPanel1);
            this.innerPane1.Controls.Add(this.amT_Lable1);
            this.innerPane1.Controls.Add(this.dataDisplaySection);
            this.innerPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.Location = new System.Drawing.Point(20, 20);
            this.innerPane1.Margin = new System.Windows.Forms.Padding(20);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(838, 506);
            this.innerPane1.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.btn_yes, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_No, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 468);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(838, 38);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // btn_yes
            // 
            this.btn_yes.BackColor = System.Drawing.Color.White;
            this.btn_yes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_yes.BackgroundImage")));
            this.btn_yes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_yes.CanBeWide = false;
            this.btn_yes.FlatAppearance.BorderSize = 0;
            this.btn_yes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btn_yes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btn_yes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_yes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btn_yes.Location = new System.Drawing.Point(342, 3);
            this.btn_yes.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btn_yes.Name = "btn_yes";
            this.btn_yes.Size = new System.Drawing.Size(67, 24);
            this.btn_yes.TabIndex = 4;
            this.btn_yes.Text = "Yes";
            this.btn_yes.UseVisualStyleBackColor = true;
            this.btn_yes.Click += new System.EventHandler(this.btn_yes_Click);
            // 
            // btn_No
            // 
            this.btn_No.BackColor = System.Drawing.Color.White;
            this.btn_No.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_No.BackgroundImage")));
            this.btn_No.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_No.CanBeWide = false;
            this.btn_No.FlatAppearance.BorderSize = 0;
            this.btn_No.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btn_No.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btn_No.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_No.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btn_No.Location = new System.Drawing.Point(429, 3);
            this.btn_No.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.btn_No.Name = "btn_No";
            this.btn_No.Size = new System.Drawing.Size(67, 23);
            this.btn_No.TabIndex = 5;
            this.btn_No.Text = "No";
            this.btn_No.UseVisualStyleBackColor = true;
            this.btn_No.Click += new System.EventHandler(this.btn_No_Click);
            // 
            // amT_Lable1
            // 
            this.amT_Lable1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.amT_Lable1.AutoSize = true;
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.amT_Lable1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_Lable1.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable1.Image")));
            this.amT_Lable1.Location = new System.Drawing.Point(27, 439);
            this.amT_Lable1.Margin = new System.Windows.Forms.Padding(0);
            this.amT_Lable1.Name = "amT_Lable1";
            this.amT_Lable1.Size = new System.Drawing.Size(63, 15);
            this.amT_Lable1.TabIndex = 3;
            this.amT_Lable1.Text = "command";
            // 
            // dataDisplaySection
            // 
            this.dataDisplaySection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataDisplaySection.Controls.Add(this.dataDisplayTextBox);
            this.dataDisplaySection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.dataDisplaySection.Location = new System.Drawing.Point(30, 26);
            this.dataDisplaySection.Name = "dataDisplaySection";
            this.dataDisplaySection.Size = new System.Drawing.Size(773, 393);
            this.dataDisplaySection.TabIndex = 2;
            this.dataDisplaySection.TabStop = false;
            this.dataDisplaySection.Text = "BLA ExpectedOutput";
            // 
            // dataDisplayTextBox
            // 
            this.dataDisplayTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataDisplayTextBox.BackColor = System.Drawing.Color.White;
            this.dataDisplayTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataDisplayTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.dataDisplayTextBox.Location = new System.Drawing.Point(16, 19);
            this.dataDisplayTextBox.Name = "dataDisplayTextBox";
            this.dataDisplayTextBox.ReadOnly = true;
            this.dataDisplayTextBox.Size = new System.Drawing.Size(744, 357);
            this.dataDisplayTextBox.TabIndex = 0;
            this.dataDisplayTextBox.Text = "";
            this.dataDisplayTextBox.WordWrap = false;
            // 
            // BLAOutputUi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(878, 546);
            this.Controls.Add(this.innerPane1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BLAOutputUi";
            this.Padding = new System.Windows.Forms.Padding(20);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Title";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BLAOutputUi_FormClosed);
            this.Load += new System.EventHandler(this.BLAOutputUi_Load);
            this.innerPane1.ResumeLayout(false);
            this.innerPane1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.dataDisplaySection.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private AMT_SW_GUI.InnerPane innerPane1;
        private System.Windows.Forms.GroupBox dataDisplaySection;
        private System.Windows.Forms.RichTextBox dataDisplayTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private AMT_SW_GUI.AMT_Lable amT_Lable1;
        private AMT_SW_GUI.AMT_InnerButton btn_yes;
        private AMT_SW_GUI.AMT_InnerButton btn_No;
    }
}
