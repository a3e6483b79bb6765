using System.Windows.Forms;

namespace TestCasesLib
{
    /// <summary>
    /// Asks the test operator, after a failed step, for notes that go into the step's log.
    /// </summary>
    public class TestOperatorNotesFrm : Form
    {
        private readonly TextBox _notes;

        public TestOperatorNotesFrm()
        {
            Text = "Test Operator Notes";
            Width = 420;
            Height = 240;
            StartPosition = FormStartPosition.CenterScreen;

            var label = new Label { Text = "The test step failed. Notes for the log:", Dock = DockStyle.Top, Height = 24 };
            _notes = new TextBox { Multiline = true, Dock = DockStyle.Fill, Name = "txtNotes" };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, Name = "btnOk", DialogResult = DialogResult.OK };
            ok.Click += (s, e) => Close();

            Controls.Add(_notes);
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>
        /// What the operator wrote; empty when nothing was written.
        /// </summary>
        public string OperatorNotes
        {
            get { return _notes.Text; }
            set { _notes.Text = value; }
        }
    }
}
