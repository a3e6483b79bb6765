/*
 * A modal-style Yes/No dialog that shows styled text in a read-only rich text box. The caller
 * builds the form, fills it with AppendData, can save the contents with SaveData, and can block on
 * SyncObject. Clicking Yes or No stores the answer in Result, signals SyncObject, and then closes
 * this form together with every open form whose title contains "BLA". CreateParams removes the
 * system menu, which also removes the title-bar close button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace PIBiosTables
{
    public partial class BLAOutputUi : Form
    {
        /// <summary>
        /// Each value is a pixel height that changeFormSize assigns straight to Height, so MEDIUM
        /// sets the form to 402 pixels tall.
        /// </summary>
        public enum FormSize
        {
            LARGE = 580,
            MEDIUM = 402,
            SMALL = 250,
        }

        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// Created on first use by SyncObject and disposed by the form's Dispose override.
        /// </summary>
        private AutoResetEvent _syncObject = null;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clearing WS_SYSMENU removes the window's system menu and its title-bar close
                // button.
                cp.Style = cp.Style & ~WS_SYSMENU;
                return cp;
            }
        }

        /// <summary>
        /// Flag to indicate that the use clicked Yes or No.
        /// </summary>
        public bool Result { get; set; }

        public AutoResetEvent SyncObject
        {
            get
            {
                if (_syncObject == null)
                {
                    // The event starts unsignaled, so a waiter blocks until Yes or No calls Set;
                    // as an AutoResetEvent it releases one waiter per Set.
                    _syncObject = new AutoResetEvent(false);
                }
                return _syncObject;
            }
        }

        public BLAOutputUi()
        {
            InitializeComponent();
            Result = false;
        }

        public BLAOutputUi(string title, string procedure, string dataDisplayTitle, string question)
        {
            InitializeComponent();

            // Set title
            this.Text = title;
            // Set dataDisplayTitle
            this.dataDisplaySection.Text = dataDisplayTitle;  
            // Set question 
            this.amT_Lable1.Text = question;

            Result = false;
        }

        public void changeFormSize(FormSize size)
        {
            this.Height = (int)size;
        }

        public void AppendData(string text, Font font, Color color)
        {
            // Only the appended span is styled: if the box already holds 10 characters and "abc"
            // is appended, characters 10 to 12 are selected and styled, and earlier text keeps its
            // formatting.
            int start = this.dataDisplayTextBox.TextLength;
            this.dataDisplayTextBox.AppendText(text);
            this.dataDisplayTextBox.Select(start, this.dataDisplayTextBox.TextLength - start);
            this.dataDisplayTextBox.SelectionFont = font;
            this.dataDisplayTextBox.SelectionColor = color;
            // Clearing the selection keeps a later append from inheriting or overwriting this
            // span's selection.
            this.dataDisplayTextBox.DeselectAll();
        }

        public void SaveData(string rtfFileName)
        {
            // RichTextBox.SaveFile with only a path writes the contents in RTF format.
            dataDisplayTextBox.SaveFile(rtfFileName);
        }

        private void CloseOpenBlaForms()
        {            
            // Forms are collected first because closing a form removes it from
            // Application.OpenForms, which must not change while it is being enumerated. Any open
            // form whose title contains "BLA" is closed, and this one is always closed as well.
            List<Form> formsList = new List<Form>();

            foreach (Form frm in Application.OpenForms)
            {
                if (frm == this || frm.Text.Contains("BLA"))
                {
                    formsList.Add(frm);
                }
            }

            for (int i = 0; i < formsList.Count; i++)
            {
                formsList[i].Close();
            }
        }

        private void btn_yes_Click(object sender, EventArgs e)
        {
            // Result is set before the event is signaled, so a thread woken by SyncObject reads
            // the answer already chosen.
            Result = true;
            SyncObject.Set();
            CloseOpenBlaForms();
        }

        private void btn_No_Click(object sender, EventArgs e)
        {
            Result = false;
            SyncObject.Set();
            CloseOpenBlaForms();
        }

        private void BLAOutputUi_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private void BLAOutputUi_Load(object sender, EventArgs e)
        {

        }

        public void DisableButtons()
        {
            this.btn_No.Visible = false;
            this.btn_yes.Visible = false;
        }
    }
}
