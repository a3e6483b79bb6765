using AMT_SW_GUI;

namespace GUIPowerProvider.GuiPowerProvider
{
    partial class GUIDeepSleepState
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIDeepSleepState));
            this.btnDS5 = new AMT_InnerButton(this.components);
            this.btnDS4_5 = new AMT_InnerButton(this.components);
            this.btnOff = new AMT_InnerButton(this.components);
            this.btnDS4 = new AMT_InnerButton(this.components);
            this.innerPane2 = new InnerPane();
            this.btnDS3 = new AMT_InnerButton(this.components);
            this.Title = new AMT_Lable(this.components);
            this.innerPane2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDS5
            // 
            this.btnDS5.BackColor = System.Drawing.Color.White;
            this.btnDS5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDS5.BackgroundImage")));
            this.btnDS5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDS5.CanBeWide = false;
            this.btnDS5.FlatAppearance.BorderSize = 0;
            this.btnDS5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDS5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDS5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDS5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnDS5.Location = new System.Drawing.Point(338, 115);
            this.btnDS5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDS5.Name = "btnDS5";
            this.btnDS5.Size = new System.Drawing.Size(104, 54);
            this.btnDS5.TabIndex = 5;
            this.btnDS5.Text = "Ds5";
            this.btnDS5.UseVisualStyleBackColor = true;
            this.btnDS5.Click += new System.EventHandler(this.btnDS5_Click);
            // 
            // btnDS4_5
            // 
            this.btnDS4_5.BackColor = System.Drawing.Color.White;
            this.btnDS4_5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDS4_5.BackgroundImage")));
            this.btnDS4_5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDS4_5.CanBeWide = false;
            this.btnDS4_5.FlatAppearance.BorderSize = 0;
            this.btnDS4_5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDS4_5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDS4_5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDS4_5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnDS4_5.Location = new System.Drawing.Point(141, 217);
            this.btnDS4_5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDS4_5.Name = "btnDS4_5";
            this.btnDS4_5.Size = new System.Drawing.Size(104, 54);
            this.btnDS4_5.TabIndex = 21;
            this.btnDS4_5.Text = "Ds4_5";
            this.btnDS4_5.UseVisualStyleBackColor = true;
            this.btnDS4_5.Click += new System.EventHandler(this.btnDS4_5_Click);
            // 
            // btnOff
            // 
            this.btnOff.BackColor = System.Drawing.Color.White;
            this.btnOff.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOff.BackgroundImage")));
            this.btnOff.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOff.CanBeWide = false;
            this.btnOff.FlatAppearance.BorderSize = 0;
            this.btnOff.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnOff.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnOff.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOff.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOff.Location = new System.Drawing.Point(276, 217);
            this.btnOff.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOff.Name = "btnOff";
            this.btnOff.Size = new System.Drawing.Size(104, 54);
            this.btnOff.TabIndex = 22;
            this.btnOff.Text = "Off";
            this.btnOff.UseVisualStyleBackColor = true;
            this.btnOff.Click += new System.EventHandler(this.btnOff_Click);
            // 
            // btnDS4
            // 
            this.btnDS4.BackColor = System.Drawing.Color.White;
            this.btnDS4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDS4.BackgroundImage")));
            this.btnDS4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDS4.CanBeWide = false;
            this.btnDS4.FlatAppearance.BorderSize = 0;
            this.btnDS4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDS4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDS4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDS4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnDS4.Location = new System.Drawing.Point(202, 115);
            this.btnDS4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDS4.Name = "btnDS4";
            this.btnDS4.Size = new System.Drawing.Size(104, 54);
            this.btnDS4.TabIndex = 23;
            this.btnDS4.Text = "Ds4";
            this.btnDS4.UseVisualStyleBackColor = true;
            this.btnDS4.Click += new System.EventHandler(this.btnDS4_Click);
            // 
            // innerPane2
            // 
            this.innerPane2.BackColor = System.Drawing.Color.Transparent;
            this.innerPane2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane2.Controls.Add(this.btnDS3);
            this.innerPane2.Controls.Add(this.Title);
            this.innerPane2.Controls.Add(this.btnOff);
            this.innerPane2.Controls.Add(this.btnDS4);
            this.innerPane2.Controls.Add(this.btnDS5);
            this.innerPane2.Controls.Add(this.btnDS4_5);
            this.innerPane2.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane2.Location = new System.Drawing.Point(18, 18);
            this.innerPane2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.innerPane2.Name = "innerPane2";
            this.innerPane2.RoundCorners = 5;
            this.innerPane2.Size = new System.Drawing.Size(512, 308);
            this.innerPane2.TabIndex = 20;
            // 
            // btnDS3
            // 
            this.btnDS3.BackColor = System.Drawing.Color.White;
            this.btnDS3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDS3.BackgroundImage")));
            this.btnDS3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDS3.CanBeWide = false;
            this.btnDS3.FlatAppearance.BorderSize = 0;
            this.btnDS3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDS3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDS3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDS3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnDS3.Location = new System.Drawing.Point(72, 115);
            this.btnDS3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDS3.Name = "btnDS3";
            this.btnDS3.Size = new System.Drawing.Size(104, 54);
            this.btnDS3.TabIndex = 25;
            this.btnDS3.Text = "Ds3";
            this.btnDS3.UseVisualStyleBackColor = true;
            this.btnDS3.Click += new System.EventHandler(this.btnDS3_Click);
            // 
            // Title
            // 
            this.Title.AutoSize = true;
            this.Title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Title.Font = new System.Drawing.Font("Arial", 13F);
            this.Title.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            this.Title.Image = ((System.Drawing.Image)(resources.GetObject("Title.Image")));
            this.Title.Location = new System.Drawing.Point(39, 38);
            this.Title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(411, 31);
            this.Title.TabIndex = 24;
            this.Title.Text = "Please select the deep sleep state:";
            // 
            // GUIDeepSleepState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Resources.background;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(552, 346);
            this.Controls.Add(this.innerPane2);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "GUIDeepSleepState";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Deep Sleep States";
            this.innerPane2.ResumeLayout(false);
            this.innerPane2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public PowerDataStructure.DeepSleepState DeepSleepState;
        private AMT_InnerButton btnDS5;
        private AMT_InnerButton btnDS4_5;
        private AMT_InnerButton btnOff;
        private AMT_InnerButton btnDS4;
        private InnerPane innerPane2;
        private AMT_Lable Title;
        private AMT_InnerButton btnDS3;
    }
}
