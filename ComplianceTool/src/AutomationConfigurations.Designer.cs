namespace ComplianceTool
{
    partial class AutomationConfigurations
    {
        private System.ComponentModel.IContainer components;
        private AMT_SW_GUI.AMT_OuterButton amT_OuterButton1;
        private AMT_SW_GUI.AMT_OuterButton ButtonOK;
        private AMT_SW_GUI.AMT_OuterButton ButtonCancel;
        private AMT_SW_GUI.AMT_DataGridView grdAutomationParamters;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSection;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPara;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnVal;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDescription;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnType;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationConfigurations));
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.amT_OuterButton1 = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ButtonOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ButtonCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.grdAutomationParamters = new AMT_SW_GUI.AMT_DataGridView(this.components);
            this.ColumnSection = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnPara = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdAutomationParamters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // amT_OuterButton1
            // 
            this.amT_OuterButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.amT_OuterButton1.BackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("amT_OuterButton1.BackgroundImage")));
            this.amT_OuterButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.amT_OuterButton1.CausesValidation = false;
            this.amT_OuterButton1.FlatAppearance.BorderSize = 0;
            this.amT_OuterButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.amT_OuterButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_OuterButton1.Location = new System.Drawing.Point(292, 334);
            this.amT_OuterButton1.Name = "amT_OuterButton1";
            this.amT_OuterButton1.Size = new System.Drawing.Size(101, 23);
            this.amT_OuterButton1.TabIndex = 12;
            this.amT_OuterButton1.Text = "Load Defaults";
            this.amT_OuterButton1.UseVisualStyleBackColor = true;
            this.amT_OuterButton1.Click += new System.EventHandler(this.LoadDefault_Click);
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOK.BackColor = System.Drawing.Color.Transparent;
            this.ButtonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonOK.BackgroundImage")));
            this.ButtonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.FlatAppearance.BorderSize = 0;
            this.ButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.ButtonOK.Location = new System.Drawing.Point(414, 334);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.ButtonOK.TabIndex = 14;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.BackgroundImage")));
            this.ButtonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ButtonCancel.CausesValidation = false;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatAppearance.BorderSize = 0;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.ButtonCancel.Location = new System.Drawing.Point(519, 334);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 13;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // grdAutomationParamters
            // 
            this.grdAutomationParamters.AllowUserToAddRows = false;
            this.grdAutomationParamters.AllowUserToDeleteRows = false;
            this.grdAutomationParamters.AllowUserToResizeRows = false;
            this.grdAutomationParamters.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(251)))), ((int)(((byte)(254)))));
            alternatingRowsStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            alternatingRowsStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(251)))), ((int)(((byte)(254)))));
            alternatingRowsStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            alternatingRowsStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            alternatingRowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            alternatingRowsStyle.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            alternatingRowsStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdAutomationParamters.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.grdAutomationParamters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAutomationParamters.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdAutomationParamters.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.grdAutomationParamters.BackgroundColor = System.Drawing.Color.White;
            this.grdAutomationParamters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdAutomationParamters.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.grdAutomationParamters.CellForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            this.grdAutomationParamters.ChangeColorOnLoseFocus = false;
            this.grdAutomationParamters.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.Color.Silver;
            columnHeadersStyle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            columnHeadersStyle.ForeColor = System.Drawing.Color.Black;
            columnHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdAutomationParamters.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.grdAutomationParamters.ColumnHeadersHeight = 20;
            this.grdAutomationParamters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdAutomationParamters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSection,
            this.ColumnPara,
            this.ColumnVal,
            this.ColumnDescription,
            this.ColumnType});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(235)))), ((int)(((byte)(221)))));
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdAutomationParamters.DefaultCellStyle = defaultCellStyle;
            this.grdAutomationParamters.DockOverride = System.Windows.Forms.DockStyle.None;
            this.grdAutomationParamters.DrawBorder = false;
            this.grdAutomationParamters.EnableHeadersVisualStyles = false;
            this.grdAutomationParamters.GridColor = System.Drawing.Color.DarkGray;
            this.grdAutomationParamters.Location = new System.Drawing.Point(14, 12);
            this.grdAutomationParamters.MultiSelectOverride = true;
            this.grdAutomationParamters.Name = "grdAutomationParamters";
            this.grdAutomationParamters.ReadOnlyOverride = false;
            this.grdAutomationParamters.RoundedCorners = false;
            this.grdAutomationParamters.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomLeft;
            rowHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdAutomationParamters.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.grdAutomationParamters.RowHeadersVisible = false;
            this.grdAutomationParamters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdAutomationParamters.RowsDefaultCellStyle = defaultCellStyle;
            this.grdAutomationParamters.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.grdAutomationParamters.RowTemplate.Height = 18;
            this.grdAutomationParamters.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.grdAutomationParamters.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            this.grdAutomationParamters.SelectedRowTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            this.grdAutomationParamters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdAutomationParamters.ShowRowErrors = false;
            this.grdAutomationParamters.Size = new System.Drawing.Size(580, 306);
            this.grdAutomationParamters.StandardTab = true;
            this.grdAutomationParamters.TabIndex = 15;
            this.grdAutomationParamters.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.autoDataGrid_DoubleClick);
            this.grdAutomationParamters.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.amT_DataGridView1_CellEndEdit);
            this.grdAutomationParamters.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.amT_DataGridView1_CellFormatting);
            this.grdAutomationParamters.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.amT_DataGridView1_CellPainting);
            this.grdAutomationParamters.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.amT_DataGridView1_CellValidating);
            this.grdAutomationParamters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.amT_DataGridView1_CellValueChanged);
            // 
            // ColumnSection
            // 
            this.ColumnSection.HeaderText = "Section";
            this.ColumnSection.Name = "ColumnSection";
            // 
            // ColumnPara
            // 
            this.ColumnPara.FillWeight = 72.65894F;
            this.ColumnPara.HeaderText = "Parameter";
            this.ColumnPara.MinimumWidth = 100;
            this.ColumnPara.Name = "ColumnPara";
            this.ColumnPara.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnVal
            // 
            this.ColumnVal.FillWeight = 0.1934264F;
            this.ColumnVal.HeaderText = "Value";
            this.ColumnVal.MinimumWidth = 50;
            this.ColumnVal.Name = "ColumnVal";
            this.ColumnVal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnDescription
            // 
            this.ColumnDescription.FillWeight = 41.94876F;
            this.ColumnDescription.HeaderText = "Description";
            this.ColumnDescription.MinimumWidth = 280;
            this.ColumnDescription.Name = "ColumnDescription";
            this.ColumnDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnType
            // 
            this.ColumnType.HeaderText = "Unit";
            this.ColumnType.Name = "ColumnType";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::ComplianceTool.Properties.Resources.corner_image1;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Location = new System.Drawing.Point(3, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(84, 99);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // AutomationConfigurations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(606, 369);
            this.Controls.Add(this.grdAutomationParamters);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.amT_OuterButton1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(399, 398);
            this.Name = "AutomationConfigurations";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Automation Configurations";
            this.Load += new System.EventHandler(this.AutomationParameters_Load);
            this.Shown += new System.EventHandler(this.PackageParameters_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.grdAutomationParamters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
