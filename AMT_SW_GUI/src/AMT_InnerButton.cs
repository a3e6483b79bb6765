using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A button placed inside a pane. Unless CanBeWide is set, it keeps the width it was given
    /// and does not grow with its text.
    /// </summary>
    public class AMT_InnerButton : Button
    {
        public AMT_InnerButton()
        {
        }

        public AMT_InnerButton(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>When true, the button widens to fit its text.</summary>
        [DefaultValue(true)]
        public bool CanBeWide { get; set; } = true;

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            if (CanBeWide)
            {
                int needed = TextRenderer.MeasureText(Text ?? string.Empty, Font).Width + Padding.Horizontal + 16;
                if (needed > Width)
                {
                    Width = needed;
                }
            }
        }
    }
}
