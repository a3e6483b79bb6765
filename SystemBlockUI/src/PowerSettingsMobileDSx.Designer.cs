namespace SystemBlockUI
{
    partial class PowerSettingsMobileDSx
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cb_DeepSx_policy = new System.Windows.Forms.ComboBox();
            this.l_powerPolicy = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.rb_Disabled = new System.Windows.Forms.RadioButton();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panelSUSradioButtons = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_DC_n_ACDC = new System.Windows.Forms.RadioButton();
            this.rb_DCOnly = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_S4S5 = new System.Windows.Forms.RadioButton();
            this.rb_S5Only = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDown = new System.Windows.Forms.RadioButton();
            this.rb_DeepSx = new System.Windows.Forms.RadioButton();
            this.ttipRefresh = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelSUSradioButtons.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_DeepSx_policy
            // 
            this.cb_DeepSx_policy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DeepSx_policy.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.cb_DeepSx_policy.Location = new System.Drawing.Point(228, 100);
            this.cb_DeepSx_policy.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cb_DeepSx_policy.Name = "cb_DeepSx_policy";
            this.cb_DeepSx_policy.Size = new System.Drawing.Size(298, 28);
            this.cb_DeepSx_policy.TabIndex = 2;
            // 
            // l_powerPolicy
            // 
            this.l_powerPolicy.AutoSize = true;
            this.l_powerPolicy.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.l_powerPolicy.Location = new System.Drawing.Point(44, 105);
            this.l_powerPolicy.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.l_powerPolicy.Name = "l_powerPolicy";
            this.l_powerPolicy.Size = new System.Drawing.Size(139, 20);
            this.l_powerPolicy.TabIndex = 24;
            this.l_powerPolicy.Text = "Deep S4/S5 policy";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkRate = 30000;
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rb_Disabled);
            this.panel1.Controls.Add(this.btnRefresh);
            this.panel1.Controls.Add(this.panelSUSradioButtons);
            this.panel1.Controls.Add(this.rb_SUSWellDown);
            this.panel1.Controls.Add(this.rb_DeepSx);
            this.panel1.Controls.Add(this.l_powerPolicy);
            this.panel1.Controls.Add(this.cb_DeepSx_policy);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(578, 531);
            this.panel1.TabIndex = 32;
            // 
            // rb_Disabled
            // 
            this.rb_Disabled.AutoSize = true;
            this.rb_Disabled.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_Disabled.Location = new System.Drawing.Point(24, 18);
            this.rb_Disabled.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_Disabled.Name = "rb_Disabled";
            this.rb_Disabled.Size = new System.Drawing.Size(313, 24);
            this.rb_Disabled.TabIndex = 45;
            this.rb_Disabled.Text = "SUS Well Down and Deep Sx Disabled ";
            this.rb_Disabled.UseVisualStyleBackColor = true;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::SystemBlockUI.Properties.Resources.rfim;
            this.btnRefresh.Location = new System.Drawing.Point(530, 98);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(38, 35);
            this.btnRefresh.TabIndex = 44;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.btnRefresh.MouseHover += new System.EventHandler(this.btnRefresh_MouseHover);
            // 
            // panelSUSradioButtons
            // 
            this.panelSUSradioButtons.Controls.Add(this.groupBox1);
            this.panelSUSradioButtons.Controls.Add(this.groupBox2);
            this.panelSUSradioButtons.Location = new System.Drawing.Point(24, 165);
            this.panelSUSradioButtons.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelSUSradioButtons.Name = "panelSUSradioButtons";
            this.panelSUSradioButtons.Size = new System.Drawing.Size(450, 282);
            this.panelSUSradioButtons.TabIndex = 35;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_DC_n_ACDC);
            this.groupBox1.Controls.Add(this.rb_DCOnly);
            this.groupBox1.Location = new System.Drawing.Point(24, 6);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(258, 92);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            // 
            // rb_DC_n_ACDC
            // 
            this.rb_DC_n_ACDC.AutoSize = true;
            this.rb_DC_n_ACDC.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_DC_n_ACDC.Location = new System.Drawing.Point(32, 57);
            this.rb_DC_n_ACDC.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_DC_n_ACDC.Name = "rb_DC_n_ACDC";
            this.rb_DC_n_ACDC.Size = new System.Drawing.Size(137, 24);
            this.rb_DC_n_ACDC.TabIndex = 7;
            this.rb_DC_n_ACDC.Text = "DC and ACDC";
            this.rb_DC_n_ACDC.UseVisualStyleBackColor = true;
            this.rb_DC_n_ACDC.CheckedChanged += new System.EventHandler(this.rb_DC_n_ACDC_CheckedChanged);
            // 
            // rb_DCOnly
            // 
            this.rb_DCOnly.AutoSize = true;
            this.rb_DCOnly.Checked = true;
            this.rb_DCOnly.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_DCOnly.Location = new System.Drawing.Point(32, 17);
            this.rb_DCOnly.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_DCOnly.Name = "rb_DCOnly";
            this.rb_DCOnly.Size = new System.Drawing.Size(89, 24);
            this.rb_DCOnly.TabIndex = 6;
            this.rb_DCOnly.TabStop = true;
            this.rb_DCOnly.Text = "DC only";
            this.rb_DCOnly.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_S4S5);
            this.groupBox2.Controls.Add(this.rb_S5Only);
            this.groupBox2.Location = new System.Drawing.Point(24, 98);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Size = new System.Drawing.Size(258, 92);
            this.groupBox2.TabIndex = 30;
            this.groupBox2.TabStop = false;
            // 
            // rb_S4S5
            // 
            this.rb_S4S5.AutoSize = true;
            this.rb_S4S5.Checked = true;
            this.rb_S4S5.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_S4S5.Location = new System.Drawing.Point(32, 48);
            this.rb_S4S5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_S4S5.Name = "rb_S4S5";
            this.rb_S4S5.Size = new System.Drawing.Size(109, 24);
            this.rb_S4S5.TabIndex = 9;
            this.rb_S4S5.TabStop = true;
            this.rb_S4S5.Text = "S4 and S5";
            this.rb_S4S5.UseVisualStyleBackColor = true;
            // 
            // rb_S5Only
            // 
            this.rb_S5Only.AccessibleDescription = "";
            this.rb_S5Only.AutoSize = true;
            this.rb_S5Only.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_S5Only.Location = new System.Drawing.Point(32, 17);
            this.rb_S5Only.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_S5Only.Name = "rb_S5Only";
            this.rb_S5Only.Size = new System.Drawing.Size(86, 24);
            this.rb_S5Only.TabIndex = 8;
            this.rb_S5Only.Text = "S5 only";
            this.rb_S5Only.UseVisualStyleBackColor = true;
            // 
            // rb_SUSWellDown
            // 
            this.rb_SUSWellDown.AutoSize = true;
            this.rb_SUSWellDown.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_SUSWellDown.Location = new System.Drawing.Point(24, 135);
            this.rb_SUSWellDown.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_SUSWellDown.Name = "rb_SUSWellDown";
            this.rb_SUSWellDown.Size = new System.Drawing.Size(372, 24);
            this.rb_SUSWellDown.TabIndex = 34;
            this.rb_SUSWellDown.Text = "SUS Well Down Enabled  (system moves to G3)";
            this.rb_SUSWellDown.UseVisualStyleBackColor = true;
            this.rb_SUSWellDown.CheckedChanged += new System.EventHandler(this.RbSusWellDownCheckedChanged);
            // 
            // rb_DeepSx
            // 
            this.rb_DeepSx.AutoSize = true;
            this.rb_DeepSx.Checked = true;
            this.rb_DeepSx.ForeColor = System.Drawing.Color.FromArgb(34, 86, 137);
            this.rb_DeepSx.Location = new System.Drawing.Point(24, 68);
            this.rb_DeepSx.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb_DeepSx.Name = "rb_DeepSx";
            this.rb_DeepSx.Size = new System.Drawing.Size(95, 24);
            this.rb_DeepSx.TabIndex = 26;
            this.rb_DeepSx.TabStop = true;
            this.rb_DeepSx.Text = "Deep Sx";
            this.rb_DeepSx.UseVisualStyleBackColor = true;
            this.rb_DeepSx.CheckedChanged += new System.EventHandler(this.CbDeepS4S5EnableCheckedChanged);
            // 
            // PowerSettingsMobileDSx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "PowerSettingsMobileDSx";
            this.Size = new System.Drawing.Size(578, 531);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSUSradioButtons.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cb_DeepSx_policy;
        private System.Windows.Forms.Label l_powerPolicy;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rb_DeepSx;
        private System.Windows.Forms.Panel panelSUSradioButtons;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rb_DC_n_ACDC;
        private System.Windows.Forms.RadioButton rb_DCOnly;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rb_S4S5;
        private System.Windows.Forms.RadioButton rb_S5Only;
        private System.Windows.Forms.RadioButton rb_SUSWellDown;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ToolTip ttipRefresh;
        private System.Windows.Forms.RadioButton rb_Disabled;
    }
}
