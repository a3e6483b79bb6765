using Utils.Exceptions;
namespace SystemBlockUI
{
    partial class PowerSettingsDesktopDsx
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
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboConfiguration = new System.Windows.Forms.ComboBox();
            this.cboPowerPolicy = new System.Windows.Forms.ComboBox();
            this.cboPowerSourcePolicy = new System.Windows.Forms.ComboBox();
            this.cb_S4S5_policy = new System.Windows.Forms.ComboBox();
            this.l_powerPolicy = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelSUSradioButtons = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_S4S5 = new System.Windows.Forms.RadioButton();
            this.rb_S5Only = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDownDisabled = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDownEnabled = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDown = new System.Windows.Forms.RadioButton();
            this.rb_DeepSx = new System.Windows.Forms.RadioButton();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.ttipRefresh = new System.Windows.Forms.ToolTip(this.components);
            this.gbxDontDistinguishS4S5 = new System.Windows.Forms.GroupBox();
            this.chkNoDistinguish = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelSUSradioButtons.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbxDontDistinguishS4S5.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label4.Location = new System.Drawing.Point(446, 42);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = "Configuration";
            this.label4.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label3.Location = new System.Drawing.Point(446, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = "Power Policy";
            this.label3.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label2.Location = new System.Drawing.Point(446, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Power Source Policy";
            this.label2.Visible = false;
            // 
            // cboConfiguration
            // 
            this.cboConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboConfiguration.FormattingEnabled = true;
            this.cboConfiguration.Location = new System.Drawing.Point(570, 39);
            this.cboConfiguration.Name = "cboConfiguration";
            this.cboConfiguration.Size = new System.Drawing.Size(121, 21);
            this.cboConfiguration.TabIndex = 18;
            this.cboConfiguration.Visible = false;
            // 
            // cboPowerPolicy
            // 
            this.cboPowerPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPowerPolicy.FormattingEnabled = true;
            this.cboPowerPolicy.Location = new System.Drawing.Point(576, 85);
            this.cboPowerPolicy.Name = "cboPowerPolicy";
            this.cboPowerPolicy.Size = new System.Drawing.Size(121, 21);
            this.cboPowerPolicy.TabIndex = 17;
            this.cboPowerPolicy.Visible = false;
            // 
            // cboPowerSourcePolicy
            // 
            this.cboPowerSourcePolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPowerSourcePolicy.FormattingEnabled = true;
            this.cboPowerSourcePolicy.Location = new System.Drawing.Point(576, 127);
            this.cboPowerSourcePolicy.Name = "cboPowerSourcePolicy";
            this.cboPowerSourcePolicy.Size = new System.Drawing.Size(121, 21);
            this.cboPowerSourcePolicy.TabIndex = 19;
            this.cboPowerSourcePolicy.Visible = false;
            // 
            // cb_S4S5_policy
            // 
            this.cb_S4S5_policy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_S4S5_policy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.cb_S4S5_policy.Location = new System.Drawing.Point(138, 32);
            this.cb_S4S5_policy.Name = "cb_S4S5_policy";
            this.cb_S4S5_policy.Size = new System.Drawing.Size(198, 21);
            this.cb_S4S5_policy.TabIndex = 2;
            // 
            // l_powerPolicy
            // 
            this.l_powerPolicy.AutoSize = true;
            this.l_powerPolicy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.l_powerPolicy.Location = new System.Drawing.Point(33, 35);
            this.l_powerPolicy.Name = "l_powerPolicy";
            this.l_powerPolicy.Size = new System.Drawing.Size(97, 13);
            this.l_powerPolicy.TabIndex = 24;
            this.l_powerPolicy.Text = "Deep S4/S5 policy";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelSUSradioButtons
            // 
            this.panelSUSradioButtons.Controls.Add(this.groupBox2);
            this.panelSUSradioButtons.Controls.Add(this.rb_SUSWellDownDisabled);
            this.panelSUSradioButtons.Controls.Add(this.rb_SUSWellDownEnabled);
            this.panelSUSradioButtons.Enabled = false;
            this.panelSUSradioButtons.Location = new System.Drawing.Point(17, 76);
            this.panelSUSradioButtons.Name = "panelSUSradioButtons";
            this.panelSUSradioButtons.Size = new System.Drawing.Size(300, 108);
            this.panelSUSradioButtons.TabIndex = 43;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_S4S5);
            this.groupBox2.Controls.Add(this.rb_S5Only);
            this.groupBox2.Location = new System.Drawing.Point(45, 49);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(172, 54);
            this.groupBox2.TabIndex = 30;
            this.groupBox2.TabStop = false;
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
            this.rb_SUSWellDownDisabled.Location = new System.Drawing.Point(12, 7);
            this.rb_SUSWellDownDisabled.Name = "rb_SUSWellDownDisabled";
            this.rb_SUSWellDownDisabled.Size = new System.Drawing.Size(262, 17);
            this.rb_SUSWellDownDisabled.TabIndex = 4;
            this.rb_SUSWellDownDisabled.Text = "SUS Well Down Disabled  (system stays in S4/S5)";
            this.rb_SUSWellDownDisabled.UseVisualStyleBackColor = true;
            // 
            // rb_SUSWellDownEnabled
            // 
            this.rb_SUSWellDownEnabled.AutoSize = true;
            this.rb_SUSWellDownEnabled.Checked = true;
            this.rb_SUSWellDownEnabled.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_SUSWellDownEnabled.Location = new System.Drawing.Point(12, 26);
            this.rb_SUSWellDownEnabled.Name = "rb_SUSWellDownEnabled";
            this.rb_SUSWellDownEnabled.Size = new System.Drawing.Size(251, 17);
            this.rb_SUSWellDownEnabled.TabIndex = 5;
            this.rb_SUSWellDownEnabled.TabStop = true;
            this.rb_SUSWellDownEnabled.Text = "SUS Well Down Enabled  (system moves to G3)";
            this.rb_SUSWellDownEnabled.UseVisualStyleBackColor = true;
            // 
            // rb_SUSWellDown
            // 
            this.rb_SUSWellDown.AutoSize = true;
            this.rb_SUSWellDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_SUSWellDown.Location = new System.Drawing.Point(12, 57);
            this.rb_SUSWellDown.Name = "rb_SUSWellDown";
            this.rb_SUSWellDown.Size = new System.Drawing.Size(102, 17);
            this.rb_SUSWellDown.TabIndex = 42;
            this.rb_SUSWellDown.Text = "SUS Well Down";
            this.rb_SUSWellDown.UseVisualStyleBackColor = true;
            this.rb_SUSWellDown.CheckedChanged += new System.EventHandler(this.rb_SUSWellDown_CheckedChanged);
            // 
            // rb_DeepSx
            // 
            this.rb_DeepSx.AutoSize = true;
            this.rb_DeepSx.Checked = true;
            this.rb_DeepSx.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_DeepSx.Location = new System.Drawing.Point(12, 13);
            this.rb_DeepSx.Name = "rb_DeepSx";
            this.rb_DeepSx.Size = new System.Drawing.Size(66, 17);
            this.rb_DeepSx.TabIndex = 44;
            this.rb_DeepSx.TabStop = true;
            this.rb_DeepSx.Text = "Deep Sx";
            this.rb_DeepSx.UseVisualStyleBackColor = true;
            this.rb_DeepSx.CheckedChanged += new System.EventHandler(this.CbDeepS4S5EnableCheckedChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::SystemBlockUI.Properties.Resources.rfim;
            this.btnRefresh.Location = new System.Drawing.Point(337, 31);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(25, 23);
            this.btnRefresh.TabIndex = 45;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.btnRefresh.MouseHover += new System.EventHandler(this.btnRefresh_MouseHover);
            // 
            // gbxDontDistinguishS4S5
            // 
            this.gbxDontDistinguishS4S5.Controls.Add(this.chkNoDistinguish);
            this.gbxDontDistinguishS4S5.Location = new System.Drawing.Point(4, 227);
            this.gbxDontDistinguishS4S5.Name = "gbxDontDistinguishS4S5";
            this.gbxDontDistinguishS4S5.Size = new System.Drawing.Size(373, 33);
            this.gbxDontDistinguishS4S5.TabIndex = 46;
            this.gbxDontDistinguishS4S5.TabStop = false;
            // 
            // chkNoDistinguish
            // 
            this.chkNoDistinguish.AutoSize = true;
            this.chkNoDistinguish.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.chkNoDistinguish.Location = new System.Drawing.Point(12, 11);
            this.chkNoDistinguish.Name = "chkNoDistinguish";
            this.chkNoDistinguish.Size = new System.Drawing.Size(200, 17);
            this.chkNoDistinguish.TabIndex = 37;
            this.chkNoDistinguish.Text = "Don\'t distinguish between S4 and S5";
            this.chkNoDistinguish.UseVisualStyleBackColor = true;
            // 
            // PowerSettingsDesktopDsx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbxDontDistinguishS4S5);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.rb_DeepSx);
            this.Controls.Add(this.panelSUSradioButtons);
            this.Controls.Add(this.rb_SUSWellDown);
            this.Controls.Add(this.cb_S4S5_policy);
            this.Controls.Add(this.l_powerPolicy);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboConfiguration);
            this.Controls.Add(this.cboPowerPolicy);
            this.Controls.Add(this.cboPowerSourcePolicy);
            this.Name = "PowerSettingsDesktopDsx";
            this.Size = new System.Drawing.Size(389, 273);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelSUSradioButtons.ResumeLayout(false);
            this.panelSUSradioButtons.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbxDontDistinguishS4S5.ResumeLayout(false);
            this.gbxDontDistinguishS4S5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboConfiguration;
        private System.Windows.Forms.ComboBox cboPowerPolicy;
        private System.Windows.Forms.ComboBox cboPowerSourcePolicy;
        private System.Windows.Forms.ComboBox cb_S4S5_policy;
        private System.Windows.Forms.Label l_powerPolicy;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panelSUSradioButtons;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rb_S4S5;
        private System.Windows.Forms.RadioButton rb_S5Only;
        private System.Windows.Forms.RadioButton rb_SUSWellDownDisabled;
        private System.Windows.Forms.RadioButton rb_SUSWellDownEnabled;
        private System.Windows.Forms.RadioButton rb_SUSWellDown;
        private System.Windows.Forms.RadioButton rb_DeepSx;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ToolTip ttipRefresh;
        private System.Windows.Forms.GroupBox gbxDontDistinguishS4S5;
        private System.Windows.Forms.CheckBox chkNoDistinguish;

    }
}
