using System.Windows.Forms;

namespace PIGeneral
{
    /// <summary>
    /// Asks the test operator a Yes/No question (Question step when operator data is collected),
    /// with room for notes that go into the step's log.
    /// </summary>
    public class QuestionFrm : Form
    {
        private readonly TextBox _notes;

        public QuestionFrm(string question)
        {
            Text = "Question";
            Width = 420;
            Height = 260;
            StartPosition = FormStartPosition.CenterScreen;

            var label = new Label { Text = question, Dock = DockStyle.Top, Height = 60 };
            var notesLabel = new Label { Text = "Notes for the log:", Dock = DockStyle.Top, Height = 20 };
            _notes = new TextBox { Multiline = true, Dock = DockStyle.Fill, Name = "txtNotes" };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            var no = new Button { Text = "No", Name = "btnNo", DialogResult = DialogResult.No };
            var yes = new Button { Text = "Yes", Name = "btnYes", DialogResult = DialogResult.Yes };
            yes.Click += (s, e) => UserAnswer = true;
            buttons.Controls.Add(no);
            buttons.Controls.Add(yes);

            Controls.Add(_notes);
            Controls.Add(notesLabel);
            Controls.Add(label);
            Controls.Add(buttons);
            AcceptButton = yes;
            CancelButton = no;
        }

        /// <summary>
        /// True when the operator answered Yes.
        /// </summary>
        public bool UserAnswer { get; private set; }

        /// <summary>
        /// What the operator wrote; empty when nothing was written.
        /// </summary>
        public string OperatorNotes
        {
            get { return _notes.Text; }
        }
    }
}
