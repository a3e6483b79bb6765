/*
 * Dialog that asks for the boot BIOS block size with radio buttons; however it is closed, it
 * records the checked option's tag in Answers for the caller to read afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PINewSpiFlash.SpiFlashForms
{
    public partial class BiosBlockSize : Form
    {
        public ArrayList Answers { get; set; }

        public BiosBlockSize(String title)
        {
            InitializeComponent();
            Answers = new ArrayList();
            this.Text = title;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BiosBlockSize_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stays -1 when no button is checked, and that -1 is still appended.
            int SelectedValue = -1;
            List<AMT_SW_GUI.AMT_RadioButton> RadioButtons = new List<AMT_SW_GUI.AMT_RadioButton>();
            RadioButtons.Add(rdb1X2_2X1);
            RadioButtons.Add(rdb1X4);
            RadioButtons.Add(rdb2X2);
            RadioButtons.Add(rdb1X4_4X1);
            RadioButtons.Add(rdb1X1);
            foreach (AMT_SW_GUI.AMT_RadioButton rdb in RadioButtons)
            {
                if (rdb.Checked)
                {
                    // Tags mix ints and strings, so ToString then Parse gives 0 to 4 either way.
                    SelectedValue = Int32.Parse(rdb.Tag.ToString());
                    break;
                }
            }
            // Each close appends one entry to Answers rather than replacing it.
            Answers.Add(SelectedValue);
        }
    }
}
