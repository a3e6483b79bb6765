using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A data grid in the program's colours. The colour properties map onto the grid's cell styles;
    /// the *Override properties set the grid's own Dock, MultiSelect and ReadOnly.
    /// </summary>
    public class AMT_DataGridView : DataGridView
    {
        private Color _selectedRowColor = SystemColors.Highlight;

        public AMT_DataGridView()
        {
        }

        public AMT_DataGridView(IContainer container) : this()
        {
            container.Add(this);
        }

        public Color AlternatingBackColor
        {
            get { return AlternatingRowsDefaultCellStyle.BackColor; }
            set { AlternatingRowsDefaultCellStyle.BackColor = value; }
        }

        public Color CellForeColor
        {
            get { return DefaultCellStyle.ForeColor; }
            set { DefaultCellStyle.ForeColor = value; }
        }

        public Color SelectedRowColor
        {
            get { return _selectedRowColor; }
            set { _selectedRowColor = value; DefaultCellStyle.SelectionBackColor = value; }
        }

        public Color SelectedRowTextColor
        {
            get { return DefaultCellStyle.SelectionForeColor; }
            set { DefaultCellStyle.SelectionForeColor = value; }
        }

        /// <summary>When true, the selected rows turn grey while the grid has no focus.</summary>
        public bool ChangeColorOnLoseFocus { get; set; }

        /// <summary>When false, the grid is drawn without a border.</summary>
        public bool DrawBorder
        {
            get { return BorderStyle != BorderStyle.None; }
            set { BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        /// <summary>When true, the grid's border is drawn with rounded corners.</summary>
        public bool RoundedCorners { get; set; }

        public DockStyle DockOverride
        {
            get { return Dock; }
            set { Dock = value; }
        }

        public bool MultiSelectOverride
        {
            get { return MultiSelect; }
            set { MultiSelect = value; }
        }

        public bool ReadOnlyOverride
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            DefaultCellStyle.SelectionBackColor = _selectedRowColor;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (ChangeColorOnLoseFocus)
            {
                DefaultCellStyle.SelectionBackColor = SystemColors.ControlDark;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (RoundedCorners && BorderStyle != BorderStyle.None)
            {
                using (var path = InnerPane.RoundedRectangle(new Rectangle(0, 0, Width - 1, Height - 1), 5))
                using (var pen = new Pen(GridColor))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
        }
    }
}
