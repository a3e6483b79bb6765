namespace GUIPowerProvider.GuiPowerProvider
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using AMT_SW_GUI;

    partial class GUISystemState
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private AMT_InnerButton SystemStateS3;
        private AMT_InnerButton SystemStateS4;
        private AMT_InnerButton SystemStateS5;
        private AMT_InnerButton SystemStateG3;
        private InnerPane innerPane2;
        private AMT_Lable Title;
        private AMT_InnerButton amT_InnerButton1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GUISystemState));
            this.SystemStateS3 = new AMT_InnerButton(this.components);
            this.SystemStateS4 = new AMT_InnerButton(this.components);
            this.SystemStateS5 = new AMT_InnerButton(this.components);
            this.SystemStateG3 = new AMT_InnerButton(this.components);
            this.innerPane2 = new InnerPane();
            this.amT_InnerButton1 = new AMT_InnerButton(this.components);
            this.Title = new AMT_Lable(this.components);
            this.innerPane2.SuspendLayout();
            this.SuspendLayout();


            // SystemStateS3
            this.SystemStateS3.BackColor = System.Drawing.Color.White;
            this.SystemStateS3.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("SystemStateS3.BackgroundImage")));
            this.SystemStateS3.BackgroundImageLayout = ImageLayout.Stretch;
            this.SystemStateS3.CanBeWide = false;
            this.SystemStateS3.FlatAppearance.BorderSize = 0;
            this.SystemStateS3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.SystemStateS3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.SystemStateS3.FlatStyle = FlatStyle.Flat;
            this.SystemStateS3.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.SystemStateS3.Location = new System.Drawing.Point(48, 135);
            this.SystemStateS3.Name = "SystemStateS3";
            this.SystemStateS3.Size = new System.Drawing.Size(69, 35);
            this.SystemStateS3.TabIndex = 5;
            this.SystemStateS3.Text = "S3";
            this.SystemStateS3.UseVisualStyleBackColor = true;
            this.SystemStateS3.Click += new System.EventHandler(this.SystemStateS3_Click);

            // SystemStateS4
            this.SystemStateS4.BackColor = System.Drawing.Color.White;
            this.SystemStateS4.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("SystemStateS4.BackgroundImage")));
            this.SystemStateS4.BackgroundImageLayout = ImageLayout.Stretch;
            this.SystemStateS4.CanBeWide = false;
            this.SystemStateS4.FlatAppearance.BorderSize = 0;
            this.SystemStateS4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.SystemStateS4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.SystemStateS4.FlatStyle = FlatStyle.Flat;
            this.SystemStateS4.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.SystemStateS4.Location = new System.Drawing.Point(135, 135);
            this.SystemStateS4.Name = "SystemStateS4";
            this.SystemStateS4.Size = new System.Drawing.Size(69, 35);
            this.SystemStateS4.TabIndex = 21;
            this.SystemStateS4.Text = "S4";
            this.SystemStateS4.UseVisualStyleBackColor = true;
            this.SystemStateS4.Click += new System.EventHandler(this.SystemStateS4_Click);

            // SystemStateS5
            this.SystemStateS5.BackColor = System.Drawing.Color.White;
            this.SystemStateS5.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("SystemStateS5.BackgroundImage")));
            this.SystemStateS5.BackgroundImageLayout = ImageLayout.Stretch;
            this.SystemStateS5.CanBeWide = false;
            this.SystemStateS5.FlatAppearance.BorderSize = 0;
            this.SystemStateS5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.SystemStateS5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.SystemStateS5.FlatStyle = FlatStyle.Flat;
            this.SystemStateS5.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.SystemStateS5.Location = new System.Drawing.Point(225, 135);
            this.SystemStateS5.Name = "SystemStateS5";
            this.SystemStateS5.Size = new System.Drawing.Size(69, 35);
            this.SystemStateS5.TabIndex = 22;
            this.SystemStateS5.Text = "S5";
            this.SystemStateS5.UseVisualStyleBackColor = true;
            this.SystemStateS5.Click += new System.EventHandler(this.SystemStateS5_Click);

            // SystemStateG3
            this.SystemStateG3.BackColor = System.Drawing.Color.White;
            this.SystemStateG3.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("SystemStateG3.BackgroundImage")));
            this.SystemStateG3.BackgroundImageLayout = ImageLayout.Stretch;
            this.SystemStateG3.CanBeWide = false;
            this.SystemStateG3.FlatAppearance.BorderSize = 0;
            this.SystemStateG3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.SystemStateG3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.SystemStateG3.FlatStyle = FlatStyle.Flat;
            this.SystemStateG3.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.SystemStateG3.Location = new System.Drawing.Point(172, 69);
            this.SystemStateG3.Name = "SystemStateG3";
            this.SystemStateG3.Size = new System.Drawing.Size(69, 35);
            this.SystemStateG3.TabIndex = 23;
            this.SystemStateG3.Text = "G3 / DSx";
            this.SystemStateG3.UseVisualStyleBackColor = true;
            this.SystemStateG3.Click += new System.EventHandler(this.SystemStateG3_Click);

            // innerPane2
            this.innerPane2.BackColor = System.Drawing.Color.Transparent;
            this.innerPane2.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane2.Controls.Add(this.amT_InnerButton1);
            this.innerPane2.Controls.Add(this.Title);
            this.innerPane2.Controls.Add(this.SystemStateS5);
            this.innerPane2.Controls.Add(this.SystemStateG3);
            this.innerPane2.Controls.Add(this.SystemStateS3);
            this.innerPane2.Controls.Add(this.SystemStateS4);
            this.innerPane2.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane2.Location = new System.Drawing.Point(12, 12);
            this.innerPane2.Name = "innerPane2";
            this.innerPane2.RoundCorners = 5;
            this.innerPane2.Size = new System.Drawing.Size(341, 200);
            this.innerPane2.TabIndex = 20;

            // amT_InnerButton1
            this.amT_InnerButton1.BackColor = System.Drawing.Color.White;
            this.amT_InnerButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_InnerButton1.BackgroundImage")));
            this.amT_InnerButton1.BackgroundImageLayout = ImageLayout.Stretch;
            this.amT_InnerButton1.CanBeWide = false;
            this.amT_InnerButton1.FlatAppearance.BorderSize = 0;
            this.amT_InnerButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.amT_InnerButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.amT_InnerButton1.FlatStyle = FlatStyle.Flat;
            this.amT_InnerButton1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.amT_InnerButton1.Location = new System.Drawing.Point(79, 69);
            this.amT_InnerButton1.Name = "amT_InnerButton1";
            this.amT_InnerButton1.Size = new System.Drawing.Size(69, 35);
            this.amT_InnerButton1.TabIndex = 25;
            this.amT_InnerButton1.Text = "S0";
            this.amT_InnerButton1.UseVisualStyleBackColor = true;
            this.amT_InnerButton1.Click += new System.EventHandler(this.amT_InnerButton1_Click);
            // Title
            this.Title.AutoSize = true;
            this.Title.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.Title.Font = new System.Drawing.Font("Arial", 13F);
            this.Title.ForeColor = System.Drawing.Color.FromArgb(29, 82, 134);
            this.Title.Image = ((System.Drawing.Image) (resources.GetObject("Title.Image")));
            this.Title.Location = new System.Drawing.Point(10, 19);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(318, 21);
            this.Title.TabIndex = 24;
            this.Title.Text = "Please select the current system state:";

            // GUISystemState
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Resources.background;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(368, 225);
            this.Controls.Add(this.innerPane2);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "GUISystemState"; this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GUISystemState";
            this.Load += new System.EventHandler(this.GUIPlatformSignals_Load);
            this.innerPane2.ResumeLayout(false);
            this.innerPane2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
