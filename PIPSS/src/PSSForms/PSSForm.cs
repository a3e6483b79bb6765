using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PIPSS.PSSForms
{
    ///<summary>
    /// Asks one question with one choice per radio button; on closing, Answers holds the index of
    /// the checked choice, or -1 when none is checked.
    ///</summary>
    public class PSSForm : Form
    {
        private readonly List<AMT_SW_GUI.AMT_RadioButton> _choices = new List<AMT_SW_GUI.AMT_RadioButton>();
        protected readonly FlowLayoutPanel Panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Location = new Point(12, 12), BackColor = Color.Transparent };

        ///<summary>
        /// Get/Set the answers
        ///</summary>
        public ArrayList Answers { get; set; }

        public PSSForm(string title, string question, IEnumerable<string> choices)
        {
            Answers = new ArrayList();
            Text = title;
            BackgroundImage = global::PIPSS.Properties.Resources.background;
            AutoSize = true;
            StartPosition = FormStartPosition.CenterScreen;
            Panel.Controls.Add(new AMT_SW_GUI.AMT_Lable { Text = question, AutoSize = true, MaximumSize = new Size(600, 0), Font = new Font(Font, FontStyle.Bold) });
            foreach (string choice in choices ?? new string[0])
            {
                var button = new AMT_SW_GUI.AMT_RadioButton { Text = choice, AutoSize = true };
                _choices.Add(button);
                Panel.Controls.Add(button);
            }
            var btnOK = new AMT_SW_GUI.AMT_OuterButton { Text = "OK" };
            btnOK.Click += (sender, e) => Close();
            Panel.Controls.Add(btnOK);
            Controls.Add(Panel);
            FormClosing += (sender, e) => AddAnswers();
        }

        /// <summary>Index of the checked choice, or -1.</summary>
        public int Choice
        {
            get { return _choices.FindIndex(b => b.Checked); }
            set { _choices[value].Checked = true; }
        }

        protected virtual void AddAnswers()
        {
            Answers.Add(Choice);
        }
    }
}
