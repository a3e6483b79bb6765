using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Forms;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using System.Drawing;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils.Exceptions;
using APSCommon.General;
using AMT_SW_GUI;

namespace SystemBlockUI
{
    public partial class PowerSettingsMobileSus : UserControl, IConfigControl
    {
        private GenericEntity _entity;
        private SystemBlock _block;
        private static readonly log4net.ILog DebugLog = log4net.LogManager.GetLogger(typeof (PowerSettingsMobileSus));
   

        #region Private Methods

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
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_S4S5 = new System.Windows.Forms.RadioButton();
            this.rb_S5Only = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_DC_n_ACDC = new System.Windows.Forms.RadioButton();
            this.rb_DCOnly = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDownEnabled = new System.Windows.Forms.RadioButton();
            this.rb_SUSWellDownDisabled = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkRate = 30000;
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Suspend Mode behavior";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_S4S5);
            this.groupBox2.Controls.Add(this.rb_S5Only);
            this.groupBox2.Location = new System.Drawing.Point(49, 153);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(137, 60);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            // 
            // rb_S4S5
            // 
            this.rb_S4S5.AutoSize = true;
            this.rb_S4S5.Checked = true;
            this.rb_S4S5.Location = new System.Drawing.Point(21, 31);
            this.rb_S4S5.Name = "rb_S4S5";
            this.rb_S4S5.Size = new System.Drawing.Size(75, 17);
            this.rb_S4S5.TabIndex = 6;
            this.rb_S4S5.TabStop = true;
            this.rb_S4S5.Text = "S4 and S5";
            this.rb_S4S5.UseVisualStyleBackColor = true;
            // 
            // rb_S5Only
            // 
            this.rb_S5Only.AccessibleDescription = "";
            this.rb_S5Only.AutoSize = true;
            this.rb_S5Only.Location = new System.Drawing.Point(21, 11);
            this.rb_S5Only.Name = "rb_S5Only";
            this.rb_S5Only.Size = new System.Drawing.Size(60, 17);
            this.rb_S5Only.TabIndex = 5;
            this.rb_S5Only.Text = "S5 only";
            this.rb_S5Only.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_DC_n_ACDC);
            this.groupBox1.Controls.Add(this.rb_DCOnly);
            this.groupBox1.Location = new System.Drawing.Point(49, 87);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(137, 60);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            // 
            // rb_DC_n_ACDC
            // 
            this.rb_DC_n_ACDC.AutoSize = true;
            this.rb_DC_n_ACDC.Location = new System.Drawing.Point(21, 31);
            this.rb_DC_n_ACDC.Name = "rb_DC_n_ACDC";
            this.rb_DC_n_ACDC.Size = new System.Drawing.Size(93, 17);
            this.rb_DC_n_ACDC.TabIndex = 4;
            this.rb_DC_n_ACDC.Text = "DC and ACDC";
            this.rb_DC_n_ACDC.UseVisualStyleBackColor = true;
            // 
            // rb_DCOnly
            // 
            this.rb_DCOnly.AutoSize = true;
            this.rb_DCOnly.Checked = true;
            this.rb_DCOnly.Location = new System.Drawing.Point(21, 11);
            this.rb_DCOnly.Name = "rb_DCOnly";
            this.rb_DCOnly.Size = new System.Drawing.Size(62, 17);
            this.rb_DCOnly.TabIndex = 3;
            this.rb_DCOnly.TabStop = true;
            this.rb_DCOnly.Text = "DC only";
            this.rb_DCOnly.UseVisualStyleBackColor = true;
            // 
            // rb_SUSWellDownEnabled
            // 
            this.rb_SUSWellDownEnabled.AutoSize = true;
            this.rb_SUSWellDownEnabled.Checked = true;
            this.rb_SUSWellDownEnabled.Location = new System.Drawing.Point(25, 63);
            this.rb_SUSWellDownEnabled.Name = "rb_SUSWellDownEnabled";
            this.rb_SUSWellDownEnabled.Size = new System.Drawing.Size(251, 17);
            this.rb_SUSWellDownEnabled.TabIndex = 2;
            this.rb_SUSWellDownEnabled.TabStop = true;
            this.rb_SUSWellDownEnabled.Text = "SUS Well Down Enabled  (system moves to G3)";
            this.rb_SUSWellDownEnabled.UseVisualStyleBackColor = true;
            this.rb_SUSWellDownEnabled.CheckedChanged += new System.EventHandler(this.RbSusWellDownEnabledCheckedChanged);
            // 
            // rb_SUSWellDownDisabled
            // 
            this.rb_SUSWellDownDisabled.AutoSize = true;
            this.rb_SUSWellDownDisabled.Location = new System.Drawing.Point(25, 36);
            this.rb_SUSWellDownDisabled.Name = "rb_SUSWellDownDisabled";
            this.rb_SUSWellDownDisabled.Size = new System.Drawing.Size(262, 17);
            this.rb_SUSWellDownDisabled.TabIndex = 1;
            this.rb_SUSWellDownDisabled.Text = "SUS Well Down Disabled  (system stays in S4/S5)";
            this.rb_SUSWellDownDisabled.UseVisualStyleBackColor = true;
            // 
            // PowerSettingsMobileSus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.rb_SUSWellDownEnabled);
            this.Controls.Add(this.rb_SUSWellDownDisabled);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.Name = "PowerSettingsMobileSus";
            this.Size = new System.Drawing.Size(308, 224);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components;
        private ErrorProvider errorProvider1;
        private Label label1;
        private GroupBox groupBox2;
        private RadioButton rb_S4S5;
        private RadioButton rb_S5Only;
        private GroupBox groupBox1;
        private RadioButton rb_DC_n_ACDC;
        private RadioButton rb_DCOnly;
        private System.Windows.Forms.RadioButton rb_SUSWellDownEnabled;
        private System.Windows.Forms.RadioButton rb_SUSWellDownDisabled;

        #endregion
    }


}
