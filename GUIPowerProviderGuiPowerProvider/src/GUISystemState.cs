/*
 * Offers five buttons for picking the current system state; each click handler stores its
 * SystemState value in the public State field and closes the form, leaving the caller to read
 * State after the form has closed.
 */
namespace GUIPowerProvider.GuiPowerProvider
{
    using System;
    using System.Windows.Forms;
    using PowerDataStructure;

    public partial class GUISystemState : Form
    {
        /// <summary>
        /// Holds the value passed to the ref constructor, or the enum's default otherwise, until a
        /// button click replaces it.
        /// </summary>
        public SystemState State;

        public GUISystemState()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// current is only copied into State; clicks never update the caller's variable.
        /// </summary>
        public GUISystemState(ref SystemState current)
        {
            this.State = current;
            this.InitializeComponent();
        }

        /// <summary>
        /// Each call lifts its control above the rest, so Title ends up topmost.
        /// </summary>
        private void GUIPlatformSignals_Load(object sender, EventArgs e)
        {
            this.SystemStateG3.BringToFront();
            this.SystemStateS3.BringToFront();
            this.SystemStateS4.BringToFront();
            this.SystemStateS5.BringToFront();
            this.SystemStateG3.BringToFront();
            this.Title.BringToFront();
        }

        private void SystemStateG3_Click(object sender, EventArgs e)
        {
            this.State = SystemState.G3;
            this.Close();
        }

        /// <summary>
        /// amT_InnerButton1 is the button labelled S0.
        /// </summary>
        private void amT_InnerButton1_Click(object sender, EventArgs e)
        {
            this.State = SystemState.S0;
            this.Close();
        }

        private void SystemStateS4_Click(object sender, EventArgs e)
        {
            this.State = SystemState.S4;
            this.Close();
        }

        private void SystemStateS3_Click(object sender, EventArgs e)
        {
            this.State = SystemState.S3;
            this.Close();
        }

        private void SystemStateS5_Click(object sender, EventArgs e)
        {
            this.State = SystemState.S5;
            this.Close();
        }
    }
}
