/*
 * Asks which clock frequency the TPM on SPI uses, through three radio buttons. The constructor
 * sets the button labels from the LPH argument. The OK button only closes the form. Recording
 * happens in the closing handler, which turns the checked button's Tag into an int code and
 * appends it to Answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;

namespace PIPSS.PSSForms
{
    public class ClockFrequencyForTPM : Form
    {
        private IContainer components;
        private AMT_OuterButton btnOK;
        private InnerPane innerPane1;
        private FlowLayoutPanel flowLayoutPanel1;
        private AMT_Lable lblQuest1;
        private FlowLayoutPanel flowLayoutPanel2;
        private AMT_RadioButton rdb1X2_2X1;
        private AMT_RadioButton rdb1X4_4X1;
        private AMT_RadioButton rdb1X1;

        /// <summary>
        /// Starts empty in the constructor and grows by one boxed int per close, so callers read it
        /// after the dialog has closed.
        /// </summary>
        public ArrayList Answers
        {
            get;
            set;
        }

        public ClockFrequencyForTPM(string title, string LPH)
        {
            string text;
            // Must run first, because the label assignments below overwrite the texts the designer
            // sets.
            this.InitializeComponent();
            this.Answers = new ArrayList();
            text = LPH;
            // Only the labels change with LPH. The Tags stay 2, 1 and 0, so a recorded code names
            // the same button on either platform. A null LPH gets the second set of labels.
            if (text != null && text.Equals("TGL"))
            {
                this.rdb1X2_2X1.Text = "48MHz";
                this.rdb1X4_4X1.Text = "25MHz";
                this.rdb1X1.Text = "14MHz";
                return;
            }
            this.rdb1X2_2X1.Text = "48MHz";
            this.rdb1X4_4X1.Text = "30MHz";
            this.rdb1X1.Text = "17MHz";
        }

        /// <summary>
        /// Close raises FormClosing, which records the answer, so this handler stores nothing
        /// itself.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stays -1 when no button is checked. Otherwise the first checked button in this order
            // wins.
            int num = -1;
            // For example, if only the 30MHz or 25MHz button is checked, its Tag "1" gives 1.
            foreach (AMT_RadioButton amt_RadioButton in new List<AMT_RadioButton>
            {
                this.rdb1X1,
                this.rdb1X4_4X1,
                this.rdb1X2_2X1
            })
            {
                if (amt_RadioButton.Checked)
                {
                    // One Tag is an int (2) and the others are strings ("1", "0"). ToString lets
                    // both parse.
                    num = int.Parse(amt_RadioButton.Tag.ToString());
                    break;
                }
            }
            // One entry is appended each time the form closes, including a close from the title
            // bar.
            this.Answers.Add(num);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the Tags 2, "1" and "0" that the closing handler parses, and wires that handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClockFrequencyForTPM));
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuest1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdb1X2_2X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X4_4X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rdb1X1 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.innerPane1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            base.SuspendLayout();
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnOK.BackgroundImage");
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnOK.Location = new System.Drawing.Point(192, 149);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.Controls.Add(this.flowLayoutPanel1);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.innerPane1.Location = new System.Drawing.Point(12, 12);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(448, 131);
            this.innerPane1.TabIndex = 5;
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.lblQuest1);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(421, 114);
            this.flowLayoutPanel1.TabIndex = 0;
            this.lblQuest1.AutoSize = true;
            this.lblQuest1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblQuest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 177);
            this.lblQuest1.Image = (System.Drawing.Image)resources.GetObject("lblQuest1.Image");
            this.lblQuest1.Location = new System.Drawing.Point(5, 5);
            this.lblQuest1.Margin = new System.Windows.Forms.Padding(5);
            this.lblQuest1.Name = "lblQuest1";
            this.lblQuest1.Size = new System.Drawing.Size(313, 13);
            this.lblQuest1.TabIndex = 0;
            this.lblQuest1.Text = "What Clock Frequency is being used for TPM on SPI?";
            this.flowLayoutPanel2.Controls.Add(this.rdb1X2_2X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X4_4X1);
            this.flowLayoutPanel2.Controls.Add(this.rdb1X1);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(5, 28);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(414, 75);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            this.rdb1X2_2X1.AutoSize = true;
            this.rdb1X2_2X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X2_2X1.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb1X2_2X1.BackgroundImage");
            this.rdb1X2_2X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X2_2X1.Location = new System.Drawing.Point(3, 5);
            this.rdb1X2_2X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X2_2X1.Name = "rdb1X2_2X1";
            this.rdb1X2_2X1.Size = new System.Drawing.Size(59, 17);
            this.rdb1X2_2X1.TabIndex = 2;
            this.rdb1X2_2X1.TabStop = true;
            this.rdb1X2_2X1.Tag = 2;
            this.rdb1X2_2X1.Text = "48MHz";
            this.rdb1X2_2X1.UseVisualStyleBackColor = false;
            this.rdb1X4_4X1.AutoSize = true;
            this.rdb1X4_4X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X4_4X1.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb1X4_4X1.BackgroundImage");
            this.rdb1X4_4X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X4_4X1.Location = new System.Drawing.Point(3, 30);
            this.rdb1X4_4X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X4_4X1.Name = "rdb1X4_4X1";
            this.rdb1X4_4X1.Size = new System.Drawing.Size(59, 17);
            this.rdb1X4_4X1.TabIndex = 3;
            this.rdb1X4_4X1.TabStop = true;
            this.rdb1X4_4X1.Tag = "1";
            this.rdb1X4_4X1.Text = "30MHz";
            this.rdb1X4_4X1.UseVisualStyleBackColor = false;
            this.rdb1X1.AutoSize = true;
            this.rdb1X1.BackColor = System.Drawing.Color.Transparent;
            this.rdb1X1.BackgroundImage = (System.Drawing.Image)resources.GetObject("rdb1X1.BackgroundImage");
            this.rdb1X1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rdb1X1.Location = new System.Drawing.Point(3, 55);
            this.rdb1X1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rdb1X1.Name = "rdb1X1";
            this.rdb1X1.Size = new System.Drawing.Size(59, 17);
            this.rdb1X1.TabIndex = 4;
            this.rdb1X1.TabStop = true;
            this.rdb1X1.Tag = "0";
            this.rdb1X1.Text = "17MHz";
            this.rdb1X1.UseVisualStyleBackColor = false;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::PIPSS.Properties.Resources.background;
            base.ClientSize = new System.Drawing.Size(472, 178);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.innerPane1);
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ClockFrequencyForTPM";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ClockFrequencyForTPM";
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.innerPane1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
