using System;
using System.Drawing;
using System.Windows.Forms;

namespace PIBiosTables
{
    /// <summary>
    /// The review dialog of the BIOS table steps: a procedure, the formatted data to review, and a
    /// Yes/No answer to the question (Result; No until Yes is chosen).
    /// </summary>
    public class BiosTablesUI1 : Form
    {
        public enum FormSize
        {
            SMALL,
            MEDIUM,
            LARGE
        }

        private readonly Label procedureLabel = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly GroupBox dataDisplaySection = new GroupBox { Dock = DockStyle.Fill };
        private readonly RichTextBox dataDisplayTextBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, BackColor = Color.White };
        private readonly Panel answerPanel = new Panel { Dock = DockStyle.Bottom, Height = 60 };
        private readonly Label questionLabel = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly RadioButton yesButton = new RadioButton { Text = "Yes", Left = 10, Top = 22, AutoSize = true };
        private readonly RadioButton noButton = new RadioButton { Text = "No", Left = 80, Top = 22, AutoSize = true, Checked = true };
        private readonly Button okButton = new Button { Text = "OK", Top = 20, Width = 75, DialogResult = DialogResult.OK };

        public bool Result { get; private set; }

        public BiosTablesUI1(string title, string procedure, string dataDisplayTitle) : this(title, procedure, dataDisplayTitle, "")
        {
        }

        /// <summary>With an empty question the dialog only shows the data, and Result stays false.</summary>
        public BiosTablesUI1(string title, string procedure, string dataDisplayTitle, string question)
        {
            Text = title;
            procedureLabel.Text = procedure;
            dataDisplaySection.Text = dataDisplayTitle;
            questionLabel.Text = question;
            yesButton.Visible = noButton.Visible = !string.IsNullOrEmpty(question);
            yesButton.CheckedChanged += (s, e) => Result = yesButton.Checked;
            dataDisplaySection.Controls.Add(dataDisplayTextBox);
            answerPanel.Controls.AddRange(new Control[] { okButton, yesButton, noButton, questionLabel });
            Controls.AddRange(new Control[] { dataDisplaySection, answerPanel, procedureLabel });
            AcceptButton = okButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            changeFormSize(FormSize.LARGE);
        }

        /// <summary>Appends the text in the given font and color at the end of the data.</summary>
        public void AppendData(string text, Font font, Color color)
        {
            dataDisplayTextBox.SelectionStart = dataDisplayTextBox.TextLength;
            dataDisplayTextBox.SelectionLength = 0;
            dataDisplayTextBox.SelectionFont = font;
            dataDisplayTextBox.SelectionColor = color;
            dataDisplayTextBox.AppendText(text);
        }

        /// <summary>Saves the data shown, with its fonts and colors, as an RTF file.</summary>
        public void SaveData(string rtfFileName)
        {
            dataDisplayTextBox.SaveFile(rtfFileName, RichTextBoxStreamType.RichText);
        }

        public void changeFormSize(FormSize size)
        {
            ClientSize = size == FormSize.SMALL ? new Size(600, 400) : size == FormSize.MEDIUM ? new Size(760, 560) : new Size(850, 680);
            okButton.Left = (ClientSize.Width - okButton.Width) / 2 + 100;
        }
    }
}
