/*
 * A header-and-body frame control: a 34-pixel header bar with a 16x16 icon and bold title sits
 * above a body area edged by one-pixel lines. The header has stretched left-cap, center and
 * right-cap images. Callers set the title and icon through the two public methods and can place
 * content in the public body panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComplianceTool
{
    public class InnerGrid : UserControl
    {
        public InnerGrid()
        {
            // Must run before either public method, since both use controls created here.
            InitializeComponent();
        }

        public void ChangeHeaderLabelText(string txt)
        {
            // The label is AutoSize, so its width follows the text length.
            HeaderLbl.Text = txt;
        }

        public void ChangeHeaderImage(Image img)
        {
            pictureBoxHeaderImage.Image = img;
        }

        private void panel11_Paint(object sender, PaintEventArgs e)
        {
            
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel5_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel12_Paint(object sender, PaintEventArgs e)
        {

        }

        private void InnerGrid_Load(object sender, EventArgs e)
        {
        }

        private void amT_Lable1_Click(object sender, EventArgs e)
        {

        }

        #region Designer stuff

        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.Panel panel5;
        System.Windows.Forms.Label HeaderLbl;
        System.Windows.Forms.Panel panel4;
        System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Public so outside code can add content to the area inside the one-pixel borders.
        /// </summary>
        public System.Windows.Forms.Panel panel12;
        System.Windows.Forms.Panel panel11;
        System.Windows.Forms.Panel panel10;
        System.Windows.Forms.Panel panel3;
        System.Windows.Forms.PictureBox pictureBoxHeaderImage;
        private System.ComponentModel.IContainer components;

        
        /// <summary>
        /// Controls added last dock first. So panel1 takes the top 34 pixels before panel12 fills
        /// the rest, and panel2 and panel4 take their 6-pixel edges before panel5 fills the middle.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            panel1 = new System.Windows.Forms.Panel();
            panel5 = new System.Windows.Forms.Panel();
            this.pictureBoxHeaderImage = new System.Windows.Forms.PictureBox();
            this.HeaderLbl = new System.Windows.Forms.Label();
            panel4 = new System.Windows.Forms.Panel();
            panel2 = new System.Windows.Forms.Panel();
            panel12 = new System.Windows.Forms.Panel();
            panel11 = new System.Windows.Forms.Panel();
            panel10 = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();

            panel1.SuspendLayout();
            panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeaderImage)).BeginInit();
            panel12.SuspendLayout();
            this.SuspendLayout();

            //
            // panel1
            //
            panel1.Controls.Add(panel5);
            panel1.Controls.Add(panel4);
            panel1.Controls.Add(panel2);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(676, 34);
            panel1.TabIndex = 3;
            // 
            // panel5
            // 
            panel5.BackgroundImage = global::ComplianceTool.Properties.Resources.table_header_center;
            panel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel5.Controls.Add(this.pictureBoxHeaderImage);
            panel5.Controls.Add(this.HeaderLbl);
            panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            panel5.Location = new System.Drawing.Point(6, 0);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(664, 34);
            panel5.TabIndex = 2;
            panel5.Paint += new System.Windows.Forms.PaintEventHandler(this.panel5_Paint);
            // 
            // pictureBoxHeaderImage
            // 
            this.pictureBoxHeaderImage.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxHeaderImage.Location = new System.Drawing.Point(6, 9);
            this.pictureBoxHeaderImage.Name = "pictureBoxHeaderImage";
            this.pictureBoxHeaderImage.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHeaderImage.TabIndex = 1;
            this.pictureBoxHeaderImage.TabStop = false;
            // 
            // HeaderLbl
            // 
            this.HeaderLbl.AutoSize = true;
            this.HeaderLbl.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.HeaderLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            this.HeaderLbl.Location = new System.Drawing.Point(25, 9);
            this.HeaderLbl.Name = "HeaderLbl";
            this.HeaderLbl.Size = new System.Drawing.Size(0, 18);
            this.HeaderLbl.TabIndex = 0;
            // 
            // panel4
            // 
            panel4.BackColor = System.Drawing.Color.Transparent;
            panel4.BackgroundImage = global::ComplianceTool.Properties.Resources.table_header_left;
            panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel4.Dock = System.Windows.Forms.DockStyle.Left;
            panel4.Location = new System.Drawing.Point(0, 0);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(6, 34);
            panel4.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.Transparent;
            panel2.BackgroundImage = global::ComplianceTool.Properties.Resources.table_header_right;
            panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel2.Dock = System.Windows.Forms.DockStyle.Right;
            panel2.Location = new System.Drawing.Point(670, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(6, 34);
            panel2.TabIndex = 0;
            panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            //
            // panel12
            // 
            panel12.BackColor = System.Drawing.Color.Transparent;
            panel12.Controls.Add(panel11);
            panel12.Controls.Add(panel10);
            panel12.Controls.Add(panel3);
            panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            panel12.Location = new System.Drawing.Point(0, 34);
            panel12.Name = "panel12";
            panel12.Size = new System.Drawing.Size(676, 417);
            panel12.TabIndex = 1;
            panel12.Paint += new System.Windows.Forms.PaintEventHandler(this.panel12_Paint);
            // 
            // panel11
            // 
            panel11.BackColor = System.Drawing.SystemColors.ControlText;
            panel11.BackgroundImage = global::ComplianceTool.Properties.Resources.table_blue_line;
            panel11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel11.Dock = System.Windows.Forms.DockStyle.Left;
            panel11.Location = new System.Drawing.Point(0, 0);
            panel11.Name = "panel11";
            panel11.Size = new System.Drawing.Size(1, 416);
            panel11.TabIndex = 8;
            // 
            // panel10
            // 
            panel10.BackColor = System.Drawing.SystemColors.ControlText;
            panel10.BackgroundImage = global::ComplianceTool.Properties.Resources.table_blue_line;
            panel10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel10.Dock = System.Windows.Forms.DockStyle.Right;
            panel10.Location = new System.Drawing.Point(675, 0);
            panel10.Name = "panel10";
            panel10.Size = new System.Drawing.Size(1, 416);
            panel10.TabIndex = 7;
            // 
            // panel3
            // 
            panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(165)))), ((int)(((byte)(195)))));
            panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel3.Location = new System.Drawing.Point(0, 416);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(676, 1);
            panel3.TabIndex = 11;
            // 
            // InnerGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(panel12);
            this.Controls.Add(panel1);
            this.Name = "InnerGrid";
            this.Size = new System.Drawing.Size(676, 451);
            this.Load += new System.EventHandler(this.InnerGrid_Load);
            panel1.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeaderImage)).EndInit();
            panel12.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #endregion
    }
}
