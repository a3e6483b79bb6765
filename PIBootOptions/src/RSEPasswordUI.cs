/*
 * A fixed dialog that collects an RSE password in one text box and hands the caller the trimmed
 * value through the RSEPassword property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;

namespace PIBootOptions
{
    public class RSEPasswordUI : Form
    {
        private IContainer components;
        private AMT_OuterButton btnSet;
        private TextBox txtRSEPassword;
        private Label lblRSEPassword;
        private InnerPane innerPane1;

        public RSEPasswordUI()
        {
            InitializeComponent();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Whitespace-only input trims to an empty string, so this handler leaves the form open
            // for it.
            if (!string.IsNullOrEmpty(RSEPassword))
            {
                Close();
            }
        }

        public string RSEPassword
        {
            get
            {
                // Reads the text box on each call and strips leading and trailing spaces, so " abc
                // " gives "abc".
                return txtRSEPassword.Text.Trim();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RSEPasswordUI));
            btnSet = new AMT_OuterButton(components);
            txtRSEPassword = new TextBox();
            lblRSEPassword = new Label();
            innerPane1 = new InnerPane();
            innerPane1.SuspendLayout();
            SuspendLayout();
            // 
            // btnSet
            // 
            btnSet.BackColor = Color.Transparent;
            btnSet.BackgroundImage = (Image)resources.GetObject("btnSet.BackgroundImage");
            btnSet.BackgroundImageLayout = ImageLayout.Stretch;
            btnSet.DialogResult = DialogResult.Cancel;
            btnSet.FlatAppearance.BorderSize = 0;
            btnSet.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnSet.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnSet.FlatStyle = FlatStyle.Flat;
            btnSet.ForeColor = Color.FromArgb(0, 59, 108);
            btnSet.Location = new Point(89, 88);
            btnSet.Name = "btnSet";
            btnSet.Size = new Size(75, 23);
            btnSet.TabIndex = 1;
            btnSet.Text = "OK";
            btnSet.UseVisualStyleBackColor = true;
            btnSet.Click += new EventHandler(btnSet_Click);
            // 
            // txtRSEPassword
            // 
            txtRSEPassword.Location = new Point(15, 32);
            txtRSEPassword.MaxLength = 32;
            txtRSEPassword.Name = "txtRSEPassword";
            txtRSEPassword.Size = new Size(212, 20);
            txtRSEPassword.TabIndex = 2;
            // 
            // lblRSEPassword
            // 
            lblRSEPassword.AutoSize = true;
            lblRSEPassword.Location = new Point(15, 12);
            lblRSEPassword.Name = "lblRSEPassword";
            lblRSEPassword.Size = new Size(106, 13);
            lblRSEPassword.TabIndex = 3;
            lblRSEPassword.Text = "Enter RSE Password";
            // 
            // innerPane1
            // 
            innerPane1.BackColor = Color.Transparent;
            innerPane1.BorderColor = Color.FromArgb(164, 192, 223);
            innerPane1.Controls.Add(lblRSEPassword);
            innerPane1.Controls.Add(txtRSEPassword);
            innerPane1.FillColor = Color.FromArgb(250, 249, 249);
            innerPane1.Location = new Point(6, 13);
            innerPane1.Name = "innerPane1";
            innerPane1.RoundCorners = 5;
            innerPane1.Size = new Size(241, 69);
            innerPane1.TabIndex = 4;
            // 
            // RSEPasswordUI
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(253, 125);
            Controls.Add(btnSet);
            Controls.Add(innerPane1);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Location = new Point(77, 105);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RSEPasswordUI";
            Padding = new Padding(25, 25, 25, 40);
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Enter RSE Password";
            innerPane1.ResumeLayout(false);
            innerPane1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
