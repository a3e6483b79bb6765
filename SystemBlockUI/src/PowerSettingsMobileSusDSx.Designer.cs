namespace SystemBlockUI
{
    partial class PowerSettingsMobileSusDSx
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cb_DeepSx_policy = new System.Windows.Forms.ComboBox();
            this.l_powerPolicy = new System.Windows.Forms.Label();
            this.rb_DC_n_ACDC = new System.Windows.Forms.RadioButton();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.rb_S4S5 = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDownEnabled = new System.Windows.Forms.RadioButton();
            this.rb_DCOnly = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_DeepSx = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDown = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_S3S4S5 = new System.Windows.Forms.RadioButton();
            this.rb_S5Only = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDownDisabled = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelSUSradioButtons = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelSUSradioButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_DeepSx_policy
            // 
            this.cb_DeepSx_policy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DeepSx_policy.Enabled = false;
            this.cb_DeepSx_policy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.cb_DeepSx_policy.Items.AddRange(new object[] {
            "DISABLED",
            "S5_DC_MOBILE",
            "S5_S4_DC_MOBILE",
            "S5_S4_S3_DC_MOBILE",
            "S5_S4_S3_DC_ACDC_MOBILE"});
            this.cb_DeepSx_policy.Location = new System.Drawing.Point(148, 47);
            this.cb_DeepSx_policy.Name = "cb_DeepSx_policy";
            this.cb_DeepSx_policy.Size = new System.Drawing.Size(180, 21);
            this.cb_DeepSx_policy.TabIndex = 2;
            // 
            // l_powerPolicy
            // 
            this.l_powerPolicy.AutoSize = true;
            this.l_powerPolicy.Enabled = false;
            this.l_powerPolicy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.l_powerPolicy.Location = new System.Drawing.Point(27, 50);
            this.l_powerPolicy.Name = "l_powerPolicy";
            this.l_powerPolicy.Size = new System.Drawing.Size(115, 13);
            this.l_powerPolicy.TabIndex = 24;
            this.l_powerPolicy.Text = "Deep S3/S4/S5 policy";
            // 
            // rb_DC_n_ACDC
            // 
            this.rb_DC_n_ACDC.AutoSize = true;
            this.rb_DC_n_ACDC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_DC_n_ACDC.Location = new System.Drawing.Point(21, 37);
            this.rb_DC_n_ACDC.Name = "rb_DC_n_ACDC";
            this.rb_DC_n_ACDC.Size = new System.Drawing.Size(93, 17);
            this.rb_DC_n_ACDC.TabIndex = 7;
            this.rb_DC_n_ACDC.Text = "DC and ACDC";
            this.rb_DC_n_ACDC.UseVisualStyleBackColor = true;
            this.rb_DC_n_ACDC.CheckedChanged += new System.EventHandler(this.rb_DC_n_ACDC_CheckedChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkRate = 30000;
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // rb_S4S5
            // 
            this.rb_S4S5.AutoSize = true;
            this.rb_S4S5.Checked = true;
            this.rb_S4S5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_S4S5.Location = new System.Drawing.Point(21, 31);
            this.rb_S4S5.Name = "rb_S4S5";
            this.rb_S4S5.Size = new System.Drawing.Size(75, 17);
            this.rb_S4S5.TabIndex = 9;
            this.rb_S4S5.TabStop = true;
            this.rb_S4S5.Text = "S4 and S5";
            this.rb_S4S5.UseVisualStyleBackColor = true;
            // 
            // rb_SUSWellDownEnabled
            // 
            this.rb_SUSWellDownEnabled.AutoSize = true;
            this.rb_SUSWellDownEnabled.Checked = true;
            this.rb_SUSWellDownEnabled.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_SUSWellDownEnabled.Location = new System.Drawing.Point(12, 36);
            this.rb_SUSWellDownEnabled.Name = "rb_SUSWellDownEnabled";
            this.rb_SUSWellDownEnabled.Size = new System.Drawing.Size(251, 17);
            this.rb_SUSWellDownEnabled.TabIndex = 5;
            this.rb_SUSWellDownEnabled.TabStop = true;
            this.rb_SUSWellDownEnabled.Text = "SUS Well Down Enabled  (system moves to G3)";
            this.rb_SUSWellDownEnabled.UseVisualStyleBackColor = true;
            this.rb_SUSWellDownEnabled.CheckedChanged += RbSusWellDownEnabledCheckedChanged;
            // 
            // rb_DCOnly
            // 
            this.rb_DCOnly.AutoSize = true;
            this.rb_DCOnly.Checked = true;
            this.rb_DCOnly.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_DCOnly.Location = new System.Drawing.Point(21, 11);
            this.rb_DCOnly.Name = "rb_DCOnly";
            this.rb_DCOnly.Size = new System.Drawing.Size(62, 17);
            this.rb_DCOnly.TabIndex = 6;
            this.rb_DCOnly.TabStop = true;
            this.rb_DCOnly.Text = "DC only";
            this.rb_DCOnly.UseVisualStyleBackColor = true;
            this.rb_DCOnly.CheckedChanged += new System.EventHandler(this.rb_DCOnly_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_DC_n_ACDC);
            this.groupBox1.Controls.Add(this.rb_DCOnly);
            this.groupBox1.Location = new System.Drawing.Point(35, 59);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(172, 60);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            // 
            // rb_DeepSx
            // 
            this.rb_DeepSx.AutoSize = true;
            this.rb_DeepSx.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_DeepSx.Location = new System.Drawing.Point(14, 21);
            this.rb_DeepSx.Name = "rb_DeepSx";
            this.rb_DeepSx.Size = new System.Drawing.Size(66, 17);
            this.rb_DeepSx.TabIndex = 1;
            this.rb_DeepSx.Text = "Deep Sx";
            this.rb_DeepSx.UseVisualStyleBackColor = true;
            this.rb_DeepSx.CheckedChanged += new System.EventHandler(this.CbDeepS4S5EnableCheckedChanged);
            // 
            // rb_SUSWellDown
            // 
            this.rb_SUSWellDown.AutoSize = true;
            this.rb_SUSWellDown.Checked = true;
            this.rb_SUSWellDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_SUSWellDown.Location = new System.Drawing.Point(14, 74);
            this.rb_SUSWellDown.Name = "rb_SUSWellDown";
            this.rb_SUSWellDown.Size = new System.Drawing.Size(102, 17);
            this.rb_SUSWellDown.TabIndex = 3;
            this.rb_SUSWellDown.TabStop = true;
            this.rb_SUSWellDown.Text = "SUS Well Down";
            this.rb_SUSWellDown.UseVisualStyleBackColor = true;
            this.rb_SUSWellDown.CheckedChanged += new System.EventHandler(this.RbSusWellDownCheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_S3S4S5);
            this.groupBox2.Controls.Add(this.rb_S4S5);
            this.groupBox2.Controls.Add(this.rb_S5Only);
            this.groupBox2.Location = new System.Drawing.Point(35, 122);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(172, 75);
            this.groupBox2.TabIndex = 30;
            this.groupBox2.TabStop = false;
            // 
            // rb_S3S4S5
            // 
            this.rb_S3S4S5.AutoSize = true;
            this.rb_S3S4S5.Enabled = false;
            this.rb_S3S4S5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_S3S4S5.Location = new System.Drawing.Point(21, 52);
            this.rb_S3S4S5.Name = "rb_S3S4S5";
            this.rb_S3S4S5.Size = new System.Drawing.Size(142, 17);
            this.rb_S3S4S5.TabIndex = 10;
            this.rb_S3S4S5.Text = "S4 and S5 with Deep S3";
            this.rb_S3S4S5.UseVisualStyleBackColor = true;
            // 
            // rb_S5Only
            // 
            this.rb_S5Only.AccessibleDescription = "";
            this.rb_S5Only.AutoSize = true;
            this.rb_S5Only.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_S5Only.Location = new System.Drawing.Point(21, 11);
            this.rb_S5Only.Name = "rb_S5Only";
            this.rb_S5Only.Size = new System.Drawing.Size(60, 17);
            this.rb_S5Only.TabIndex = 8;
            this.rb_S5Only.Text = "S5 only";
            this.rb_S5Only.UseVisualStyleBackColor = true;
            // 
            // rb_SUSWellDownDisabled
            // 
            this.rb_SUSWellDownDisabled.AutoSize = true;
            this.rb_SUSWellDownDisabled.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_SUSWellDownDisabled.Location = new System.Drawing.Point(12, 3);
            this.rb_SUSWellDownDisabled.Name = "rb_SUSWellDownDisabled";
            this.rb_SUSWellDownDisabled.Size = new System.Drawing.Size(262, 17);
            this.rb_SUSWellDownDisabled.TabIndex = 4;
            this.rb_SUSWellDownDisabled.Text = "SUS Well Down Disabled  (system stays in S4/S5)";
            this.rb_SUSWellDownDisabled.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelSUSradioButtons);
            this.panel1.Controls.Add(this.rb_SUSWellDown);
            this.panel1.Controls.Add(this.rb_DeepSx);
            this.panel1.Controls.Add(this.l_powerPolicy);
            this.panel1.Controls.Add(this.cb_DeepSx_policy);
            this.panel1.Location = new System.Drawing.Point(-11, -8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(335, 305);
            this.panel1.TabIndex = 32;
            // 
            // panelSUSradioButtons
            // 
            this.panelSUSradioButtons.Controls.Add(this.groupBox1);
            this.panelSUSradioButtons.Controls.Add(this.groupBox2);
            this.panelSUSradioButtons.Controls.Add(this.rb_SUSWellDownDisabled);
            this.panelSUSradioButtons.Controls.Add(this.rb_SUSWellDownEnabled);
            this.panelSUSradioButtons.Location = new System.Drawing.Point(14, 97);
            this.panelSUSradioButtons.Name = "panelSUSradioButtons";
            this.panelSUSradioButtons.Size = new System.Drawing.Size(300, 203);
            this.panelSUSradioButtons.TabIndex = 33;
            // 
            // PowerSettingsMobileSusDSx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "PowerSettingsMobileSusDSx";
            this.Size = new System.Drawing.Size(311, 327);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSUSradioButtons.ResumeLayout(false);
            this.panelSUSradioButtons.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ComboBox cb_DeepSx_policy;
        private System.Windows.Forms.Label l_powerPolicy;
        private System.Windows.Forms.RadioButton rb_DC_n_ACDC;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.RadioButton rb_SUSWellDownEnabled;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rb_DCOnly;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rb_S4S5;
        private System.Windows.Forms.RadioButton rb_S5Only;
        private System.Windows.Forms.RadioButton rb_SUSWellDownDisabled;
        private System.Windows.Forms.RadioButton rb_SUSWellDown;
        private System.Windows.Forms.RadioButton rb_DeepSx;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelSUSradioButtons;
        private System.Windows.Forms.RadioButton rb_S3S4S5;

    }
}
