namespace TxeBlockUI
{
    partial class SystemInfoPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtTxeInfo;
        private AMT_SW_GUI.AMT_InnerButton btn_InfoRefresh;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemInfoPage));
            this.txtTxeInfo = new System.Windows.Forms.TextBox();
            this.btn_InfoRefresh = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.SuspendLayout();
            // 
            // txtTxeInfo
            // 
            this.txtTxeInfo.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.txtTxeInfo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.txtTxeInfo.ForeColor = System.Drawing.Color.FromArgb(29, 82, 134);
            this.txtTxeInfo.Location = new System.Drawing.Point(3, 3);
            this.txtTxeInfo.Multiline = true;
            this.txtTxeInfo.Name = "txtTxeInfo";
            this.txtTxeInfo.ReadOnly = true;
            this.txtTxeInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTxeInfo.Size = new System.Drawing.Size(317, 279);
            this.txtTxeInfo.TabIndex = 22;
            // 
            // btn_InfoRefresh
            // 
            this.btn_InfoRefresh.BackColor = System.Drawing.Color.White;
            this.btn_InfoRefresh.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_InfoRefresh.BackgroundImage")));
            this.btn_InfoRefresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_InfoRefresh.CanBeWide = false;
            this.btn_InfoRefresh.FlatAppearance.BorderSize = 0;
            this.btn_InfoRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btn_InfoRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btn_InfoRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_InfoRefresh.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btn_InfoRefresh.Location = new System.Drawing.Point(326, 3);
            this.btn_InfoRefresh.Name = "btn_InfoRefresh";
            this.btn_InfoRefresh.Size = new System.Drawing.Size(60, 23);
            this.btn_InfoRefresh.TabIndex = 24;
            this.btn_InfoRefresh.Text = "Refresh";
            this.btn_InfoRefresh.UseVisualStyleBackColor = true;
            this.btn_InfoRefresh.Click += new System.EventHandler(this.BtnInfoRefreshClick);
            // 
            // SystemInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_InfoRefresh);
            this.Controls.Add(this.txtTxeInfo);
            this.Name = "SystemInfoPage";
            this.Size = new System.Drawing.Size(454, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
