namespace TxeBlockUI
{
    partial class PowerSettings
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox pnlSupportG3onS4S5;
        private System.Windows.Forms.CheckBox cbxSupportG3onS4S5;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlSupportG3onS4S5 = new System.Windows.Forms.GroupBox();
            this.cbxSupportG3onS4S5 = new System.Windows.Forms.CheckBox();
            this.pnlSupportG3onS4S5.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSupportG3onS4S5
            // 
            this.pnlSupportG3onS4S5.Controls.Add(this.cbxSupportG3onS4S5);
            this.pnlSupportG3onS4S5.Location = new System.Drawing.Point(13, 19);
            this.pnlSupportG3onS4S5.Name = "pnlSupportG3onS4S5";
            this.pnlSupportG3onS4S5.Size = new System.Drawing.Size(373, 48);
            this.pnlSupportG3onS4S5.TabIndex = 47;
            this.pnlSupportG3onS4S5.TabStop = false;
            // 
            // cbxSupportG3onS4S5
            // 
            this.cbxSupportG3onS4S5.AutoSize = true;
            this.cbxSupportG3onS4S5.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.cbxSupportG3onS4S5.Location = new System.Drawing.Point(12, 11);
            this.cbxSupportG3onS4S5.Name = "cbxSupportG3onS4S5";
            this.cbxSupportG3onS4S5.Size = new System.Drawing.Size(328, 30);
            this.cbxSupportG3onS4S5.TabIndex = 37;
            this.cbxSupportG3onS4S5.Text = "The platform is configured to go into a lower \r\n power S4/S5 state (G3) with DC only source. ";
            this.cbxSupportG3onS4S5.UseVisualStyleBackColor = true;
            // 
            // PowerSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.Controls.Add(this.pnlSupportG3onS4S5);
            this.Name = "PowerSettings";
            this.Size = new System.Drawing.Size(389, 273);
            this.pnlSupportG3onS4S5.ResumeLayout(false);
            this.pnlSupportG3onS4S5.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
