/*
 * A WinForms dialog that asks which LPC functions are disabled, using fourteen check boxes in a
 * top-down panel and an OK button. When the form closes, by OK or any other way, the closing
 * handler appends the Name of each checked box to Answers. Callers read Answers after the dialog
 * has closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace PINewSpiFlash.SpiFlashForms
{
    public class Override_Test_Disabled_LPC : Form
    {
        private IContainer components;

        private FlowLayoutPanel flowLayoutPanel1;

        private AMT_SW_GUI.AMT_OuterButton btnOK;

        private AMT_SW_GUI.AMT_Lable lblQuest1;

        private FlowLayoutPanel flowLayoutPanel2;

        private AMT_SW_GUI.AMT_CheckBox LPSS_F0_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS_F1_Disable;

        private AMT_SW_GUI.InnerPane innerPane1;

        private AMT_SW_GUI.AMT_CheckBox LPSS_F2_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS_F3_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS_F4_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS_F5_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F0_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F1_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F2_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F3_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F4_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F5_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F6_Disable;

        private AMT_SW_GUI.AMT_CheckBox LPSS2_F7_Disable;

        /// <summary>
        /// Holds check box Name strings. Nothing clears it, so each closing appends to the same
        /// list again.
        /// </summary>
        public ArrayList Answers { get; set; }

        public Override_Test_Disabled_LPC()
        {
            InitializeComponent();
            Answers = new ArrayList();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // No DialogResult is set. Close raises FormClosing, and that handler is what fills
            // Answers.
            Close();
        }

        private void Override_Test_Disabled_LPC_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The list order sets the order of Answers: for example, checking LPSS2_F1 and then
            // LPSS_F2 still yields LPSS_F2_Disable before LPSS2_F1_Disable. The Tag values are not
            // read here.
            foreach (AMT_SW_GUI.AMT_CheckBox item in
                new System.Collections.Generic.List<AMT_SW_GUI.AMT_CheckBox>(){LPSS_F0_Disable, LPSS_F1_Disable, LPSS_F2_Disable, LPSS_F3_Disable, LPSS_F4_Disable, LPSS_F5_Disable, LPSS2_F0_Disable, LPSS2_F1_Disable, LPSS2_F2_Disable, LPSS2_F3_Disable, LPSS2_F4_Disable, LPSS2_F5_Disable, LPSS2_F6_Disable, LPSS2_F7_Disable})
            {
                if (item.Checked)
                {
                    Answers.Add(item.Name);
                }
            }
        }

        private void flowLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                // Releases the custom controls that InitializeComponent constructed with this
                // container.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are added and configured, then resumed at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Override_Test_Disabled_LPC));
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            lblQuest1 = new AMT_SW_GUI.AMT_Lable(components);
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            LPSS_F0_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS_F1_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS_F2_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS_F3_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS_F4_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS_F5_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F0_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F1_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F2_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F3_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F4_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F5_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F6_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            LPSS2_F7_Disable = new AMT_SW_GUI.AMT_CheckBox(components);
            btnOK = new AMT_SW_GUI.AMT_OuterButton(components);
            innerPane1 = new AMT_SW_GUI.InnerPane();
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            innerPane1.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel1.Controls.Add(lblQuest1);
            flowLayoutPanel1.Controls.Add(flowLayoutPanel2);
            flowLayoutPanel1.Location = new System.Drawing.Point(6, 5);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(428, 380);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // lblQuest1
            // 
            lblQuest1.AutoSize = true;
            lblQuest1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            lblQuest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 177);
            lblQuest1.Image = (System.Drawing.Image)resources.GetObject("lblQuest1.Image");
            lblQuest1.Location = new System.Drawing.Point(5, 5);
            lblQuest1.Margin = new System.Windows.Forms.Padding(5);
            lblQuest1.Name = "lblQuest1";
            lblQuest1.Size = new System.Drawing.Size(298, 13);
            lblQuest1.TabIndex = 0;
            lblQuest1.Text = "What LPC Functions are disabled in your platform? ";
            //
            // flowLayoutPanel2
            //
            flowLayoutPanel2.Controls.Add(LPSS_F0_Disable);
            flowLayoutPanel2.Controls.Add(LPSS_F1_Disable);
            flowLayoutPanel2.Controls.Add(LPSS_F2_Disable);
            flowLayoutPanel2.Controls.Add(LPSS_F3_Disable);
            flowLayoutPanel2.Controls.Add(LPSS_F4_Disable);
            flowLayoutPanel2.Controls.Add(LPSS_F5_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F0_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F1_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F2_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F3_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F4_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F5_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F6_Disable);
            flowLayoutPanel2.Controls.Add(LPSS2_F7_Disable);
            flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel2.Location = new System.Drawing.Point(5, 28);
            flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(421, 350);
            flowLayoutPanel2.TabIndex = 1;
            flowLayoutPanel2.WrapContents = false;
            flowLayoutPanel2.Paint += new System.Windows.Forms.PaintEventHandler(flowLayoutPanel2_Paint);
            // 
            // LPSS_F0_Disable
            // 
            LPSS_F0_Disable.AutoSize = true;
            LPSS_F0_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS_F0_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS_F0_Disable.BackgroundImage");
            LPSS_F0_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS_F0_Disable.Location = new System.Drawing.Point(3, 5);
            LPSS_F0_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS_F0_Disable.Name = "LPSS_F0_Disable";
            LPSS_F0_Disable.Size = new System.Drawing.Size(112, 17);
            LPSS_F0_Disable.TabIndex = 0;
            LPSS_F0_Disable.Tag = "1";
            LPSS_F0_Disable.Text = "LPSS_F0_Disable";
            LPSS_F0_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS_F1_Disable
            // 
            LPSS_F1_Disable.AutoSize = true;
            LPSS_F1_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS_F1_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS_F1_Disable.BackgroundImage");
            LPSS_F1_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS_F1_Disable.Location = new System.Drawing.Point(3, 30);
            LPSS_F1_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS_F1_Disable.Name = "LPSS_F1_Disable";
            LPSS_F1_Disable.Size = new System.Drawing.Size(112, 17);
            LPSS_F1_Disable.TabIndex = 1;
            LPSS_F1_Disable.Tag = "0";
            LPSS_F1_Disable.Text = "LPSS_F1_Disable";
            LPSS_F1_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS_F2_Disable
            // 
            LPSS_F2_Disable.AutoSize = true;
            LPSS_F2_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS_F2_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS_F2_Disable.BackgroundImage");
            LPSS_F2_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS_F2_Disable.Location = new System.Drawing.Point(3, 55);
            LPSS_F2_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS_F2_Disable.Name = "LPSS_F2_Disable";
            LPSS_F2_Disable.Size = new System.Drawing.Size(112, 17);
            LPSS_F2_Disable.TabIndex = 2;
            LPSS_F2_Disable.Tag = "3";
            LPSS_F2_Disable.Text = "LPSS_F2_Disable";
            LPSS_F2_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS_F3_Disable
            // 
            LPSS_F3_Disable.AutoSize = true;
            LPSS_F3_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS_F3_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS_F3_Disable.BackgroundImage");
            LPSS_F3_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS_F3_Disable.Location = new System.Drawing.Point(3, 80);
            LPSS_F3_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS_F3_Disable.Name = "LPSS_F3_Disable";
            LPSS_F3_Disable.Size = new System.Drawing.Size(112, 17);
            LPSS_F3_Disable.TabIndex = 3;
            LPSS_F3_Disable.Tag = "3";
            LPSS_F3_Disable.Text = "LPSS_F3_Disable";
            LPSS_F3_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS_F4_Disable
            // 
            LPSS_F4_Disable.AutoSize = true;
            LPSS_F4_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS_F4_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS_F4_Disable.BackgroundImage");
            LPSS_F4_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS_F4_Disable.Location = new System.Drawing.Point(3, 105);
            LPSS_F4_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS_F4_Disable.Name = "LPSS_F4_Disable";
            LPSS_F4_Disable.Size = new System.Drawing.Size(112, 17);
            LPSS_F4_Disable.TabIndex = 4;
            LPSS_F4_Disable.Tag = "3";
            LPSS_F4_Disable.Text = "LPSS_F4_Disable";
            LPSS_F4_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS_F5_Disable
            // 
            LPSS_F5_Disable.AutoSize = true;
            LPSS_F5_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS_F5_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS_F5_Disable.BackgroundImage");
            LPSS_F5_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS_F5_Disable.Location = new System.Drawing.Point(3, 130);
            LPSS_F5_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS_F5_Disable.Name = "LPSS_F5_Disable";
            LPSS_F5_Disable.Size = new System.Drawing.Size(112, 17);
            LPSS_F5_Disable.TabIndex = 5;
            LPSS_F5_Disable.Tag = "3";
            LPSS_F5_Disable.Text = "LPSS_F5_Disable";
            LPSS_F5_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F0_Disable
            // 
            LPSS2_F0_Disable.AutoSize = true;
            LPSS2_F0_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F0_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F0_Disable.BackgroundImage");
            LPSS2_F0_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F0_Disable.Location = new System.Drawing.Point(3, 155);
            LPSS2_F0_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F0_Disable.Name = "LPSS2_F0_Disable";
            LPSS2_F0_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F0_Disable.TabIndex = 6;
            LPSS2_F0_Disable.Tag = "3";
            LPSS2_F0_Disable.Text = "LPSS2_F0_Disable";
            LPSS2_F0_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F1_Disable
            // 
            LPSS2_F1_Disable.AutoSize = true;
            LPSS2_F1_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F1_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F1_Disable.BackgroundImage");
            LPSS2_F1_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F1_Disable.Location = new System.Drawing.Point(3, 180);
            LPSS2_F1_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F1_Disable.Name = "LPSS2_F1_Disable";
            LPSS2_F1_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F1_Disable.TabIndex = 7;
            LPSS2_F1_Disable.Tag = "3";
            LPSS2_F1_Disable.Text = "LPSS2_F1_Disable";
            LPSS2_F1_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F2_Disable
            // 
            LPSS2_F2_Disable.AutoSize = true;
            LPSS2_F2_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F2_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F2_Disable.BackgroundImage");
            LPSS2_F2_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F2_Disable.Location = new System.Drawing.Point(3, 205);
            LPSS2_F2_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F2_Disable.Name = "LPSS2_F2_Disable";
            LPSS2_F2_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F2_Disable.TabIndex = 8;
            LPSS2_F2_Disable.Tag = "3";
            LPSS2_F2_Disable.Text = "LPSS2_F2_Disable";
            LPSS2_F2_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F3_Disable
            // 
            LPSS2_F3_Disable.AutoSize = true;
            LPSS2_F3_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F3_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F3_Disable.BackgroundImage");
            LPSS2_F3_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F3_Disable.Location = new System.Drawing.Point(3, 230);
            LPSS2_F3_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F3_Disable.Name = "LPSS2_F3_Disable";
            LPSS2_F3_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F3_Disable.TabIndex = 9;
            LPSS2_F3_Disable.Tag = "3";
            LPSS2_F3_Disable.Text = "LPSS2_F3_Disable";
            LPSS2_F3_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F4_Disable
            // 
            LPSS2_F4_Disable.AutoSize = true;
            LPSS2_F4_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F4_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F4_Disable.BackgroundImage");
            LPSS2_F4_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F4_Disable.Location = new System.Drawing.Point(3, 255);
            LPSS2_F4_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F4_Disable.Name = "LPSS2_F4_Disable";
            LPSS2_F4_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F4_Disable.TabIndex = 10;
            LPSS2_F4_Disable.Tag = "3";
            LPSS2_F4_Disable.Text = "LPSS2_F4_Disable";
            LPSS2_F4_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F5_Disable
            // 
            LPSS2_F5_Disable.AutoSize = true;
            LPSS2_F5_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F5_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F5_Disable.BackgroundImage");
            LPSS2_F5_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F5_Disable.Location = new System.Drawing.Point(3, 280);
            LPSS2_F5_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F5_Disable.Name = "LPSS2_F5_Disable";
            LPSS2_F5_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F5_Disable.TabIndex = 11;
            LPSS2_F5_Disable.Tag = "3";
            LPSS2_F5_Disable.Text = "LPSS2_F5_Disable";
            LPSS2_F5_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F6_Disable
            // 
            LPSS2_F6_Disable.AutoSize = true;
            LPSS2_F6_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F6_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F6_Disable.BackgroundImage");
            LPSS2_F6_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F6_Disable.Location = new System.Drawing.Point(3, 305);
            LPSS2_F6_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F6_Disable.Name = "LPSS2_F6_Disable";
            LPSS2_F6_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F6_Disable.TabIndex = 12;
            LPSS2_F6_Disable.Tag = "3";
            LPSS2_F6_Disable.Text = "LPSS2_F6_Disable";
            LPSS2_F6_Disable.UseVisualStyleBackColor = false;
            // 
            // LPSS2_F7_Disable
            // 
            LPSS2_F7_Disable.AutoSize = true;
            LPSS2_F7_Disable.BackColor = System.Drawing.Color.Transparent;
            LPSS2_F7_Disable.BackgroundImage = (System.Drawing.Image)resources.GetObject("LPSS2_F7_Disable.BackgroundImage");
            LPSS2_F7_Disable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            LPSS2_F7_Disable.Location = new System.Drawing.Point(3, 330);
            LPSS2_F7_Disable.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            LPSS2_F7_Disable.Name = "LPSS2_F7_Disable";
            LPSS2_F7_Disable.Size = new System.Drawing.Size(118, 17);
            LPSS2_F7_Disable.TabIndex = 13;
            LPSS2_F7_Disable.Tag = "3";
            LPSS2_F7_Disable.Text = "LPSS2_F7_Disable";
            LPSS2_F7_Disable.UseVisualStyleBackColor = false;
            // 
            // btnOK
            // 
            btnOK.BackColor = System.Drawing.Color.Transparent;
            btnOK.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnOK.BackgroundImage");
            btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            btnOK.Location = new System.Drawing.Point(196, 406);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // innerPane1
            // 
            innerPane1.BackColor = System.Drawing.Color.Transparent;
            innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            innerPane1.Controls.Add(flowLayoutPanel1);
            innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            innerPane1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            innerPane1.Location = new System.Drawing.Point(13, 12);
            innerPane1.Name = "innerPane1";
            innerPane1.RoundCorners = 5;
            innerPane1.Size = new System.Drawing.Size(455, 388);
            innerPane1.TabIndex = 2;
            // 
            // Override_Test_Disabled_LPC
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(480, 441);
            Controls.Add(innerPane1);
            Controls.Add(btnOK);
            DoubleBuffered = true;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Override_Test_Disabled_LPC";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Disabled LPC Functions";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(Override_Test_Disabled_LPC_FormClosing);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            innerPane1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
