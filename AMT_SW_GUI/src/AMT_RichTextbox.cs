using System.ComponentModel;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A rich text box. In label mode it shows text only: it cannot be focused by tab and shows
    /// the plain arrow cursor.
    /// </summary>
    public class AMT_RichTextbox : RichTextBox
    {
        private bool _labelMode;

        public AMT_RichTextbox()
        {
        }

        public AMT_RichTextbox(IContainer container) : this()
        {
            container.Add(this);
        }

        public LineSpacingRule LineSpacing { get; set; } = LineSpacingRule.auto;

        public bool LabelMode
        {
            get { return _labelMode; }
            set
            {
                _labelMode = value;
                TabStop = !value;
                Cursor = value ? Cursors.Default : Cursors.IBeam;
            }
        }
    }
}
