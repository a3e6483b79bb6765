using System.Collections.Generic;

namespace PIPSS.PSSForms
{
    ///<summary>
    /// Asks how the lanes of a PCIe controller are split and whether they are reversed: Answers
    /// holds the index of the split (1x4, 2x2, 1x2 + 2x1, 4x1), or -1, then 1 when the lanes are
    /// reversed, else 0.
    ///</summary>
    public class PCIeLanes : PSSForm
    {
        private readonly AMT_SW_GUI.AMT_CheckBox _reversed = new AMT_SW_GUI.AMT_CheckBox { Text = "The lanes are reversed (requires schematic/layout review)", AutoSize = true };

        public string LPH { get; set; }

        public PCIeLanes(string title, string question, string lph)
            : base(title, question, new List<string> { "1x4 – one 4 lane PCIe* Port", "2x2 – two 2 lane PCIe* Port", "1x2, 2x1- One 2 lane PCIe* Port, Two 1 lane PCIe* Port", "4x1 – four 1 lane PCIe* Ports" })
        {
            LPH = lph;
            Panel.Controls.Add(_reversed);
            Panel.Controls.SetChildIndex(_reversed, Panel.Controls.Count - 2);
        }

        public bool Reversed
        {
            get { return _reversed.Checked; }
            set { _reversed.Checked = value; }
        }

        protected override void AddAnswers()
        {
            base.AddAnswers();
            Answers.Add(Reversed ? 1 : 0);
        }
    }
}
