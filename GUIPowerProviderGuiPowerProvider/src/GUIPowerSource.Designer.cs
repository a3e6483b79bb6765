namespace GUIPowerProvider.GuiPowerProvider
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using AMT_SW_GUI;

    partial class GUIPowerSource
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private AMT_InnerButton PowerSourceAC;
        private AMT_InnerButton PowerSourceDC;
        private AMT_InnerButton PowerSourceACDC;
        private AMT_InnerButton PowerSourceG3;
        private InnerPane innerPane2;
        private AMT_Lable Title;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GUIPowerSource));
            this.PowerSourceAC = new AMT_InnerButton(this.components);
            this.PowerSourceDC = new AMT_InnerButton(this.components);
            this.PowerSourceACDC = new AMT_InnerButton(this.components);
            this.PowerSourceG3 = new AMT_InnerButton(this.components);
            this.innerPane2 = new InnerPane();
            this.Title = new AMT_Lable(this.components);
            this.innerPane2.SuspendLayout();
            this.SuspendLayout();


            // PowerSourceAC
            this.PowerSourceAC.BackColor = System.Drawing.Color.White;
            this.PowerSourceAC.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("PowerSourceAC.BackgroundImage")));
            this.PowerSourceAC.BackgroundImageLayout = ImageLayout.Stretch;
            this.PowerSourceAC.CanBeWide = false;
            this.PowerSourceAC.FlatAppearance.BorderSize = 0;
            this.PowerSourceAC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.PowerSourceAC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.PowerSourceAC.FlatStyle = FlatStyle.Flat;
            this.PowerSourceAC.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.PowerSourceAC.Location = new System.Drawing.Point(72, 208);
            this.PowerSourceAC.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PowerSourceAC.Name = "PowerSourceAC";
            this.PowerSourceAC.Size = new System.Drawing.Size(104, 54);
            this.PowerSourceAC.TabIndex = 5;
            this.PowerSourceAC.Text = "AC";
            this.PowerSourceAC.UseVisualStyleBackColor = true;
            this.PowerSourceAC.Click += new System.EventHandler(this.PowerSourceAC_Click);

            // PowerSourceDC
            this.PowerSourceDC.BackColor = System.Drawing.Color.White;
            this.PowerSourceDC.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("PowerSourceDC.BackgroundImage")));
            this.PowerSourceDC.BackgroundImageLayout = ImageLayout.Stretch;
            this.PowerSourceDC.CanBeWide = false;
            this.PowerSourceDC.FlatAppearance.BorderSize = 0;
            this.PowerSourceDC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.PowerSourceDC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.PowerSourceDC.FlatStyle = FlatStyle.Flat;
            this.PowerSourceDC.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.PowerSourceDC.Location = new System.Drawing.Point(202, 208);
            this.PowerSourceDC.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PowerSourceDC.Name = "PowerSourceDC";
            this.PowerSourceDC.Size = new System.Drawing.Size(104, 54);
            this.PowerSourceDC.TabIndex = 21;
            this.PowerSourceDC.Text = "DC";
            this.PowerSourceDC.UseVisualStyleBackColor = true;
            this.PowerSourceDC.Click += new System.EventHandler(this.PowerSourceDC_Click);

            // PowerSourceACDC
            this.PowerSourceACDC.BackColor = System.Drawing.Color.White;
            this.PowerSourceACDC.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("PowerSourceACDC.BackgroundImage")));
            this.PowerSourceACDC.BackgroundImageLayout = ImageLayout.Stretch;
            this.PowerSourceACDC.CanBeWide = false;
            this.PowerSourceACDC.FlatAppearance.BorderSize = 0;
            this.PowerSourceACDC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.PowerSourceACDC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.PowerSourceACDC.FlatStyle = FlatStyle.Flat;
            this.PowerSourceACDC.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.PowerSourceACDC.Location = new System.Drawing.Point(338, 208);
            this.PowerSourceACDC.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PowerSourceACDC.Name = "PowerSourceACDC";
            this.PowerSourceACDC.Size = new System.Drawing.Size(104, 54);
            this.PowerSourceACDC.TabIndex = 22;
            this.PowerSourceACDC.Text = "ACDC";
            this.PowerSourceACDC.UseVisualStyleBackColor = true;
            this.PowerSourceACDC.Click += new System.EventHandler(this.PowerSourceACDC_Click);

            // PowerSourceG3
            this.PowerSourceG3.BackColor = System.Drawing.Color.White;
            this.PowerSourceG3.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("PowerSourceG3.BackgroundImage")));
            this.PowerSourceG3.BackgroundImageLayout = ImageLayout.Stretch;
            this.PowerSourceG3.CanBeWide = false;
            this.PowerSourceG3.FlatAppearance.BorderSize = 0;
            this.PowerSourceG3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.PowerSourceG3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.PowerSourceG3.FlatStyle = FlatStyle.Flat;
            this.PowerSourceG3.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.PowerSourceG3.Location = new System.Drawing.Point(186, 106);
            this.PowerSourceG3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PowerSourceG3.Name = "PowerSourceG3";
            this.PowerSourceG3.Size = new System.Drawing.Size(141, 54);
            this.PowerSourceG3.TabIndex = 23;
            this.PowerSourceG3.Text = "No Power (G3)";
            this.PowerSourceG3.UseVisualStyleBackColor = true;
            this.PowerSourceG3.Click += new System.EventHandler(this.PowerSourceG3_Click);

            // innerPane2
            this.innerPane2.BackColor = System.Drawing.Color.Transparent;
            this.innerPane2.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane2.Controls.Add(this.Title);
            this.innerPane2.Controls.Add(this.PowerSourceACDC);
            this.innerPane2.Controls.Add(this.PowerSourceG3);
            this.innerPane2.Controls.Add(this.PowerSourceAC);
            this.innerPane2.Controls.Add(this.PowerSourceDC);
            this.innerPane2.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane2.Location = new System.Drawing.Point(18, 18);
            this.innerPane2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.innerPane2.Name = "innerPane2";
            this.innerPane2.RoundCorners = 5;
            this.innerPane2.Size = new System.Drawing.Size(512, 308);
            this.innerPane2.TabIndex = 20;

            // Title
            this.Title.AutoSize = true;
            this.Title.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.Title.Font = new System.Drawing.Font("Arial", 13F);
            this.Title.ForeColor = System.Drawing.Color.FromArgb(29, 82, 134);
            this.Title.Image = ((System.Drawing.Image) (resources.GetObject("Title.Image")));
            this.Title.Location = new System.Drawing.Point(34, 29);
            this.Title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(422, 31);
            this.Title.TabIndex = 24;
            this.Title.Text = "Please select current power source:";
            // GUIPowerSource
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Resources.background;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(552, 346);
            this.Controls.Add(this.innerPane2);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "GUIPowerSource"; this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GUIPowerSource";
            this.Load += new System.EventHandler(this.GUIPlatformSignals_Load);
            this.innerPane2.ResumeLayout(false);
            this.innerPane2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
