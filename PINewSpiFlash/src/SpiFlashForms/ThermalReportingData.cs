/*
 * Dialog asking whether a third-party device on SMLink1 gathers thermal reporting data. It shows
 * one follow-up question depending on that answer, and on closing records the choices in Answers
 * for the caller to read.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using AMT_SW_GUI;

namespace PINewSpiFlash.SpiFlashForms
{
    public partial class ThermalReportingData : Form
    {
        private ArrayList answers;

        public ArrayList Answers
        {
            get
            {
                return this.answers;
            }
            set
            {
                this.answers = value;
            }
        }

        public ThermalReportingData(string title)
        {
            InitializeComponent();
            this.Answers = new ArrayList();
            this.Text = title;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void rdb1X4_CheckedChanged(object sender, EventArgs e)
        {
            // Only rdbYes raises this event, but checking rdbNo unchecks rdbYes and so also fires
            // it, which keeps exactly one follow-up panel visible.
            pnl1X4Reserved.Visible = rdbYes.Checked;
            SMLink_panel.Visible = rdbNo.Checked; 
         }

        private void ThermalReportingData_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool bCheck = rdbYes.Checked;
            bool bReservedYes = rdbReservedYes.Checked;
            bool bOption_0 = YES_RadioButton.Checked;
            // Each close appends two booleans: the main answer, then the visible follow-up; for
            // example, Yes with "PCH only" gives [true, true], and No with Yes gives [false,
            // true].
            this.answers.Add(bCheck);

            if (bCheck)
            { // option 0
                this.answers.Add(bReservedYes);
               
            }
            else
            { //option 1
                this.answers.Add(bOption_0);
            }         
          }

        private void ThermalReportingData_Load(object sender, EventArgs e)
        {

        }
     }
}
