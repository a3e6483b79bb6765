using System;
using System.Windows.Forms;
using AMT_SW_GUI;

namespace ComplianceTool
{
    public partial class SetSuccessCriteria : BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        private InnerPane innerPane1;
        private AMT_OuterButton amT_OuterCancel;
        private AMT_OuterButton amT_OuterOK;
        private AMT_Lable Set;
        private RadioButton radioButton2;
        private Label sperateLine1;
        private Label SperateLine2;
        private TextBox textBoxRetCode;
        private AMT_CheckBox amT_CheckBox1;
        private RadioButton radioButton1;
        private AMT_Lable amT_Lable1;
        private InnerPane innerPane2;
        private ListView listView1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetSuccessCriteria));
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.amT_OuterCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.amT_OuterOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.Set = new AMT_SW_GUI.AMT_Lable(this.components);
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.sperateLine1 = new System.Windows.Forms.Label();
            this.SperateLine2 = new System.Windows.Forms.Label();
            this.textBoxRetCode = new System.Windows.Forms.TextBox();
            this.amT_CheckBox1 = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane2 = new AMT_SW_GUI.InnerPane();
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.Location = new System.Drawing.Point(12, 12);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.Size = new System.Drawing.Size(318, 262);
            this.innerPane1.TabIndex = 1;
            // 
            // amT_OuterCancel
            // 
            this.amT_OuterCancel.BackColor = System.Drawing.Color.Transparent;
            this.amT_OuterCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_OuterCancel.BackgroundImage")));
            this.amT_OuterCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_OuterCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.amT_OuterCancel.FlatAppearance.BorderSize = 0;
            this.amT_OuterCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.amT_OuterCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_OuterCancel.Location = new System.Drawing.Point(174, 283);
            this.amT_OuterCancel.Name = "amT_OuterCancel";
            this.amT_OuterCancel.Size = new System.Drawing.Size(75, 23);
            this.amT_OuterCancel.TabIndex = 2;
            this.amT_OuterCancel.Text = "Cancel";
            this.amT_OuterCancel.UseVisualStyleBackColor = true;
            // 
            // amT_OuterOK
            // 
            this.amT_OuterOK.BackColor = System.Drawing.Color.Transparent;
            this.amT_OuterOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_OuterOK.BackgroundImage")));
            this.amT_OuterOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_OuterOK.FlatAppearance.BorderSize = 0;
            this.amT_OuterOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.amT_OuterOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_OuterOK.Location = new System.Drawing.Point(255, 283);
            this.amT_OuterOK.Name = "amT_OuterOK";
            this.amT_OuterOK.Size = new System.Drawing.Size(75, 23);
            this.amT_OuterOK.TabIndex = 3;
            this.amT_OuterOK.Text = "OK";
            this.amT_OuterOK.UseVisualStyleBackColor = true;
            // 
            // Set
            // 
            this.Set.AutoSize = true;
            this.Set.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Set.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Set.Image = ((System.Drawing.Image)(resources.GetObject("Set.Image")));
            this.Set.Location = new System.Drawing.Point(30, 25);
            this.Set.Name = "Set";
            this.Set.Size = new System.Drawing.Size(28, 15);
            this.Set.TabIndex = 4;
            this.Set.Text = "Set:";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.radioButton2.Location = new System.Drawing.Point(30, 63);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(85, 17);
            this.radioButton2.TabIndex = 6;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = false;
            // 
            // sperateLine1
            // 
            this.sperateLine1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.sperateLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sperateLine1.Location = new System.Drawing.Point(31, 90);
            this.sperateLine1.Name = "sperateLine1";
            this.sperateLine1.Size = new System.Drawing.Size(282, 2);
            this.sperateLine1.TabIndex = 40;
            // 
            // SperateLine2
            // 
            this.SperateLine2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.SperateLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.SperateLine2.Location = new System.Drawing.Point(30, 118);
            this.SperateLine2.Name = "SperateLine2";
            this.SperateLine2.Size = new System.Drawing.Size(282, 2);
            this.SperateLine2.TabIndex = 41;
            // 
            // textBoxRetCode
            // 
            this.textBoxRetCode.Location = new System.Drawing.Point(128, 95);
            this.textBoxRetCode.Name = "textBoxRetCode";
            this.textBoxRetCode.Size = new System.Drawing.Size(28, 20);
            this.textBoxRetCode.TabIndex = 43;
            // 
            // amT_CheckBox1
            // 
            this.amT_CheckBox1.AutoSize = true;
            this.amT_CheckBox1.BackColor = System.Drawing.Color.White;
            this.amT_CheckBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_CheckBox1.BackgroundImage")));
            this.amT_CheckBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_CheckBox1.Location = new System.Drawing.Point(30, 98);
            this.amT_CheckBox1.Name = "amT_CheckBox1";
            this.amT_CheckBox1.Size = new System.Drawing.Size(89, 17);
            this.amT_CheckBox1.TabIndex = 44;
            this.amT_CheckBox1.Text = "Return Code:";
            this.amT_CheckBox1.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.radioButton1.Location = new System.Drawing.Point(30, 43);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(85, 17);
            this.radioButton1.TabIndex = 5;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = false;
            // 
            // amT_Lable1
            // 
            this.amT_Lable1.AutoSize = true;
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.amT_Lable1.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lable1.Image")));
            this.amT_Lable1.Location = new System.Drawing.Point(30, 134);
            this.amT_Lable1.Name = "amT_Lable1";
            this.amT_Lable1.Size = new System.Drawing.Size(28, 15);
            this.amT_Lable1.TabIndex = 45;
            this.amT_Lable1.Text = "Set:";
            // 
            // innerPane2
            // 
            this.innerPane2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane2.Location = new System.Drawing.Point(33, 152);
            this.innerPane2.Name = "innerPane2";
            this.innerPane2.Size = new System.Drawing.Size(279, 103);
            this.innerPane2.TabIndex = 46;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Location = new System.Drawing.Point(37, 155);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(270, 97);
            this.listView1.TabIndex = 47;
            this.listView1.UseCompatibleStateImageBehavior = false;
            // 
            // SetSuccessCriteria
            // 
            this.AcceptButton = this.amT_OuterOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.amT_OuterCancel;
            this.ClientSize = new System.Drawing.Size(342, 318);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.innerPane2);
            this.Controls.Add(this.amT_Lable1);
            this.Controls.Add(this.amT_CheckBox1);
            this.Controls.Add(this.textBoxRetCode);
            this.Controls.Add(this.SperateLine2);
            this.Controls.Add(this.sperateLine1);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.Set);
            this.Controls.Add(this.amT_OuterOK);
            this.Controls.Add(this.amT_OuterCancel);
            this.Controls.Add(this.innerPane1);
            this.HelpButton = false;
            this.Name = "SetSuccessCriteria";
            this.Text = "Set Success Criteria";
            this.Load += new System.EventHandler(this.SetSuccessCriteria_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
