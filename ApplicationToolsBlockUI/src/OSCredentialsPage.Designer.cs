namespace ApplicationToolsBlockUI
{
    partial class OSCredentialsPage
    {
        #region Member
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(OSCredentialsPage));

        private System.Windows.Forms.Form _parentForm;
        private ConfigCore.DataStructure.Entiteis.GenericEntity _entity;
        private ConfigCore.DataStructure.Blocks.SystemBlock _block;
        private ConfigCore.DataStructure.Blocks.ApplicationToolsBlock _appToolBlock;
        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_testLocalAgentConnectivity;
        private System.Windows.Forms.TextBox tb_wiredAddress;
        private System.Windows.Forms.Label label_ip;
        private System.Windows.Forms.TextBox tb_pwd;
        private System.Windows.Forms.TextBox tb_UserName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ErrorProvider infoProvider;
        private System.Windows.Forms.ErrorProvider alertProvider;
        private AMT_SW_GUI.AMT_InnerButton button_MAC;
        private System.Windows.Forms.TextBox tb_wiredMAC;
        private System.Windows.Forms.Label label_mac;
        private System.Windows.Forms.Panel panel_wired;
        private System.Windows.Forms.Panel panel_wireless;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tb_wirelessAddress;
        private AMT_SW_GUI.AMT_InnerButton btn_wirelessRetrive;
        private System.Windows.Forms.TextBox tb_wirelessMAC;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tb_Port;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rb_wireless;
        private System.Windows.Forms.RadioButton rb_wired;
        private System.Windows.Forms.Panel panel_cred;
        string WindowsServicePort = System.Configuration.ConfigurationManager.AppSettings["servicePort"];
        string AndroidServicePort = System.Configuration.ConfigurationManager.AppSettings["AndroidServicePort"];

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
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSCredentialsPage));
            this.button_testLocalAgentConnectivity = new System.Windows.Forms.Button();
            this.tb_wiredAddress = new System.Windows.Forms.TextBox();
            this.label_ip = new System.Windows.Forms.Label();
            this.tb_pwd = new System.Windows.Forms.TextBox();
            this.tb_UserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tb_wiredMAC = new System.Windows.Forms.TextBox();
            this.label_mac = new System.Windows.Forms.Label();
            this.button_MAC = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.alertProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel_wired = new System.Windows.Forms.Panel();
            this.rb_wired = new System.Windows.Forms.RadioButton();
            this.panel_wireless = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_wirelessAddress = new System.Windows.Forms.TextBox();
            this.btn_wirelessRetrive = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.tb_wirelessMAC = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.rb_wireless = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_Port = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_cred = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
            this.panel_wired.SuspendLayout();
            this.panel_wireless.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel_cred.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_testLocalAgentConnectivity
            // 
            this.button_testLocalAgentConnectivity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.button_testLocalAgentConnectivity.Location = new System.Drawing.Point(6, 269);
            this.button_testLocalAgentConnectivity.Name = "button_testLocalAgentConnectivity";
            this.button_testLocalAgentConnectivity.Size = new System.Drawing.Size(214, 23);
            this.button_testLocalAgentConnectivity.TabIndex = 3;
            this.button_testLocalAgentConnectivity.Text = "Test connectivity with Local Agent\r\n";
            this.button_testLocalAgentConnectivity.UseVisualStyleBackColor = true;
            this.button_testLocalAgentConnectivity.Click += new System.EventHandler(this.ButtonTestLocalAgentConnectivityClick);
            // 
            // tb_wiredAddress
            // 
            this.tb_wiredAddress.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_wiredAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_wiredAddress.Location = new System.Drawing.Point(155, 7);
            this.tb_wiredAddress.MaxLength = 50;
            this.tb_wiredAddress.Name = "tb_wiredAddress";
            this.tb_wiredAddress.Size = new System.Drawing.Size(113, 21);
            this.tb_wiredAddress.TabIndex = 2;
            this.tb_wiredAddress.TextChanged += new System.EventHandler(this.TBWiredAddressTextChanged);
            // 
            // label_ip
            // 
            this.label_ip.AutoSize = true;
            this.label_ip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label_ip.Location = new System.Drawing.Point(7, 10);
            this.label_ip.Name = "label_ip";
            this.label_ip.Size = new System.Drawing.Size(94, 13);
            this.label_ip.TabIndex = 102;
            this.label_ip.Text = "LAN IPv4 Address";
            // 
            // tb_pwd
            // 
            this.tb_pwd.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_pwd.Location = new System.Drawing.Point(157, 33);
            this.tb_pwd.MaxLength = 30;
            this.tb_pwd.Name = "tb_pwd";
            this.tb_pwd.Size = new System.Drawing.Size(113, 21);
            this.tb_pwd.TabIndex = 2;
            this.tb_pwd.TextChanged += new System.EventHandler(this.TbPwdTextChanged);
            this.tb_pwd.UseSystemPasswordChar = true;
            // 
            // tb_UserName
            // 
            this.tb_UserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_UserName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_UserName.Location = new System.Drawing.Point(157, 6);
            this.tb_UserName.MaxLength = 30;
            this.tb_UserName.Name = "tb_UserName";
            this.tb_UserName.Size = new System.Drawing.Size(113, 21);
            this.tb_UserName.TabIndex = 1;
            this.tb_UserName.TextChanged += new System.EventHandler(this.TbUserNameTextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label2.Location = new System.Drawing.Point(9, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 101;
            this.label2.Text = "Password";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 100;
            this.label1.Text = "User Name";
            // 
            // tb_wiredMAC
            // 
            this.tb_wiredMAC.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_wiredMAC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_wiredMAC.Location = new System.Drawing.Point(155, 30);
            this.tb_wiredMAC.MaxLength = 17;
            this.tb_wiredMAC.Name = "tb_wiredMAC";
            this.tb_wiredMAC.Size = new System.Drawing.Size(113, 21);
            this.tb_wiredMAC.TabIndex = 2;
            this.tb_wiredMAC.TextChanged += new System.EventHandler(this.TBWiredMacTextChanged);
            // 
            // label_mac
            // 
            this.label_mac.AutoSize = true;
            this.label_mac.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label_mac.Location = new System.Drawing.Point(7, 33);
            this.label_mac.Name = "label_mac";
            this.label_mac.Size = new System.Drawing.Size(71, 13);
            this.label_mac.TabIndex = 103;
            this.label_mac.Text = "MAC Address";
            // 
            // button_MAC
            // 
            this.button_MAC.BackColor = System.Drawing.Color.Transparent;
            this.button_MAC.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_MAC.BackgroundImage")));
            this.button_MAC.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_MAC.CanBeWide = false;
            this.button_MAC.FlatAppearance.BorderSize = 0;
            this.button_MAC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.button_MAC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.button_MAC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_MAC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.button_MAC.Location = new System.Drawing.Point(274, 29);
            this.button_MAC.Name = "button_MAC";
            this.button_MAC.Size = new System.Drawing.Size(70, 23);
            this.button_MAC.TabIndex = 2;
            this.button_MAC.Text = "Retrieve";
            this.button_MAC.UseVisualStyleBackColor = false;
            this.button_MAC.Click += new System.EventHandler(this.ButtonMacClick);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            this.infoProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("infoProvider.Icon")));
            // 
            // alertProvider
            // 
            this.alertProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.alertProvider.ContainerControl = this;
            this.alertProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("alertProvider.Icon")));
            // 
            // panel_wired
            // 
            this.panel_wired.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_wired.Controls.Add(this.label_ip);
            this.panel_wired.Controls.Add(this.tb_wiredAddress);
            this.panel_wired.Controls.Add(this.button_MAC);
            this.panel_wired.Controls.Add(this.tb_wiredMAC);
            this.panel_wired.Controls.Add(this.label_mac);
            this.panel_wired.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel_wired.Location = new System.Drawing.Point(6, 73);
            this.panel_wired.Name = "panel_wired";
            this.panel_wired.Size = new System.Drawing.Size(361, 65);
            this.panel_wired.TabIndex = 16;
            // 
            // rb_wired
            // 
            this.rb_wired.AutoSize = true;
            this.rb_wired.Location = new System.Drawing.Point(274, 8);
            this.rb_wired.Name = "rb_wired";
            this.rb_wired.Size = new System.Drawing.Size(59, 17);
            this.rb_wired.TabIndex = 21;
            this.rb_wired.TabStop = true;
            this.rb_wired.Text = "Default";
            this.rb_wired.UseVisualStyleBackColor = true;
            // 
            // panel_wireless
            // 
            this.panel_wireless.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_wireless.Controls.Add(this.label4);
            this.panel_wireless.Controls.Add(this.tb_wirelessAddress);
            this.panel_wireless.Controls.Add(this.btn_wirelessRetrive);
            this.panel_wireless.Controls.Add(this.tb_wirelessMAC);
            this.panel_wireless.Controls.Add(this.label7);
            this.panel_wireless.Location = new System.Drawing.Point(6, 144);
            this.panel_wireless.Name = "panel_wireless";
            this.panel_wireless.Size = new System.Drawing.Size(361, 67);
            this.panel_wireless.TabIndex = 17;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label4.Location = new System.Drawing.Point(7, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 13);
            this.label4.TabIndex = 104;
            this.label4.Text = "WLAN IPv4 Address";
            // 
            // tb_wirelessAddress
            // 
            this.tb_wirelessAddress.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_wirelessAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_wirelessAddress.Location = new System.Drawing.Point(155, 7);
            this.tb_wirelessAddress.MaxLength = 50;
            this.tb_wirelessAddress.Name = "tb_wirelessAddress";
            this.tb_wirelessAddress.Size = new System.Drawing.Size(113, 21);
            this.tb_wirelessAddress.TabIndex = 2;
            this.tb_wirelessAddress.TextChanged += new System.EventHandler(this.TBWirelessAddressTextChanged);
            // 
            // btn_wirelessRetrive
            // 
            this.btn_wirelessRetrive.BackColor = System.Drawing.Color.Transparent;
            this.btn_wirelessRetrive.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_wirelessRetrive.BackgroundImage")));
            this.btn_wirelessRetrive.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_wirelessRetrive.CanBeWide = false;
            this.btn_wirelessRetrive.FlatAppearance.BorderSize = 0;
            this.btn_wirelessRetrive.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btn_wirelessRetrive.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btn_wirelessRetrive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_wirelessRetrive.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btn_wirelessRetrive.Location = new System.Drawing.Point(274, 30);
            this.btn_wirelessRetrive.Name = "btn_wirelessRetrive";
            this.btn_wirelessRetrive.Size = new System.Drawing.Size(70, 23);
            this.btn_wirelessRetrive.TabIndex = 2;
            this.btn_wirelessRetrive.Text = "Retrieve";
            this.btn_wirelessRetrive.UseVisualStyleBackColor = false;
            this.btn_wirelessRetrive.Click += new System.EventHandler(this.BtnWirelessRetriveClick);
            // 
            // tb_wirelessMAC
            // 
            this.tb_wirelessMAC.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_wirelessMAC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_wirelessMAC.Location = new System.Drawing.Point(155, 30);
            this.tb_wirelessMAC.MaxLength = 17;
            this.tb_wirelessMAC.Name = "tb_wirelessMAC";
            this.tb_wirelessMAC.Size = new System.Drawing.Size(113, 21);
            this.tb_wirelessMAC.TabIndex = 2;
            this.tb_wirelessMAC.TextChanged += new System.EventHandler(this.TBWirelessMacTextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label7.Location = new System.Drawing.Point(7, 33);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 13);
            this.label7.TabIndex = 105;
            this.label7.Text = "MAC Address";
            // 
            // rb_wireless
            // 
            this.rb_wireless.AutoSize = true;
            this.rb_wireless.Location = new System.Drawing.Point(274, 8);
            this.rb_wireless.Name = "rb_wireless";
            this.rb_wireless.Size = new System.Drawing.Size(59, 17);
            this.rb_wireless.TabIndex = 22;
            this.rb_wireless.TabStop = true;
            this.rb_wireless.Text = "Default";
            this.rb_wireless.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label5.Location = new System.Drawing.Point(12, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 106;
            this.label5.Text = "Port Number:";
            // 
            // tb_Port
            // 
            this.tb_Port.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_Port.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_Port.Location = new System.Drawing.Point(155, 3);
            this.tb_Port.MaxLength = 10;
            this.tb_Port.Name = "tb_Port";
            this.tb_Port.Size = new System.Drawing.Size(113, 21);
            this.tb_Port.TabIndex = 3;
            this.tb_Port.Text = "0";
            this.tb_Port.TextChanged += new System.EventHandler(this.TBPortTextChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.tb_Port);
            this.panel1.Location = new System.Drawing.Point(6, 217);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(361, 34);
            this.panel1.TabIndex = 18;
            // 
            // panel_cred
            // 
            this.panel_cred.Controls.Add(this.label1);
            this.panel_cred.Controls.Add(this.tb_UserName);
            this.panel_cred.Controls.Add(this.tb_pwd);
            this.panel_cred.Controls.Add(this.label2);
            this.panel_cred.Location = new System.Drawing.Point(6, 9);
            this.panel_cred.Name = "panel_cred";
            this.panel_cred.Size = new System.Drawing.Size(361, 58);
            this.panel_cred.TabIndex = 15;
            // 
            // OSCredentialsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_wireless);
            this.Controls.Add(this.panel_wired);
            this.Controls.Add(this.button_testLocalAgentConnectivity);
            this.Controls.Add(this.panel_cred);
            this.Name = "OSCredentialsPage";
            this.Size = new System.Drawing.Size(378, 351);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
            this.panel_wired.ResumeLayout(false);
            this.panel_wired.PerformLayout();
            this.panel_wireless.ResumeLayout(false);
            this.panel_wireless.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel_cred.ResumeLayout(false);
            this.panel_cred.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
