namespace ComplianceTool
{
    partial class StepPropertiesExe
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepPropertiesExe));
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.amT_LableName = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.amT_LableDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.textBoxExe = new System.Windows.Forms.TextBox();
            this.amT_LableExeCode = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_LableCLI = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_LableSuccess = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxCLI = new System.Windows.Forms.TextBox();
            this.textBoxCriteria = new System.Windows.Forms.TextBox();
            this.amT_InnerButtonCriteria = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.amT_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.sperateLine1 = new System.Windows.Forms.Label();
            this.checkBoxStop = new System.Windows.Forms.CheckBox();
            this.checkBoxShowWin = new System.Windows.Forms.CheckBox();
            this.CheckBoxManual = new System.Windows.Forms.CheckBox();
            this.amT_ButtonCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.amT_OuterButtonOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.textBoxRepeat = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.CheackBoxLocalagent = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.innerPane1.Location = new System.Drawing.Point(14, 23);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.Size = new System.Drawing.Size(454, 358);
            this.innerPane1.TabIndex = 0;
            this.innerPane1.TabStop = false;
            // 
            // amT_LableName
            // 
            this.amT_LableName.AutoSize = true;
            this.amT_LableName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableName.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableName.Image")));
            this.amT_LableName.Location = new System.Drawing.Point(29, 45);
            this.amT_LableName.Name = "amT_LableName";
            this.amT_LableName.Size = new System.Drawing.Size(99, 15);
            this.amT_LableName.TabIndex = 1;
            this.amT_LableName.Text = "Test Step Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxName.Location = new System.Drawing.Point(137, 44);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(316, 20);
            this.textBoxName.TabIndex = 2;
            // 
            // amT_LableDesc
            // 
            this.amT_LableDesc.AutoSize = true;
            this.amT_LableDesc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableDesc.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableDesc.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableDesc.Image")));
            this.amT_LableDesc.Location = new System.Drawing.Point(29, 73);
            this.amT_LableDesc.Name = "amT_LableDesc";
            this.amT_LableDesc.Size = new System.Drawing.Size(73, 15);
            this.amT_LableDesc.TabIndex = 3;
            this.amT_LableDesc.Text = "Description:";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDesc.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxDesc.Location = new System.Drawing.Point(137, 67);
            this.textBoxDesc.Multiline = true;
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.ReadOnly = true;
            this.textBoxDesc.Size = new System.Drawing.Size(316, 33);
            this.textBoxDesc.TabIndex = 4;
            // 
            // textBoxExe
            // 
            this.textBoxExe.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxExe.Location = new System.Drawing.Point(137, 107);
            this.textBoxExe.Name = "textBoxExe";
            this.textBoxExe.ReadOnly = true;
            this.textBoxExe.Size = new System.Drawing.Size(317, 20);
            this.textBoxExe.TabIndex = 6;
            // 
            // amT_LableExeCode
            // 
            this.amT_LableExeCode.AutoSize = true;
            this.amT_LableExeCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableExeCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableExeCode.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableExeCode.Image")));
            this.amT_LableExeCode.Location = new System.Drawing.Point(29, 108);
            this.amT_LableExeCode.Name = "amT_LableExeCode";
            this.amT_LableExeCode.Size = new System.Drawing.Size(86, 15);
            this.amT_LableExeCode.TabIndex = 5;
            this.amT_LableExeCode.Text = "Execute Code:";
            // 
            // amT_LableCLI
            // 
            this.amT_LableCLI.AutoSize = true;
            this.amT_LableCLI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableCLI.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableCLI.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableCLI.Image")));
            this.amT_LableCLI.Location = new System.Drawing.Point(29, 136);
            this.amT_LableCLI.Name = "amT_LableCLI";
            this.amT_LableCLI.Size = new System.Drawing.Size(96, 15);
            this.amT_LableCLI.TabIndex = 7;
            this.amT_LableCLI.Text = "Command Line:";
            // 
            // amT_LableSuccess
            // 
            this.amT_LableSuccess.AutoSize = true;
            this.amT_LableSuccess.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableSuccess.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableSuccess.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableSuccess.Image")));
            this.amT_LableSuccess.Location = new System.Drawing.Point(29, 164);
            this.amT_LableSuccess.Name = "amT_LableSuccess";
            this.amT_LableSuccess.Size = new System.Drawing.Size(101, 15);
            this.amT_LableSuccess.TabIndex = 9;
            this.amT_LableSuccess.Text = "Success Criteria:";
            // 
            // textBoxCLI
            // 
            this.textBoxCLI.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxCLI.Location = new System.Drawing.Point(136, 132);
            this.textBoxCLI.Name = "textBoxCLI";
            this.textBoxCLI.ReadOnly = true;
            this.textBoxCLI.Size = new System.Drawing.Size(317, 20);
            this.textBoxCLI.TabIndex = 8;
            // 
            // textBoxCriteria
            // 
            this.textBoxCriteria.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxCriteria.Enabled = false;
            this.textBoxCriteria.Location = new System.Drawing.Point(137, 161);
            this.textBoxCriteria.Name = "textBoxCriteria";
            this.textBoxCriteria.ReadOnly = true;
            this.textBoxCriteria.Size = new System.Drawing.Size(316, 20);
            this.textBoxCriteria.TabIndex = 10;
            // 
            // amT_InnerButtonCriteria
            // 
            this.amT_InnerButtonCriteria.BackColor = System.Drawing.Color.White;
            this.amT_InnerButtonCriteria.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_InnerButtonCriteria.BackgroundImage")));
            this.amT_InnerButtonCriteria.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_InnerButtonCriteria.Enabled = false;
            this.amT_InnerButtonCriteria.FlatAppearance.BorderSize = 0;
            this.amT_InnerButtonCriteria.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.amT_InnerButtonCriteria.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.amT_InnerButtonCriteria.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.amT_InnerButtonCriteria.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_InnerButtonCriteria.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_InnerButtonCriteria.Location = new System.Drawing.Point(137, 187);
            this.amT_InnerButtonCriteria.Name = "amT_InnerButtonCriteria";
            this.amT_InnerButtonCriteria.Size = new System.Drawing.Size(115, 23);
            this.amT_InnerButtonCriteria.TabIndex = 11;
            this.amT_InnerButtonCriteria.Text = "Set Success Criteria";
            this.amT_InnerButtonCriteria.UseVisualStyleBackColor = true;
            this.amT_InnerButtonCriteria.Click += new System.EventHandler(this.amT_InnerButtonCriteria_Click);
            // 
            // amT_Lable5
            // 
            this.amT_Lable5.AutoSize = true;
            this.amT_Lable5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_Lable5.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable5.Image")));
            this.amT_Lable5.Location = new System.Drawing.Point(29, 231);
            this.amT_Lable5.Name = "amT_Lable5";
            this.amT_Lable5.Size = new System.Drawing.Size(50, 15);
            this.amT_Lable5.TabIndex = 12;
            this.amT_Lable5.Text = "Repeat:";
            // 
            // amT_Lable4
            // 
            this.amT_Lable4.AutoSize = true;
            this.amT_Lable4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_Lable4.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable4.Image")));
            this.amT_Lable4.Location = new System.Drawing.Point(210, 231);
            this.amT_Lable4.Name = "amT_Lable4";
            this.amT_Lable4.Size = new System.Drawing.Size(42, 15);
            this.amT_Lable4.TabIndex = 14;
            this.amT_Lable4.Text = "Times";
            // 
            // sperateLine1
            // 
            this.sperateLine1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.sperateLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sperateLine1.Location = new System.Drawing.Point(32, 258);
            this.sperateLine1.Name = "sperateLine1";
            this.sperateLine1.Size = new System.Drawing.Size(420, 2);
            this.sperateLine1.TabIndex = 39;
            // 
            // checkBoxStop
            // 
            this.checkBoxStop.AutoSize = true;
            this.checkBoxStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.checkBoxStop.Font = new System.Drawing.Font("Arial", 9F);
            this.checkBoxStop.Location = new System.Drawing.Point(30, 271);
            this.checkBoxStop.Name = "checkBoxStop";
            this.checkBoxStop.Size = new System.Drawing.Size(98, 19);
            this.checkBoxStop.TabIndex = 15;
            this.checkBoxStop.Text = "Stop on Error";
            this.checkBoxStop.UseVisualStyleBackColor = false;
            // 
            // checkBoxShowWin
            // 
            this.checkBoxShowWin.AutoCheck = false;
            this.checkBoxShowWin.AutoSize = true;
            this.checkBoxShowWin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.checkBoxShowWin.Enabled = false;
            this.checkBoxShowWin.Font = new System.Drawing.Font("Arial", 9F);
            this.checkBoxShowWin.Location = new System.Drawing.Point(30, 319);
            this.checkBoxShowWin.Name = "checkBoxShowWin";
            this.checkBoxShowWin.Size = new System.Drawing.Size(104, 19);
            this.checkBoxShowWin.TabIndex = 17;
            this.checkBoxShowWin.Text = "Show Window";
            this.checkBoxShowWin.UseVisualStyleBackColor = false;
            // 
            // CheckBoxManual
            // 
            this.CheckBoxManual.AutoCheck = false;
            this.CheckBoxManual.AutoSize = true;
            this.CheckBoxManual.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.CheckBoxManual.Font = new System.Drawing.Font("Arial", 9F);
            this.CheckBoxManual.Location = new System.Drawing.Point(30, 296);
            this.CheckBoxManual.Name = "CheckBoxManual";
            this.CheckBoxManual.Size = new System.Drawing.Size(94, 19);
            this.CheckBoxManual.TabIndex = 16;
            this.CheckBoxManual.Text = "Manual Step";
            this.CheckBoxManual.UseVisualStyleBackColor = false;
            // 
            // amT_ButtonCancel
            // 
            this.amT_ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.amT_ButtonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_ButtonCancel.BackgroundImage")));
            this.amT_ButtonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.amT_ButtonCancel.FlatAppearance.BorderSize = 0;
            this.amT_ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.amT_ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_ButtonCancel.Location = new System.Drawing.Point(307, 407);
            this.amT_ButtonCancel.Name = "amT_ButtonCancel";
            this.amT_ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.amT_ButtonCancel.TabIndex = 19;
            this.amT_ButtonCancel.Text = "Cancel";
            this.amT_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // amT_OuterButtonOK
            // 
            this.amT_OuterButtonOK.BackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButtonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_OuterButtonOK.BackgroundImage")));
            this.amT_OuterButtonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_OuterButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.amT_OuterButtonOK.FlatAppearance.BorderSize = 0;
            this.amT_OuterButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.amT_OuterButtonOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_OuterButtonOK.Location = new System.Drawing.Point(388, 407);
            this.amT_OuterButtonOK.Name = "amT_OuterButtonOK";
            this.amT_OuterButtonOK.Size = new System.Drawing.Size(75, 23);
            this.amT_OuterButtonOK.TabIndex = 20;
            this.amT_OuterButtonOK.Text = "OK";
            this.amT_OuterButtonOK.UseVisualStyleBackColor = true;
            // 
            // textBoxRepeat
            // 
            this.textBoxRepeat.Location = new System.Drawing.Point(135, 226);
            this.textBoxRepeat.Name = "textBoxRepeat";
            this.textBoxRepeat.Size = new System.Drawing.Size(65, 20);
            this.textBoxRepeat.TabIndex = 13;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // CheackBoxLocalagent
            // 
            this.CheackBoxLocalagent.AutoCheck = false;
            this.CheackBoxLocalagent.AutoSize = true;
            this.CheackBoxLocalagent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.CheackBoxLocalagent.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.CheackBoxLocalagent.Location = new System.Drawing.Point(30, 342);
            this.CheackBoxLocalagent.Name = "CheackBoxLocalagent";
            this.CheackBoxLocalagent.Size = new System.Drawing.Size(116, 19);
            this.CheackBoxLocalagent.TabIndex = 18;
            this.CheackBoxLocalagent.Text = "Use Local Agent";
            this.CheackBoxLocalagent.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::ComplianceTool.Properties.Resources.corner_image1;
            this.pictureBox1.Location = new System.Drawing.Point(4, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(94, 97);
            this.pictureBox1.TabIndex = 72;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(188)))), ((int)(((byte)(143)))));
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(14, 22);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(14, 14);
            this.pictureBox2.TabIndex = 73;
            this.pictureBox2.TabStop = false;
            // 
            // StepPropertiesExe
            // 
            this.AcceptButton = this.amT_OuterButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.amT_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(480, 450);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.CheackBoxLocalagent);
            this.Controls.Add(this.textBoxRepeat);
            this.Controls.Add(this.amT_OuterButtonOK);
            this.Controls.Add(this.amT_ButtonCancel);
            this.Controls.Add(this.CheckBoxManual);
            this.Controls.Add(this.checkBoxShowWin);
            this.Controls.Add(this.checkBoxStop);
            this.Controls.Add(this.sperateLine1);
            this.Controls.Add(this.amT_Lable4);
            this.Controls.Add(this.amT_Lable5);
            this.Controls.Add(this.amT_InnerButtonCriteria);
            this.Controls.Add(this.textBoxCriteria);
            this.Controls.Add(this.textBoxCLI);
            this.Controls.Add(this.amT_LableSuccess);
            this.Controls.Add(this.amT_LableCLI);
            this.Controls.Add(this.amT_LableExeCode);
            this.Controls.Add(this.textBoxExe);
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.amT_LableDesc);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.amT_LableName);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.pictureBox1);
            this.HelpButton = false;
            this.Name = "StepPropertiesExe";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Step Properties";
            this.Load += new System.EventHandler(this.StepPropertiesExe_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StepPropertiesExe_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AMT_SW_GUI.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable amT_LableName;
        private System.Windows.Forms.TextBox textBoxName;
        private AMT_SW_GUI.AMT_Lable amT_LableDesc;
        private System.Windows.Forms.TextBox textBoxDesc;
        private System.Windows.Forms.TextBox textBoxExe;
        private AMT_SW_GUI.AMT_Lable amT_LableExeCode;
        private AMT_SW_GUI.AMT_Lable amT_LableCLI;
        private AMT_SW_GUI.AMT_Lable amT_LableSuccess;
        private System.Windows.Forms.TextBox textBoxCLI;
        private System.Windows.Forms.TextBox textBoxCriteria;
        private AMT_SW_GUI.AMT_InnerButton amT_InnerButtonCriteria;
        private AMT_SW_GUI.AMT_Lable amT_Lable5;
        private AMT_SW_GUI.AMT_Lable amT_Lable4;
        private System.Windows.Forms.Label sperateLine1;
        private System.Windows.Forms.CheckBox checkBoxStop;
        private System.Windows.Forms.CheckBox checkBoxShowWin;
        private System.Windows.Forms.CheckBox CheckBoxManual;
        private AMT_SW_GUI.AMT_OuterButton amT_ButtonCancel;
        private AMT_SW_GUI.AMT_OuterButton amT_OuterButtonOK;
        private System.Windows.Forms.TextBox textBoxRepeat;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.CheckBox CheackBoxLocalagent;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
