using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using ConfigCore.DataStructure.Blocks;
using Power;
using PowerDataStructure;

namespace ComplianceTool
{
    /// <summary>
    /// The power-switch box controls of the main window: the SUT's system state, and its power
    /// button, reset button and power source (AC, DC), through the current power provider.
    /// </summary>
    public class APS_Panel : UserControl
    {
        private readonly Label _state = new Label { AutoSize = true, Location = new Point(4, 4) };
        private readonly Button _power = new Button { Text = "Power", Location = new Point(4, 30), Width = 70 };
        private readonly Button _reset = new Button { Text = "Reset", Location = new Point(78, 30), Width = 70 };
        private readonly Button _ac = new Button { Text = "AC", Location = new Point(152, 30), Width = 70 };
        private readonly Button _dc = new Button { Text = "DC", Location = new Point(226, 30), Width = 70 };

        /// <summary>The APS device of the selected SUT.</summary>
        public DeviceBlock ConfigDeviceBlock { get; set; }

        public APS_Panel()
        {
            Controls.AddRange(new Control[] { _state, _power, _reset, _ac, _dc });
            _power.Click += (s, e) => Press(() => PetsPowerProvider.CurrentProvider.ShortPowerButton());
            _reset.Click += (s, e) => Press(() => PetsPowerProvider.CurrentProvider.ShortResetButton());
            _ac.Click += (s, e) => Press(() => PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.AC));
            _dc.Click += (s, e) => Press(() => PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.DC));
        }

        public void UpdatePowerText(SystemState systemState)
        {
            _state.Text = "System State: " + systemState;
        }

        public void disableACDCButtons()
        {
            _ac.Enabled = false;
            _dc.Enabled = false;
        }

        public void enableACDCButtons()
        {
            _ac.Enabled = true;
            _dc.Enabled = true;
        }

        private void Press(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageManager.ShowErrorMessage(ex.Message, "APS Controls");
            }
        }
    }
}
