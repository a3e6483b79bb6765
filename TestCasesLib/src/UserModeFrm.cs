using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using PackagesManagerLib;

namespace TestCasesLib
{
    /// <summary>
    /// Asks the operator what to do with a failed step (failure behaviour "ask user"): retry it,
    /// take it as fixed, or fail it and continue, skip to the next iteration, move to the next test
    /// or stop; the choice is read from UserMode, the operator's notes from OperatorNotes.
    /// </summary>
    public class UserModeFrm : Form
    {
        private readonly ListBox _steps;
        private readonly TextBox _notes;

        public UserModeFrm()
        {
            Text = "Test step failed";
            Width = 520;
            Height = 420;
            UserMode = UserModeOptions.None;

            var question = new PictureBox { Image = Properties.Resources.Question, Dock = DockStyle.Left, Width = 40, SizeMode = PictureBoxSizeMode.CenterImage };
            var label = new Label { Text = "A test step failed. What should the test do?", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            var header = new Panel { Dock = DockStyle.Top, Height = 40 };
            header.Controls.Add(label);
            header.Controls.Add(question);

            _steps = new ListBox { Dock = DockStyle.Fill, Name = "lstSteps" };
            _notes = new TextBox { Dock = DockStyle.Bottom, Height = 60, Multiline = true, Name = "txtNotes" };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70 };
            buttons.Controls.Add(Choice("Retry", UserModeOptions.Operator));
            buttons.Controls.Add(Choice("Fixed, continue", UserModeOptions.FixAndContinue));
            buttons.Controls.Add(Choice("Fail, continue", UserModeOptions.FailContinue));
            buttons.Controls.Add(Choice("Fail, next iteration", UserModeOptions.FailSkipToNextIteration));
            buttons.Controls.Add(Choice("Fail, next test", UserModeOptions.FailMoveToNextTest));
            buttons.Controls.Add(Choice("Fail, stop", UserModeOptions.FailStop));

            Controls.Add(_steps);
            Controls.Add(_notes);
            Controls.Add(buttons);
            Controls.Add(header);
        }

        /// <summary>
        /// The steps of the running test case, listed with the failing one selected.
        /// </summary>
        public IEnumerable<ILogicTestBlock> TestBlocks { get; set; }

        public int FailingTestBlockID { get; set; }

        /// <summary>
        /// The operator's choice; None until a button is pressed.
        /// </summary>
        public UserModeOptions UserMode { get; set; }

        public string OperatorNotes
        {
            get { return _notes.Text; }
            set { _notes.Text = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            UserMode = UserModeOptions.None;
            _steps.Items.Clear();
            foreach (ILogicTestBlock tb in TestBlocks ?? Enumerable.Empty<ILogicTestBlock>())
            {
                int index = _steps.Items.Add(string.Format("{0}. {1}", tb.ID, tb.Fullname));
                if (tb.ID == FailingTestBlockID)
                    _steps.SelectedIndex = index;
            }
        }

        private Button Choice(string text, UserModeOptions option)
        {
            var button = new Button { Text = text, AutoSize = true, Name = "btn" + option };
            button.Click += (s, e) =>
            {
                UserMode = option;
                DialogResult = DialogResult.OK;
                Close();
            };
            return button;
        }
    }
}
