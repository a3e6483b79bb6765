/*
 * Asks the user to pick a boot BIOS block size from three radio buttons and exposes the picked
 * button's text through Answer. The OK button only closes the form. The FormClosing handler then
 * copies the text of the checked button, so Answer is filled however the form is closed, including
 * from the title bar. If no button is checked, Answer keeps its empty value.
 */
using AMT_SW_GUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PINewSpiFlash.SpiFlashForms
{
    public class BiosBlockSizeTXE : Form
    {
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private AMT_OuterButton btnOK;
        private AMT_Lable lblQuest1;
        private InnerPane innerPane1;
        private GroupBox rdGroup;
        private AMT_RadioButton rb64;
        private AMT_RadioButton rb128;
        private AMT_RadioButton rb256;

        public BiosBlockSizeTXE()
        {
            InitializeComponent();
            // An empty Answer means no size was picked when the form closed.
            Answer = "";
        }

        public string Answer { get; set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BiosBlockSizeTXE_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The buttons are checked in the order 256, 64, 128, and the first checked one
            // supplies Answer, for example "256 KB".
            List<AMT_RadioButton> answers = new List<AMT_RadioButton>
            {
                rb256,
                rb64,
                rb128
            };
            foreach (var ans in answers)
            {
                if (ans.Checked)
                {
                    Answer = ans.Text;
                    break;
                }
            }
        }

        private void flowLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void rdGroup_Enter(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BiosBlockSizeTXE));
            flowLayoutPanel1 = new FlowLayoutPanel();
            lblQuest1 = new AMT_Lable(components);
            rdGroup = new GroupBox();
            rb64 = new AMT_RadioButton(components);
            rb128 = new AMT_RadioButton(components);
            rb256 = new AMT_RadioButton(components);
            btnOK = new AMT_OuterButton(components);
            innerPane1 = new InnerPane();
            flowLayoutPanel1.SuspendLayout();
            rdGroup.SuspendLayout();
            innerPane1.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanel1.BackColor = Color.Transparent;
            flowLayoutPanel1.Controls.Add(lblQuest1);
            flowLayoutPanel1.Controls.Add(rdGroup);
            flowLayoutPanel1.Location = new Point(6, 5);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(421, 171);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // lblQuest1
            // 
            lblQuest1.AutoSize = true;
            lblQuest1.BackColor = Color.FromArgb(250, 249, 249);
            lblQuest1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)177);
            lblQuest1.Image = (Image)resources.GetObject("lblQuest1.Image");
            lblQuest1.Location = new Point(5, 5);
            lblQuest1.Margin = new Padding(5);
            lblQuest1.Name = "lblQuest1";
            lblQuest1.Size = new Size(408, 26);
            lblQuest1.TabIndex = 0;
            lblQuest1.Text = "What size is your boot BIOS block? Note: Default is 64 KB. (It requires BIOS implementation requirements of boot block structure.)";
            // 
            // rdGroup
            // 
            rdGroup.Controls.Add(rb64);
            rdGroup.Controls.Add(rb128);
            rdGroup.Controls.Add(rb256);
            rdGroup.FlatStyle = FlatStyle.Flat;
            rdGroup.Location = new Point(3, 39);
            rdGroup.Name = "rdGroup";
            rdGroup.Size = new Size(410, 132);
            rdGroup.TabIndex = 1;
            rdGroup.TabStop = false;
            rdGroup.Enter += new EventHandler(rdGroup_Enter);
            // 
            // rb64
            // 
            rb64.AutoSize = true;
            rb64.BackColor = Color.Transparent;
            rb64.BackgroundImage = (Image)resources.GetObject("rb64.BackgroundImage");
            rb64.BackgroundImageLayout = ImageLayout.Stretch;
            rb64.Location = new Point(6, 21);
            rb64.Margin = new Padding(3, 5, 3, 3);
            rb64.Name = "rb64";
            rb64.Size = new Size(54, 17);
            rb64.TabIndex = 3;
            rb64.TabStop = true;
            rb64.Tag = 0;
            rb64.Text = "64 KB";
            rb64.UseVisualStyleBackColor = false;
            // 
            // rb128
            // 
            rb128.AutoSize = true;
            rb128.BackColor = Color.Transparent;
            rb128.BackgroundImage = (Image)resources.GetObject("rb128.BackgroundImage");
            rb128.BackgroundImageLayout = ImageLayout.Stretch;
            rb128.Location = new Point(6, 42);
            rb128.Margin = new Padding(3, 5, 3, 3);
            rb128.Name = "rb128";
            rb128.Size = new Size(60, 17);
            rb128.TabIndex = 4;
            rb128.TabStop = true;
            rb128.Tag = 1;
            rb128.Text = "128 KB";
            rb128.UseVisualStyleBackColor = false;
            // 
            // rb256
            // 
            rb256.AutoSize = true;
            rb256.BackColor = Color.Transparent;
            rb256.BackgroundImage = (Image)resources.GetObject("rb256.BackgroundImage");
            rb256.BackgroundImageLayout = ImageLayout.Stretch;
            rb256.Location = new Point(6, 67);
            rb256.Margin = new Padding(3, 5, 3, 3);
            rb256.Name = "rb256";
            rb256.Size = new Size(60, 17);
            rb256.TabIndex = 5;
            rb256.TabStop = true;
            rb256.Tag = 2;
            rb256.Text = "256 KB";
            rb256.UseVisualStyleBackColor = false;
            // 
            // btnOK
            // 
            btnOK.BackColor = Color.Transparent;
            btnOK.BackgroundImage = (Image)resources.GetObject("btnOK.BackgroundImage");
            btnOK.BackgroundImageLayout = ImageLayout.Stretch;
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnOK.FlatStyle = FlatStyle.Flat;
            btnOK.ForeColor = Color.FromArgb(0, 59, 108);
            btnOK.Location = new Point(192, 223);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // innerPane1
            // 
            innerPane1.BackColor = Color.Transparent;
            innerPane1.BorderColor = Color.FromArgb(164, 192, 223);
            innerPane1.Controls.Add(flowLayoutPanel1);
            innerPane1.FillColor = Color.FromArgb(250, 249, 249);
            innerPane1.ForeColor = Color.FromArgb(0, 59, 108);
            innerPane1.Location = new Point(13, 12);
            innerPane1.Name = "innerPane1";
            innerPane1.RoundCorners = 5;
            innerPane1.Size = new Size(448, 179);
            innerPane1.TabIndex = 2;
            // 
            // BiosBlockSizeTXE
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(473, 258);
            Controls.Add(innerPane1);
            Controls.Add(btnOK);
            DoubleBuffered = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BiosBlockSizeTXE";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Bios Block Size";
            FormClosing += new FormClosingEventHandler(BiosBlockSizeTXE_FormClosing);
            Paint += new PaintEventHandler(flowLayoutPanel2_Paint);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            rdGroup.ResumeLayout(false);
            rdGroup.PerformLayout();
            innerPane1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
