namespace ApplicationToolsBlockUI
{
    partial class SimpleOSCredentialsPage
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleOSCredentialsPage));
            this.tb_Description = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_Name = new System.Windows.Forms.TextBox();
            this.panel_sut = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_Port = new System.Windows.Forms.TextBox();
            this.panel_wireless = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_wirelessAddress = new System.Windows.Forms.TextBox();
            this.btn_localHost = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btn_wirelessRetrive = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.tb_wirelessMAC = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.button_testLocalAgentConnectivity = new System.Windows.Forms.Button();
            this.panel_cred = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tb_UserName = new System.Windows.Forms.TextBox();
            this.tb_pwd = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.alertProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel_sut.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel_wireless.SuspendLayout();
            this.panel_cred.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tb_Description
            // 
            this.tb_Description.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb_Description.Location = new System.Drawing.Point(127, 43);
            this.tb_Description.MaxLength = 60;
            this.tb_Description.Name = "tb_Description";
            this.tb_Description.Size = new System.Drawing.Size(206, 23);
            this.tb_Description.TabIndex = 101;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.label3.Location = new System.Drawing.Point(14, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 103;
            this.label3.Text = "Description";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.label2.Location = new System.Drawing.Point(14, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 102;
            this.label2.Text = "Name";
            // 
            // tb_Name
            // 
            this.tb_Name.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.tb_Name.Location = new System.Drawing.Point(127, 12);
            this.tb_Name.MaxLength = 30;
            this.tb_Name.Name = "tb_Name";
            this.tb_Name.Size = new System.Drawing.Size(206, 23);
            this.tb_Name.TabIndex = 100;
            // 
            // panel_sut
            // 
            this.panel_sut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_sut.Controls.Add(this.tb_Name);
            this.panel_sut.Controls.Add(this.label2);
            this.panel_sut.Controls.Add(this.label3);
            this.panel_sut.Controls.Add(this.tb_Description);
            this.panel_sut.Location = new System.Drawing.Point(13, 10);
            this.panel_sut.Name = "panel_sut";
            this.panel_sut.Size = new System.Drawing.Size(361, 72);
            this.panel_sut.TabIndex = 110;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.tb_Port);
            this.panel1.Location = new System.Drawing.Point(12, 223);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(361, 34);
            this.panel1.TabIndex = 116;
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
            this.tb_Port.TabIndex = 108;
            this.tb_Port.Text = "0";
            this.tb_Port.TextChanged += new System.EventHandler(this.TBPortTextChanged);
            // 
            // panel_wireless
            // 
            this.panel_wireless.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_wireless.Controls.Add(this.label4);
            this.panel_wireless.Controls.Add(this.tb_wirelessAddress);
            this.panel_wireless.Controls.Add(this.btn_localHost);
            this.panel_wireless.Controls.Add(this.btn_wirelessRetrive);
            this.panel_wireless.Controls.Add(this.tb_wirelessMAC);
            this.panel_wireless.Controls.Add(this.label7);
            this.panel_wireless.Location = new System.Drawing.Point(12, 150);
            this.panel_wireless.Name = "panel_wireless";
            this.panel_wireless.Size = new System.Drawing.Size(361, 67);
            this.panel_wireless.TabIndex = 115;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label4.Location = new System.Drawing.Point(7, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(94, 13);
            this.label4.TabIndex = 104;
            this.label4.Text = "LAN IPv4 Address";
            // 
            // tb_wirelessAddress
            // 
            this.tb_wirelessAddress.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_wirelessAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_wirelessAddress.Location = new System.Drawing.Point(155, 7);
            this.tb_wirelessAddress.MaxLength = 50;
            this.tb_wirelessAddress.Name = "tb_wirelessAddress";
            this.tb_wirelessAddress.Size = new System.Drawing.Size(113, 21);
            this.tb_wirelessAddress.TabIndex = 104;
            this.tb_wirelessAddress.TextChanged += new System.EventHandler(this.TBWirelessAddressTextChanged);
            // 
            // btn_localHost
            // 
            this.btn_localHost.BackColor = System.Drawing.Color.Transparent;
            this.btn_localHost.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_localHost.BackgroundImage")));
            this.btn_localHost.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_localHost.CanBeWide = false;
            this.btn_localHost.FlatAppearance.BorderSize = 0;
            this.btn_localHost.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btn_localHost.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btn_localHost.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_localHost.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btn_localHost.Location = new System.Drawing.Point(274, 4);
            this.btn_localHost.Name = "btn_localHost";
            this.btn_localHost.Size = new System.Drawing.Size(70, 23);
            this.btn_localHost.TabIndex = 105;
            this.btn_localHost.Text = "Local SUT";
            this.btn_localHost.UseVisualStyleBackColor = false;
            this.btn_localHost.Click += new System.EventHandler(this.btn_localHost_Click);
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
            this.btn_wirelessRetrive.Location = new System.Drawing.Point(274, 31);
            this.btn_wirelessRetrive.Name = "btn_wirelessRetrive";
            this.btn_wirelessRetrive.Size = new System.Drawing.Size(70, 23);
            this.btn_wirelessRetrive.TabIndex = 107;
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
            this.tb_wirelessMAC.TabIndex = 106;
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
            // button_testLocalAgentConnectivity
            // 
            this.button_testLocalAgentConnectivity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.button_testLocalAgentConnectivity.Location = new System.Drawing.Point(12, 275);
            this.button_testLocalAgentConnectivity.Name = "button_testLocalAgentConnectivity";
            this.button_testLocalAgentConnectivity.Size = new System.Drawing.Size(214, 23);
            this.button_testLocalAgentConnectivity.TabIndex = 109;
            this.button_testLocalAgentConnectivity.Text = "Test connectivity with Local Agent\r\n";
            this.button_testLocalAgentConnectivity.UseVisualStyleBackColor = true;
            this.button_testLocalAgentConnectivity.Click += new System.EventHandler(this.ButtonTestLocalAgentConnectivityClick);
            // 
            // panel_cred
            // 
            this.panel_cred.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_cred.Controls.Add(this.label1);
            this.panel_cred.Controls.Add(this.tb_UserName);
            this.panel_cred.Controls.Add(this.tb_pwd);
            this.panel_cred.Controls.Add(this.label6);
            this.panel_cred.Location = new System.Drawing.Point(12, 87);
            this.panel_cred.Name = "panel_cred";
            this.panel_cred.Size = new System.Drawing.Size(361, 58);
            this.panel_cred.TabIndex = 113;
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
            // tb_UserName
            // 
            this.tb_UserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_UserName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_UserName.Location = new System.Drawing.Point(157, 6);
            this.tb_UserName.MaxLength = 30;
            this.tb_UserName.Name = "tb_UserName";
            this.tb_UserName.Size = new System.Drawing.Size(113, 21);
            this.tb_UserName.TabIndex = 102;
            this.tb_UserName.TextChanged += new System.EventHandler(this.TbUserNameTextChanged);
            // 
            // tb_pwd
            // 
            this.tb_pwd.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_pwd.Location = new System.Drawing.Point(157, 33);
            this.tb_pwd.MaxLength = 30;
            this.tb_pwd.Name = "tb_pwd";
            this.tb_pwd.Size = new System.Drawing.Size(113, 21);
            this.tb_pwd.TabIndex = 103;
            this.tb_pwd.TextChanged += new System.EventHandler(this.TbPwdTextChanged);
            this.tb_pwd.UseSystemPasswordChar = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label6.Location = new System.Drawing.Point(9, 36);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 101;
            this.label6.Text = "Password";
            // 
            // errorProvider1
            // 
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
            // SimpleOSCredentialsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_wireless);
            this.Controls.Add(this.button_testLocalAgentConnectivity);
            this.Controls.Add(this.panel_cred);
            this.Controls.Add(this.panel_sut);
            this.Name = "SimpleOSCredentialsPage";
            this.Size = new System.Drawing.Size(385, 306);
            this.panel_sut.ResumeLayout(false);
            this.panel_sut.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel_wireless.ResumeLayout(false);
            this.panel_wireless.PerformLayout();
            this.panel_cred.ResumeLayout(false);
            this.panel_cred.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox tb_Description;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_Name;
        private System.Windows.Forms.Panel panel_sut;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tb_Port;
        private System.Windows.Forms.Panel panel_wireless;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tb_wirelessAddress;
        private AMT_SW_GUI.AMT_InnerButton btn_wirelessRetrive;
        private System.Windows.Forms.TextBox tb_wirelessMAC;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button button_testLocalAgentConnectivity;
        private System.Windows.Forms.Panel panel_cred;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_UserName;
        private System.Windows.Forms.TextBox tb_pwd;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ErrorProvider infoProvider;
        private System.Windows.Forms.ErrorProvider alertProvider;
        private AMT_SW_GUI.AMT_InnerButton btn_localHost;
    }
}
