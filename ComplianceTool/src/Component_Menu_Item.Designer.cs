using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ComplianceTool
{
    public class Component_Menu_Item : MenuStrip
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public Component_Menu_Item()
            : base()
        {
            InitializeComponent();
        }

        internal Component_Menu_Item(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
            Renderer = new MyRenderer();
        }

        #region Windows designer generated form code
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.Transparent;
            ResumeLayout(false);
        }
        #endregion

        private class MyRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                base.OnRenderMenuItemBackground(e);

                // Draw item pressed
                if (e.Item.Pressed)
                {
                    e.Graphics.DrawImage(Properties.Resources.tab_on_left, e.ToolStrip.Location);
                    e.Graphics.DrawImage(Properties.Resources.tab_on_mid, new Rectangle(e.ToolStrip.Location.X + 1, e.ToolStrip.Location.Y, e.ToolStrip.Width, e.ToolStrip.Height));
                    e.Graphics.DrawImage(Properties.Resources.tab_on_right, e.ToolStrip.Location.X + e.Item.Size.Width - 1, e.ToolStrip.Location.Y);
                }

                // Draw item selected
                if (e.Item.Selected)
                {
                    if (!e.ToolStrip.IsDropDown)
                    {
                        e.Graphics.DrawImage(Properties.Resources.tab_on_left, e.ToolStrip.Location);
                        e.Graphics.DrawImage(Properties.Resources.tab_on_mid, new Rectangle(e.ToolStrip.Location.X + 1, e.ToolStrip.Location.Y, e.ToolStrip.Width, e.ToolStrip.Height));
                        e.Graphics.DrawImage(Properties.Resources.tab_on_right, e.ToolStrip.Location.X + e.Item.Size.Width - 1, e.ToolStrip.Location.Y);
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(Color.FromArgb(178, 211, 240)))
                        {
                            e.Graphics.FillRectangle(brush, new Rectangle(3, 1, e.Item.Width - 5, e.Item.Height - 2));

                            using (Pen p = new Pen(Color.FromArgb(34, 86, 137)))
                            {
                                e.Graphics.DrawRectangle(p, new Rectangle(2, 0, e.Item.Width - 4, e.Item.Height - 1));
                            }
                        }
                    }
                }
            }

            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                e.ArrowColor = Color.FromArgb(195, 210, 219);
                base.OnRenderArrow(e);
            }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                // Draw a border around the whole drop down
                if (e.ToolStrip.IsDropDown)
                {
                    using (Pen p = new Pen(Color.FromArgb(34, 86, 137)))
                    {
                        e.Graphics.DrawRectangle(p, e.AffectedBounds.X, e.AffectedBounds.Y, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1);
                    }

                    // A lighter vertical line across the top then bleeds into the
                    // gray area on the left
                    Color BeginColor = Color.FromArgb(195, 210, 219);
                    Color EndColour = Color.FromArgb(221, 232, 234);
                    Point A = new Point(e.AffectedBounds.X, e.AffectedBounds.Y + 1);
                    Point B = new Point(e.AffectedBounds.X + 25, e.AffectedBounds.Y + 1);
                    Point[] curvePoints = new Point[2];
                    curvePoints[0] = new Point(e.AffectedBounds.X, e.AffectedBounds.Y + 1);
                    curvePoints[1] = new Point(e.AffectedBounds.X + 24, e.AffectedBounds.Y + 1);

                    using (LinearGradientBrush brush = new LinearGradientBrush(A, B, BeginColor, EndColour))
                    {
                        using (Pen p = new Pen(brush))
                        {
                            e.Graphics.DrawCurve(p, curvePoints);
                        }
                    }
                }
            }

            protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
            {
                // Don't draw the outer border
                using (Brush brush = new SolidBrush(Color.White))
                {
                    e.Graphics.FillRectangle(brush, e.ImageRectangle);
                }

                // Draw the checkbox
                e.Graphics.DrawImage(e.Image, e.ImageRectangle);
            }

            protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
            {
                Color BeginColor = Color.FromArgb(195, 210, 219);
                Color EndColour = Color.FromArgb(221, 232, 234);

                Point A = new Point(e.AffectedBounds.X, e.AffectedBounds.Y);
                Point B = new Point(e.AffectedBounds.X + e.AffectedBounds.Width, e.AffectedBounds.Y);

                using (LinearGradientBrush brush = new LinearGradientBrush(A, B, BeginColor, EndColour))
                {
                    e.Graphics.FillRectangle(brush, e.AffectedBounds.X, e.AffectedBounds.Location.Y, e.AffectedBounds.Width, e.AffectedBounds.Height);
                }
            }
        }
    }
}
