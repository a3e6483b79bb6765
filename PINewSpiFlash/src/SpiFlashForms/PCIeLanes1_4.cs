/*
 * Asks how PCIe lanes 1-4 are split and records the choice when the form closes, by OK or
 * otherwise. Only the 1x4 choice shows the lane-reversal question.
 */
using System.Collections;
using System.Windows.Forms;

namespace PINewSpiFlash.SpiFlashForms
{
    public partial class PCIeLanes1_4 : Form
    {
        public ArrayList Answers { get; set; }

        public PCIeLanes1_4(string title)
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
            pnl1X4Reserved.Visible = rdb1X4.Checked;
        }

        private void PCIeLanes1_4_FormClosing(object sender, FormClosingEventArgs e)
        {
            int mode = -1;
            var rdbArray = new System.Collections.Generic.List<AMT_SW_GUI.AMT_RadioButton>();
            rdbArray.Add(this.rdb1X2_2X1);
            rdbArray.Add(this.rdb1X4);
            rdbArray.Add(this.rdb2X2);
            rdbArray.Add(this.rdb4x1);
            foreach (var item in rdbArray)
            {
                if (item.Checked)
                {
                    // Designer tags: 1x4 is 0, 2x2 is 1, 1x2/2x1 is 2, 4x1 is 3. Mode stays -1 if
                    // none is checked.
                    mode = (int)item.Tag;
                    break;
                }
            }
            Answers.Add(mode);
            // Only 1x4 adds a second entry, true when lane 1 is marked reversed.
            if (mode == 0)
            {
                Answers.Add(rdbReservedYes.Checked);
            }

        }
    }
}
