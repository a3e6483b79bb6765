using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A tab control whose tabs are drawn flat, with a top-to-bottom gradient and a border,
    /// in one set of colours for the selected tab and another for the others
    /// (when DrawMode is OwnerDrawFixed).
    /// </summary>
    public class AMTFlatTabControl : TabControl
    {
        public Color ActiveTabBorderColor { get; set; } = Color.FromArgb(84, 143, 195);
        public Color ActiveTabTopColor { get; set; } = Color.FromArgb(250, 249, 249);
        public Color ActiveTabBottomColor { get; set; } = Color.FromArgb(250, 249, 249);
        public Color InactiveTabBorderColor { get; set; } = Color.Empty;
        public Color InactiveTabTopColor { get; set; } = Color.FromArgb(152, 187, 214);
        public Color InactiveTabBottomColor { get; set; } = Color.FromArgb(102, 151, 188);
        public Color BackgroundColor { get; set; } = Color.White;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            bool active = e.Index == SelectedIndex;
            Rectangle rect = e.Bounds;
            using (var back = new SolidBrush(BackgroundColor))
            {
                e.Graphics.FillRectangle(back, rect);
            }
            Color top = active ? ActiveTabTopColor : InactiveTabTopColor;
            Color bottom = active ? ActiveTabBottomColor : InactiveTabBottomColor;
            Color border = active ? ActiveTabBorderColor : InactiveTabBorderColor;
            if (rect.Width > 0 && rect.Height > 0)
            {
                using (var brush = new LinearGradientBrush(rect, top, bottom, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            if (border != Color.Empty)
            {
                using (var pen = new Pen(border))
                {
                    e.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, rect,
                active ? Color.Black : Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
