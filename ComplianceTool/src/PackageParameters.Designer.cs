namespace ComplianceTool
{
    partial class PackageParameters
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PackageParameters));
            System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.ButtonCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ButtonOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ButtonNewParameter = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ButtonDeleteParameter = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.amT_DataGridView1 = new AMT_SW_GUI.AMT_DataGridView(this.components);
            this.ColumnPara = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnOriginalName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LoadDefault = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.SearchParameter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.amT_DataGridView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.BackgroundImage")));
            this.ButtonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatAppearance.BorderSize = 0;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ButtonCancel.Location = new System.Drawing.Point(707, 593);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 1;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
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
            this.ButtonOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ButtonOK.Location = new System.Drawing.Point(612, 593);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.ButtonOK.TabIndex = 2;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonNewParameter
            // 
            this.ButtonNewParameter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonNewParameter.BackColor = System.Drawing.Color.Transparent;
            this.ButtonNewParameter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonNewParameter.BackgroundImage")));
            this.ButtonNewParameter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ButtonNewParameter.FlatAppearance.BorderSize = 0;
            this.ButtonNewParameter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonNewParameter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonNewParameter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonNewParameter.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ButtonNewParameter.Location = new System.Drawing.Point(14, 593);
            this.ButtonNewParameter.Name = "ButtonNewParameter";
            this.ButtonNewParameter.Size = new System.Drawing.Size(108, 23);
            this.ButtonNewParameter.TabIndex = 6;
            this.ButtonNewParameter.Text = "New parameter";
            this.ButtonNewParameter.UseVisualStyleBackColor = true;
            this.ButtonNewParameter.Click += new System.EventHandler(this.ButtonNewParameter_Click);
            // 
            // ButtonDeleteParameter
            // 
            this.ButtonDeleteParameter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonDeleteParameter.BackColor = System.Drawing.Color.Transparent;
            this.ButtonDeleteParameter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonDeleteParameter.BackgroundImage")));
            this.ButtonDeleteParameter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ButtonDeleteParameter.FlatAppearance.BorderSize = 0;
            this.ButtonDeleteParameter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonDeleteParameter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonDeleteParameter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonDeleteParameter.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ButtonDeleteParameter.Location = new System.Drawing.Point(128, 593);
            this.ButtonDeleteParameter.Name = "ButtonDeleteParameter";
            this.ButtonDeleteParameter.Size = new System.Drawing.Size(108, 23);
            this.ButtonDeleteParameter.TabIndex = 8;
            this.ButtonDeleteParameter.Text = "Delete parameter";
            this.ButtonDeleteParameter.UseVisualStyleBackColor = true;
            this.ButtonDeleteParameter.Click += new System.EventHandler(this.ButtonDeleteParameter_Click);
            // 
            // amT_DataGridView1
            // 
            this.amT_DataGridView1.AllowUserToAddRows = false;
            this.amT_DataGridView1.AllowUserToDeleteRows = false;
            this.amT_DataGridView1.AllowUserToResizeRows = false;
            this.amT_DataGridView1.AlternatingBackColor = System.Drawing.Color.FromArgb(249, 251, 254);
            alternatingCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            alternatingCellStyle.BackColor = System.Drawing.Color.FromArgb(249, 251, 254);
            alternatingCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            alternatingCellStyle.ForeColor = System.Drawing.Color.FromArgb(74, 138, 149);
            alternatingCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(221, 232, 234);
            alternatingCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(29, 82, 134);
            alternatingCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.amT_DataGridView1.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.amT_DataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.amT_DataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.amT_DataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.amT_DataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.amT_DataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.amT_DataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.amT_DataGridView1.CellForeColor = System.Drawing.Color.FromArgb(74, 138, 149);
            this.amT_DataGridView1.ChangeColorOnLoseFocus = false;
            this.amT_DataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.Color.Silver;
            headerCellStyle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            headerCellStyle.ForeColor = System.Drawing.Color.Black;
            headerCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(221, 232, 234);
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.amT_DataGridView1.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.amT_DataGridView1.ColumnHeadersHeight = 20;
            this.amT_DataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.amT_DataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnPara,
            this.ColumnVal,
            this.ColumnType,
            this.ColumnDescription,
            this.ColumnOriginalName});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(74, 138, 149);
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(242, 235, 221);
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.amT_DataGridView1.DefaultCellStyle = defaultCellStyle;
            this.amT_DataGridView1.DockOverride = System.Windows.Forms.DockStyle.None;
            this.amT_DataGridView1.DrawBorder = false;
            this.amT_DataGridView1.EnableHeadersVisualStyles = false;
            this.amT_DataGridView1.GridColor = System.Drawing.Color.DarkGray;
            this.amT_DataGridView1.Location = new System.Drawing.Point(13, 47);
            this.amT_DataGridView1.MinimumSize = new System.Drawing.Size(386, 280);
            this.amT_DataGridView1.MultiSelectOverride = true;
            this.amT_DataGridView1.Name = "amT_DataGridView1";
            this.amT_DataGridView1.ReadOnlyOverride = false;
            this.amT_DataGridView1.RoundedCorners = false;
            this.amT_DataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            rowHeaderCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomLeft;
            rowHeaderCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.amT_DataGridView1.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.amT_DataGridView1.RowHeadersVisible = false;
            this.amT_DataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.amT_DataGridView1.RowsDefaultCellStyle = defaultCellStyle;
            this.amT_DataGridView1.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.amT_DataGridView1.RowTemplate.Height = 18;
            this.amT_DataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.amT_DataGridView1.SelectedRowColor = System.Drawing.Color.FromArgb(221, 232, 234);
            this.amT_DataGridView1.SelectedRowTextColor = System.Drawing.Color.FromArgb(29, 82, 134);
            this.amT_DataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.amT_DataGridView1.ShowRowErrors = false;
            this.amT_DataGridView1.Size = new System.Drawing.Size(773, 540);
            this.amT_DataGridView1.StandardTab = true;
            this.amT_DataGridView1.TabIndex = 1;
            this.amT_DataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.amT_DataGridView1_CellEndEdit);
            this.amT_DataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.amT_DataGridView1_CellValidating);
            this.amT_DataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.amT_DataGridView1_CellValueChanged);
            this.amT_DataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.amT_DataGridView1_CurrentCellDirtyStateChanged);
            this.amT_DataGridView1.Paint += new System.Windows.Forms.PaintEventHandler(this.amT_DataGridView1_Paint);
            this.amT_DataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.amT_DataGridView1_KeyDown);
            // 
            // ColumnPara
            // 
            this.ColumnPara.FillWeight = 64.74667F;
            this.ColumnPara.HeaderText = "Parameter";
            this.ColumnPara.MinimumWidth = 200;
            this.ColumnPara.Name = "ColumnPara";
            this.ColumnPara.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnVal
            // 
            this.ColumnVal.FillWeight = 35.61287F;
            this.ColumnVal.HeaderText = "Value";
            this.ColumnVal.MinimumWidth = 100;
            this.ColumnVal.Name = "ColumnVal";
            this.ColumnVal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnType
            // 
            this.ColumnType.HeaderText = "Type";
            this.ColumnType.Name = "ColumnType";
            // 
            // ColumnDescription
            // 
            this.ColumnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnDescription.FillWeight = 133.4983F;
            this.ColumnDescription.HeaderText = "Description";
            this.ColumnDescription.MinimumWidth = 360;
            this.ColumnDescription.Name = "ColumnDescription";
            this.ColumnDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnOriginalName
            // 
            this.ColumnOriginalName.HeaderText = "Original Name";
            this.ColumnOriginalName.Name = "ColumnOriginalName";
            this.ColumnOriginalName.Visible = false;
            // 
            // LoadDefault
            // 
            this.LoadDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LoadDefault.BackColor = System.Drawing.Color.Transparent;
            this.LoadDefault.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("LoadDefault.BackgroundImage")));
            this.LoadDefault.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.LoadDefault.FlatAppearance.BorderSize = 0;
            this.LoadDefault.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.LoadDefault.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.LoadDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LoadDefault.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.LoadDefault.Location = new System.Drawing.Point(498, 593);
            this.LoadDefault.Name = "LoadDefault";
            this.LoadDefault.Size = new System.Drawing.Size(93, 23);
            this.LoadDefault.TabIndex = 12;
            this.LoadDefault.Text = "Load Defaults";
            this.LoadDefault.UseVisualStyleBackColor = true;
            this.LoadDefault.Click += new System.EventHandler(this.LoadDefault_Click);
            // 
            // SearchParameter
            // 
            this.SearchParameter.Location = new System.Drawing.Point(118, 5);
            this.SearchParameter.Name = "SearchParameter";
            this.SearchParameter.Size = new System.Drawing.Size(125, 20);
            this.SearchParameter.TabIndex = 15;
            this.SearchParameter.TextChanged += new System.EventHandler(this.SearchParameter_TextChanged);
            this.SearchParameter.Enter += new System.EventHandler(this.SearchParameter_Enter);
            this.SearchParameter.Leave += new System.EventHandler(this.SearchParameter_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label1.Location = new System.Drawing.Point(0, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 17);
            this.label1.TabIndex = 15;
            this.label1.Text = "Parameter Search";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.SearchParameter);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(15, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(255, 27);
            this.panel1.TabIndex = 16;
            // 
            // PackageParameters
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(794, 628);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.LoadDefault);
            this.Controls.Add(this.amT_DataGridView1);
            this.Controls.Add(this.ButtonDeleteParameter);
            this.Controls.Add(this.ButtonNewParameter);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.HelpButton = false;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(400, 420);
            this.Name = "PackageParameters";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Package Parameters";
            this.Load += new System.EventHandler(this.PackagelParameters_Load);
            this.Shown += new System.EventHandler(this.PackageParameters_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.amT_DataGridView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private AMT_SW_GUI.AMT_OuterButton ButtonCancel;
        private AMT_SW_GUI.AMT_OuterButton ButtonOK;
        private AMT_SW_GUI.AMT_OuterButton ButtonNewParameter;
        private AMT_SW_GUI.AMT_OuterButton ButtonDeleteParameter;
        private AMT_SW_GUI.AMT_DataGridView amT_DataGridView1;
        private AMT_SW_GUI.AMT_OuterButton LoadDefault;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPara;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnVal;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnOriginalName;
        private System.Windows.Forms.TextBox SearchParameter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
    }
}
