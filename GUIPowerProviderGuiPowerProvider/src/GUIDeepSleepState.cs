/*
 * Dialog for choosing a deep sleep state: each button handler stores its state in the public
 * DeepSleepState field and closes the form, where the caller can read it.
 */
using System.Windows.Forms;
using PowerDataStructure;

namespace GUIPowerProvider.GuiPowerProvider
{
    public partial class GUIDeepSleepState : Form
    {
        public GUIDeepSleepState()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starting from the current state means closing the window without a button leaves it
        /// unchanged; the ref argument is only read, never written.
        /// </summary>
        public GUIDeepSleepState(ref DeepSleepState current)
        {
            DeepSleepState = current;
            InitializeComponent();
        }

        /// <summary>
        /// The field is set before Close so the choice is in place once the form closes.
        /// </summary>
        private void btnDS3_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.DeepSleep3;
            Close();
        }

        private void btnDS4_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.DeepSleep4;
            Close();
        }

        private void btnDS5_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.DeepSleep5;
            Close();
        }

        private void btnDS4_5_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.DeepSleep4_5;
            Close();
        }

        private void btnOff_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.Off;
            Close();
        }
    }
}
