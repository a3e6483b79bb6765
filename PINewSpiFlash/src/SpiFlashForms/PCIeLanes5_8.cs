/*
 * Asks how PCIe lanes 5-8 are laid out; on any closing, the checked option's tag, plus the Yes
 * answer when 1x4 is chosen, is appended to Answers for the caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PINewSpiFlash.SpiFlashForms
{
    public partial class PCIeLanes5_8 : Form
    {
        public ArrayList Answers { get; set; }

        public PCIeLanes5_8(string title)
        {
            InitializeComponent();
            Answers = new ArrayList();
            Text = title;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void rdb1X4_CheckedChanged(object sender, System.EventArgs e)
        {
            // The Yes/No panel applies only to the 1x4 layout.
            pnl1X4Reserved.Visible = rdb1X4.Checked;
        }

        private void PCIeLanes5_8_FormClosing(object sender, FormClosingEventArgs e)
        {
            // saving answers:
            var selected = -1;
            var rdbs = new List<AMT_SW_GUI.AMT_RadioButton> { rdb1X2_2X1, rdb1X4, rdb1X2_2X1_Mobile, rdb4x1 };
            foreach (var rdb in rdbs)
            {
                if (!rdb.Checked) continue;

                // Tags 0-3 are set in the designer; -1 remains if nothing is checked.
                selected = (int)rdb.Tag;
                break;
            }
            Answers.Add(selected);
            // Tag 0 is 1x4, giving Answers such as [0, true].
            if (selected == 0) Answers.Add(rdbReservedYes.Checked);
        }
    }
}
