namespace ConfigGuiUtils
{
    partial class LocalConnectivityRes
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalConnectivityRes));
			this.amT_OuterButton1 = new AMT_SW_GUI.AMT_OuterButton(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.version_res = new System.Windows.Forms.PictureBox();
			this.communicate_res = new System.Windows.Forms.PictureBox();
			this.lblVersionMatch = new System.Windows.Forms.Label();
			this.communication = new System.Windows.Forms.Label();
			this.lnlLANPing = new System.Windows.Forms.Label();
			this.pingLAN_res = new System.Windows.Forms.PictureBox();
			this.innerPane1 = new AMT_SW_GUI.InnerPane();
			this.lnlWLANPing = new System.Windows.Forms.Label();
			this.pingWLAN_res = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.version_res)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.communicate_res)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pingLAN_res)).BeginInit();
			this.innerPane1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pingWLAN_res)).BeginInit();
			this.SuspendLayout();
			// 
			// amT_OuterButton1
			// 
			this.amT_OuterButton1.BackColor = System.Drawing.Color.Transparent;
			this.amT_OuterButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_OuterButton1.BackgroundImage")));
			this.amT_OuterButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.amT_OuterButton1.FlatAppearance.BorderSize = 0;
			this.amT_OuterButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.amT_OuterButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.amT_OuterButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.amT_OuterButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
			this.amT_OuterButton1.Location = new System.Drawing.Point(126, 178);
			this.amT_OuterButton1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.amT_OuterButton1.Name = "amT_OuterButton1";
			this.amT_OuterButton1.Size = new System.Drawing.Size(87, 28);
			this.amT_OuterButton1.TabIndex = 5;
			this.amT_OuterButton1.Text = "OK";
			this.amT_OuterButton1.UseVisualStyleBackColor = true;
			this.amT_OuterButton1.Click += new System.EventHandler(this.AmTOuterButton1Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "success");
			this.imageList1.Images.SetKeyName(1, "failure");
			// 
			// version_res
			// 
			this.version_res.AccessibleName = "Local Agent version matches to PETS version";
			this.version_res.Location = new System.Drawing.Point(9, 103);
			this.version_res.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.version_res.Name = "version_res";
			this.version_res.Size = new System.Drawing.Size(21, 23);
			this.version_res.TabIndex = 20;
			this.version_res.TabStop = false;
			// 
			// communicate_res
			// 
			this.communicate_res.AccessibleName = "Verify communication with Local Agent";
			this.communicate_res.Location = new System.Drawing.Point(9, 66);
			this.communicate_res.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.communicate_res.Name = "communicate_res";
			this.communicate_res.Size = new System.Drawing.Size(21, 23);
			this.communicate_res.TabIndex = 19;
			this.communicate_res.TabStop = false;
			// 
			// lblVersionMatch
			// 
			this.lblVersionMatch.AutoSize = true;
			this.lblVersionMatch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
			this.lblVersionMatch.Location = new System.Drawing.Point(37, 103);
			this.lblVersionMatch.Name = "lblVersionMatch";
			this.lblVersionMatch.Size = new System.Drawing.Size(284, 17);
			this.lblVersionMatch.TabIndex = 18;
			this.lblVersionMatch.Text = "Local Agent version matches to PETS version";
			// 
			// communication
			// 
			this.communication.AutoSize = true;
			this.communication.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
			this.communication.Location = new System.Drawing.Point(37, 66);
			this.communication.Name = "communication";
			this.communication.Size = new System.Drawing.Size(244, 17);
			this.communication.TabIndex = 17;
			this.communication.Text = "Verify communication with Local Agent";
			// 
			// lnlLANPing
			// 
			this.lnlLANPing.AutoSize = true;
			this.lnlLANPing.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
			this.lnlLANPing.Location = new System.Drawing.Point(38, 30);
			this.lnlLANPing.Name = "lnlLANPing";
			this.lnlLANPing.Size = new System.Drawing.Size(178, 17);
			this.lnlLANPing.TabIndex = 16;
			this.lnlLANPing.Text = "Ping Local Agent Host - LAN";
			// 
			// pingLAN_res
			// 
			this.pingLAN_res.AccessibleName = "Ping Local Agent Host";
			this.pingLAN_res.Location = new System.Drawing.Point(9, 30);
			this.pingLAN_res.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pingLAN_res.Name = "pingLAN_res";
			this.pingLAN_res.Size = new System.Drawing.Size(21, 23);
			this.pingLAN_res.TabIndex = 15;
			this.pingLAN_res.TabStop = false;
			// 
			// innerPane1
			// 
			this.innerPane1.BackColor = System.Drawing.Color.Transparent;
			this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
			this.innerPane1.Controls.Add(this.lnlWLANPing);
			this.innerPane1.Controls.Add(this.pingWLAN_res);
			this.innerPane1.Controls.Add(this.version_res);
			this.innerPane1.Controls.Add(this.communicate_res);
			this.innerPane1.Controls.Add(this.lblVersionMatch);
			this.innerPane1.Controls.Add(this.communication);
			this.innerPane1.Controls.Add(this.lnlLANPing);
			this.innerPane1.Controls.Add(this.pingLAN_res);
			this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
			this.innerPane1.Location = new System.Drawing.Point(14, 22);
			this.innerPane1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.innerPane1.Name = "innerPane1";
			this.innerPane1.RoundCorners = 5;
			this.innerPane1.Size = new System.Drawing.Size(310, 149);
			this.innerPane1.TabIndex = 22;
			// 
			// lnlWLANPing
			// 
			this.lnlWLANPing.AutoSize = true;
			this.lnlWLANPing.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
			this.lnlWLANPing.Location = new System.Drawing.Point(38, 30);
			this.lnlWLANPing.Name = "lnlWLANPing";
			this.lnlWLANPing.Size = new System.Drawing.Size(192, 17);
			this.lnlWLANPing.TabIndex = 22;
			this.lnlWLANPing.Text = "Ping Local Agent Host - WLAN";
			// 
			// pingWLAN_res
			// 
			this.pingWLAN_res.AccessibleName = "Ping Local Agent Host";
			this.pingWLAN_res.Location = new System.Drawing.Point(9, 30);
			this.pingWLAN_res.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pingWLAN_res.Name = "pingWLAN_res";
			this.pingWLAN_res.Size = new System.Drawing.Size(21, 23);
			this.pingWLAN_res.TabIndex = 21;
			this.pingWLAN_res.TabStop = false;
			// 
			// LocalConnectivityRes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(339, 222);
			this.Controls.Add(this.innerPane1);
			this.Controls.Add(this.amT_OuterButton1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "LocalConnectivityRes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Local Agent Connectivity Results";
			((System.ComponentModel.ISupportInitialize)(this.version_res)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.communicate_res)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pingLAN_res)).EndInit();
			this.innerPane1.ResumeLayout(false);
			this.innerPane1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pingWLAN_res)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private AMT_SW_GUI.AMT_OuterButton amT_OuterButton1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.PictureBox version_res;
        private System.Windows.Forms.PictureBox communicate_res;
        private System.Windows.Forms.Label lblVersionMatch;
        private System.Windows.Forms.Label communication;
        private System.Windows.Forms.Label lnlLANPing;
        private System.Windows.Forms.PictureBox pingLAN_res;
        private System.Windows.Forms.Label lnlWLANPing;
        private System.Windows.Forms.PictureBox pingWLAN_res;
        private AMT_SW_GUI.InnerPane innerPane1;
    }
}
