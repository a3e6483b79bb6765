/*
 * Offers four buttons for picking the current power source; each click handler stores its
 * PowerSource value in the public State field and closes the form, so the caller reads State after
 * the form has closed.
 */
namespace GUIPowerProvider.GuiPowerProvider
{
    using System;
    using System.Windows.Forms;
    using PowerDataStructure;

    public partial class GUIPowerSource : Form
    {
        /// <summary>
        /// State keeps its starting value if the form is closed without a button click.
        /// </summary>
        public PowerSource State;

        public GUIPowerSource()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// current is only read here; a later click writes State, not the caller's variable.
        /// </summary>
        public GUIPowerSource(ref PowerSource current)
        {
            this.State = current;
            this.InitializeComponent();
        }

        /// <summary>
        /// Each BringToFront lifts its control above its siblings, so the last call leaves Title
        /// topmost.
        /// </summary>
        private void GUIPlatformSignals_Load(object sender, EventArgs e)
        {
            this.PowerSourceG3.BringToFront();
            this.PowerSourceAC.BringToFront();
            this.PowerSourceDC.BringToFront();
            this.PowerSourceACDC.BringToFront();
            this.Title.BringToFront();
        }

        private void PowerSourceG3_Click(object sender, EventArgs e)
        {
            this.State = PowerSource.G3;
            this.Close();
        }

        private void PowerSourceACDC_Click(object sender, EventArgs e)
        {
            this.State = PowerSource.ACDC;
            this.Close();
        }

        private void PowerSourceDC_Click(object sender, EventArgs e)
        {
            this.State = PowerSource.DC;
            this.Close();
        }

        private void PowerSourceAC_Click(object sender, EventArgs e)
        {
            this.State = PowerSource.AC;
            this.Close();
        }
    }
}
