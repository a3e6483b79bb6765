namespace ComplianceTool
{
    partial class StepProperties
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepProperties));
            this.amT_OuterButtonOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.amT_ButtonCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.checkBoxManual = new System.Windows.Forms.CheckBox();
            this.checkBoxShowWin = new System.Windows.Forms.CheckBox();
            this.checkBoxStopOnError = new System.Windows.Forms.CheckBox();
            this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxCriteria = new System.Windows.Forms.TextBox();
            this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.amT_LableDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.amT_LableName = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.sperateLine1 = new System.Windows.Forms.Label();
            this.amT_InnerButtonCriteria = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.textBoxRepeat = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.CheackBoxLocalagent = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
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
            this.amT_OuterButtonOK.Location = new System.Drawing.Point(311, 373);
            this.amT_OuterButtonOK.Name = "amT_OuterButtonOK";
            this.amT_OuterButtonOK.Size = new System.Drawing.Size(75, 23);
            this.amT_OuterButtonOK.TabIndex = 15;
            this.amT_OuterButtonOK.Text = "OK";
            this.amT_OuterButtonOK.UseVisualStyleBackColor = true;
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
            this.amT_ButtonCancel.Location = new System.Drawing.Point(392, 373);
            this.amT_ButtonCancel.Name = "amT_ButtonCancel";
            this.amT_ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.amT_ButtonCancel.TabIndex = 14;
            this.amT_ButtonCancel.Text = "Cancel";
            this.amT_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxManual
            // 
            this.checkBoxManual.AutoCheck = false;
            this.checkBoxManual.AutoSize = true;
            this.checkBoxManual.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.checkBoxManual.Font = new System.Drawing.Font("Arial", 9F);
            this.checkBoxManual.Location = new System.Drawing.Point(30, 247);
            this.checkBoxManual.Name = "checkBoxManual";
            this.checkBoxManual.Size = new System.Drawing.Size(94, 19);
            this.checkBoxManual.TabIndex = 11;
            this.checkBoxManual.Text = "Manual Step";
            this.checkBoxManual.UseVisualStyleBackColor = false;
            // 
            // checkBoxShowWin
            // 
            this.checkBoxShowWin.AutoSize = true;
            this.checkBoxShowWin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.checkBoxShowWin.Enabled = false;
            this.checkBoxShowWin.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxShowWin.Location = new System.Drawing.Point(30, 273);
            this.checkBoxShowWin.Name = "checkBoxShowWin";
            this.checkBoxShowWin.Size = new System.Drawing.Size(104, 19);
            this.checkBoxShowWin.TabIndex = 12;
            this.checkBoxShowWin.Text = "Show Window";
            this.checkBoxShowWin.UseVisualStyleBackColor = false;
            // 
            // checkBoxStopOnError
            // 
            this.checkBoxStopOnError.AutoSize = true;
            this.checkBoxStopOnError.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.checkBoxStopOnError.Font = new System.Drawing.Font("Arial", 9F);
            this.checkBoxStopOnError.Location = new System.Drawing.Point(30, 221);
            this.checkBoxStopOnError.Name = "checkBoxStopOnError";
            this.checkBoxStopOnError.Size = new System.Drawing.Size(98, 19);
            this.checkBoxStopOnError.TabIndex = 10;
            this.checkBoxStopOnError.Text = "Stop on Error";
            this.checkBoxStopOnError.UseVisualStyleBackColor = false;
            // 
            // amT_Lable4
            // 
            this.amT_Lable4.AutoSize = true;
            this.amT_Lable4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_Lable4.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable4.Image")));
            this.amT_Lable4.Location = new System.Drawing.Point(208, 169);
            this.amT_Lable4.Name = "amT_Lable4";
            this.amT_Lable4.Size = new System.Drawing.Size(42, 15);
            this.amT_Lable4.TabIndex = 9;
            this.amT_Lable4.Text = "Times";
            // 
            // amT_Lable5
            // 
            this.amT_Lable5.AutoSize = true;
            this.amT_Lable5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_Lable5.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable5.Image")));
            this.amT_Lable5.Location = new System.Drawing.Point(27, 169);
            this.amT_Lable5.Name = "amT_Lable5";
            this.amT_Lable5.Size = new System.Drawing.Size(50, 15);
            this.amT_Lable5.TabIndex = 7;
            this.amT_Lable5.Text = "Repeat:";
            // 
            // textBoxCriteria
            // 
            this.textBoxCriteria.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxCriteria.Location = new System.Drawing.Point(137, 105);
            this.textBoxCriteria.Name = "textBoxCriteria";
            this.textBoxCriteria.ReadOnly = true;
            this.textBoxCriteria.Size = new System.Drawing.Size(315, 20);
            this.textBoxCriteria.TabIndex = 5;
            // 
            // amT_Lable3
            // 
            this.amT_Lable3.AutoSize = true;
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_Lable3.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable3.Image")));
            this.amT_Lable3.Location = new System.Drawing.Point(27, 107);
            this.amT_Lable3.Name = "amT_Lable3";
            this.amT_Lable3.Size = new System.Drawing.Size(101, 15);
            this.amT_Lable3.TabIndex = 4;
            this.amT_Lable3.Text = "Success Criteria:";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxDesc.Location = new System.Drawing.Point(137, 67);
            this.textBoxDesc.Multiline = true;
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.ReadOnly = true;
            this.textBoxDesc.Size = new System.Drawing.Size(315, 33);
            this.textBoxDesc.TabIndex = 3;
            // 
            // amT_LableDesc
            // 
            this.amT_LableDesc.AutoSize = true;
            this.amT_LableDesc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableDesc.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableDesc.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableDesc.Image")));
            this.amT_LableDesc.Location = new System.Drawing.Point(27, 69);
            this.amT_LableDesc.Name = "amT_LableDesc";
            this.amT_LableDesc.Size = new System.Drawing.Size(73, 15);
            this.amT_LableDesc.TabIndex = 2;
            this.amT_LableDesc.Text = "Description:";
            // 
            // textBoxName
            // 
            this.textBoxName.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxName.Location = new System.Drawing.Point(136, 42);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(316, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // amT_LableName
            // 
            this.amT_LableName.AutoSize = true;
            this.amT_LableName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_LableName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_LableName.Image = ((System.Drawing.Image)(resources.GetObject("amT_LableName.Image")));
            this.amT_LableName.Location = new System.Drawing.Point(27, 42);
            this.amT_LableName.Name = "amT_LableName";
            this.amT_LableName.Size = new System.Drawing.Size(99, 15);
            this.amT_LableName.TabIndex = 0;
            this.amT_LableName.Text = "Test Step Name:";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.innerPane1.Location = new System.Drawing.Point(14, 20);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.Size = new System.Drawing.Size(453, 323);
            this.innerPane1.TabIndex = 46;
            // 
            // sperateLine1
            // 
            this.sperateLine1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.sperateLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sperateLine1.Location = new System.Drawing.Point(30, 201);
            this.sperateLine1.Name = "sperateLine1";
            this.sperateLine1.Size = new System.Drawing.Size(427, 2);
            this.sperateLine1.TabIndex = 66;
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
            this.amT_InnerButtonCriteria.Location = new System.Drawing.Point(135, 130);
            this.amT_InnerButtonCriteria.Name = "amT_InnerButtonCriteria";
            this.amT_InnerButtonCriteria.Size = new System.Drawing.Size(115, 23);
            this.amT_InnerButtonCriteria.TabIndex = 6;
            this.amT_InnerButtonCriteria.Text = "Set Success Criteria";
            this.amT_InnerButtonCriteria.UseVisualStyleBackColor = true;
            // 
            // textBoxRepeat
            // 
            this.textBoxRepeat.Location = new System.Drawing.Point(137, 167);
            this.textBoxRepeat.Name = "textBoxRepeat";
            this.textBoxRepeat.Size = new System.Drawing.Size(65, 20);
            this.textBoxRepeat.TabIndex = 8;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::ComplianceTool.Properties.Resources.corner_image1;
            this.pictureBox1.Location = new System.Drawing.Point(4, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(94, 97);
            this.pictureBox1.TabIndex = 68;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(188)))), ((int)(((byte)(143)))));
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(12, 20);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(14, 14);
            this.pictureBox2.TabIndex = 69;
            this.pictureBox2.TabStop = false;
            // 
            // CheackBoxLocalagent
            // 
            this.CheackBoxLocalagent.AutoCheck = false;
            this.CheackBoxLocalagent.AutoSize = true;
            this.CheackBoxLocalagent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.CheackBoxLocalagent.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.CheackBoxLocalagent.Location = new System.Drawing.Point(30, 299);
            this.CheackBoxLocalagent.Name = "CheackBoxLocalagent";
            this.CheackBoxLocalagent.Size = new System.Drawing.Size(116, 19);
            this.CheackBoxLocalagent.TabIndex = 13;
            this.CheackBoxLocalagent.Text = "Use Local Agent";
            this.CheackBoxLocalagent.UseVisualStyleBackColor = false;
            // 
            // StepProperties
            // 
            this.AcceptButton = this.amT_OuterButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.amT_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(483, 408);
            this.Controls.Add(this.CheackBoxLocalagent);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.textBoxRepeat);
            this.Controls.Add(this.sperateLine1);
            this.Controls.Add(this.amT_InnerButtonCriteria);
            this.Controls.Add(this.amT_OuterButtonOK);
            this.Controls.Add(this.amT_ButtonCancel);
            this.Controls.Add(this.checkBoxManual);
            this.Controls.Add(this.checkBoxShowWin);
            this.Controls.Add(this.checkBoxStopOnError);
            this.Controls.Add(this.amT_Lable4);
            this.Controls.Add(this.amT_Lable5);
            this.Controls.Add(this.textBoxCriteria);
            this.Controls.Add(this.amT_Lable3);
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.amT_LableDesc);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.amT_LableName);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.pictureBox1);
            this.HelpButton = false;
            this.Name = "StepProperties";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Step Properties";
            this.Load += new System.EventHandler(this.StepProperties_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StepProperties_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AMT_SW_GUI.AMT_OuterButton amT_OuterButtonOK;
        private AMT_SW_GUI.AMT_OuterButton amT_ButtonCancel;
        private System.Windows.Forms.CheckBox checkBoxManual;
        private System.Windows.Forms.CheckBox checkBoxShowWin;
        private System.Windows.Forms.CheckBox checkBoxStopOnError;
        private AMT_SW_GUI.AMT_Lable amT_Lable4;
        private AMT_SW_GUI.AMT_Lable amT_Lable5;
        private System.Windows.Forms.TextBox textBoxCriteria;
        private AMT_SW_GUI.AMT_Lable amT_Lable3;
        private System.Windows.Forms.TextBox textBoxDesc;
        private AMT_SW_GUI.AMT_Lable amT_LableDesc;
        private System.Windows.Forms.TextBox textBoxName;
        private AMT_SW_GUI.AMT_Lable amT_LableName;
        private AMT_SW_GUI.InnerPane innerPane1;
        private System.Windows.Forms.Label sperateLine1;
        private AMT_SW_GUI.AMT_InnerButton amT_InnerButtonCriteria;
        private System.Windows.Forms.TextBox textBoxRepeat;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox CheackBoxLocalagent;
    }
}
