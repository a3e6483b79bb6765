/*
 * Shows a fixed-size dialog with a procedure description, a read-only data area, a comments box
 * and Yes/No choices, and reports the choice through Result. Callers collect text with AppendData,
 * show it with applyDisplayData, then may save it with SaveData; OK closes the dialog.
 */
using AMT_SW_GUI;
using System;
using System.Windows.Forms;

namespace PIMeBios
{
    public class MeBiosUI1 : Form
    {
        /// <summary>
        /// Buffer filled by AppendData; nothing appears on screen until applyDisplayData copies it
        /// into dataDisplayTextBox.
        /// </summary>
        private string dataDisplayString;
        private System.ComponentModel.IContainer components;
        private GroupBox commentsSection;
        private RichTextBox commentsTextBox;
        private GroupBox dataDisplaySection;
        private RichTextBox dataDisplayTextBox;
        private AMT_OuterButton btnOK;
        private InnerPane innerPane1;
        private GroupBox procedureSection;
        private RadioButton resultRadioButton2;
        private RadioButton resultRadioButton1;
        private Label procedureLabel;

        /// <summary>
        /// Starts false, matching the No button that InitializeComponent checks by default.
        /// </summary>
        public bool Result { get; private set; }

        public MeBiosUI1()
        {
            InitializeComponent();
            Result = false;
            dataDisplayString = "";
        }

        public MeBiosUI1(string title, string procedure, string dataDisplayTitle)
        {
            // Must run first, because it creates the controls set below.
            InitializeComponent();
            Text = title;
            this.procedureLabel.Text = procedure;
            this.dataDisplaySection.Text = dataDisplayTitle;
            dataDisplayString = "";
            Result = false;
        }

        public void AppendData(string text, System.Drawing.Font font, System.Drawing.Color color)
        {
            dataDisplayString += text;
        }

        /// <summary>
        /// Saves the text box's current contents, not the buffer, so call applyDisplayData first.
        /// </summary>
        public void SaveData(string rtfFileName)
        {
            dataDisplayTextBox.SaveFile(rtfFileName);
        }


        public void applyDisplayData()
        {
            dataDisplayTextBox.Text = dataDisplayString;
        }


        private void resultRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            Result = false;
        }

        private void resultRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            Result = true;
        }

        // OK button has been pressed.
        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeBiosUI1));
            this.commentsSection = new GroupBox();
            this.commentsTextBox = new RichTextBox();
            this.dataDisplaySection = new GroupBox();
            this.dataDisplayTextBox = new RichTextBox();
            this.btnOK = new AMT_OuterButton(this.components);
            this.innerPane1 = new InnerPane();
            this.procedureSection = new GroupBox();
            this.resultRadioButton2 = new RadioButton();
            this.resultRadioButton1 = new RadioButton();
            this.procedureLabel = new Label();
            this.commentsSection.SuspendLayout();
            this.dataDisplaySection.SuspendLayout();
            this.innerPane1.SuspendLayout();
            this.procedureSection.SuspendLayout();
            this.SuspendLayout();
            // 
            // commentsSection
            // 
            this.commentsSection.Controls.Add(this.commentsTextBox);
            this.commentsSection.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.commentsSection.Location = new System.Drawing.Point(18, 503);
            this.commentsSection.Name = "commentsSection";
            this.commentsSection.Size = new System.Drawing.Size(753, 84);
            this.commentsSection.TabIndex = 7;
            this.commentsSection.TabStop = false;
            this.commentsSection.Text = "Comments";
            // 
            // commentsTextBox
            // 
            this.commentsTextBox.BackColor = System.Drawing.Color.White;
            this.commentsTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.commentsTextBox.Location = new System.Drawing.Point(14, 21);
            this.commentsTextBox.Name = "commentsTextBox";
            this.commentsTextBox.Size = new System.Drawing.Size(725, 55);
            this.commentsTextBox.TabIndex = 0;
            this.commentsTextBox.Text = "";
            // 
            // dataDisplaySection
            // 
            this.dataDisplaySection.Controls.Add(this.dataDisplayTextBox);
            this.dataDisplaySection.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.dataDisplaySection.Location = new System.Drawing.Point(18, 95);
            this.dataDisplaySection.Name = "dataDisplaySection";
            this.dataDisplaySection.Size = new System.Drawing.Size(753, 389);
            this.dataDisplaySection.TabIndex = 6;
            this.dataDisplaySection.TabStop = false;
            this.dataDisplaySection.Text = "Data Display Section";
            // 
            // dataDisplayTextBox
            // 
            this.dataDisplayTextBox.BackColor = System.Drawing.Color.White;
            this.dataDisplayTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.dataDisplayTextBox.Location = new System.Drawing.Point(14, 21);
            this.dataDisplayTextBox.Name = "dataDisplayTextBox";
            this.dataDisplayTextBox.ReadOnly = true;
            this.dataDisplayTextBox.Size = new System.Drawing.Size(725, 349);
            this.dataDisplayTextBox.TabIndex = 0;
            this.dataDisplayTextBox.Text = "";
            this.dataDisplayTextBox.WordWrap = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom;
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnOK.BackgroundImage");
            this.btnOK.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnOK.Location = new System.Drawing.Point(392, 648);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.okButton_Click);
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.Controls.Add(this.procedureSection);
            this.innerPane1.Controls.Add(this.commentsSection);
            this.innerPane1.Controls.Add(this.dataDisplaySection);
            this.innerPane1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.innerPane1.Location = new System.Drawing.Point(27, 36);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.Size = new System.Drawing.Size(790, 606);
            this.innerPane1.TabIndex = 8;
            // 
            // procedureSection
            // 
            this.procedureSection.Controls.Add(this.resultRadioButton2);
            this.procedureSection.Controls.Add(this.resultRadioButton1);
            this.procedureSection.Controls.Add(this.procedureLabel);
            this.procedureSection.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.procedureSection.Location = new System.Drawing.Point(18, 18);
            this.procedureSection.Name = "procedureSection";
            this.procedureSection.Size = new System.Drawing.Size(753, 62);
            this.procedureSection.TabIndex = 9;
            this.procedureSection.TabStop = false;
            this.procedureSection.Text = "Procedure";
            // 
            // resultRadioButton2
            // 
            this.resultRadioButton2.AutoSize = true;
            this.resultRadioButton2.Checked = true;
            this.resultRadioButton2.Location = new System.Drawing.Point(400, 37);
            this.resultRadioButton2.Name = "resultRadioButton2";
            this.resultRadioButton2.Size = new System.Drawing.Size(39, 17);
            this.resultRadioButton2.TabIndex = 2;
            this.resultRadioButton2.TabStop = true;
            this.resultRadioButton2.Text = "No";
            this.resultRadioButton2.UseVisualStyleBackColor = true;
            this.resultRadioButton2.CheckedChanged += new EventHandler(this.resultRadioButton2_CheckedChanged);
            // 
            // resultRadioButton1
            // 
            this.resultRadioButton1.AutoSize = true;
            this.resultRadioButton1.Location = new System.Drawing.Point(329, 37);
            this.resultRadioButton1.Name = "resultRadioButton1";
            this.resultRadioButton1.Size = new System.Drawing.Size(43, 17);
            this.resultRadioButton1.TabIndex = 1;
            this.resultRadioButton1.Text = "Yes";
            this.resultRadioButton1.UseVisualStyleBackColor = true;
            this.resultRadioButton1.CheckedChanged += new EventHandler(this.resultRadioButton1_CheckedChanged);
            // 
            // procedureLabel
            // 
            this.procedureLabel.AutoSize = true;
            this.procedureLabel.Location = new System.Drawing.Point(7, 20);
            this.procedureLabel.Name = "procedureLabel";
            this.procedureLabel.Size = new System.Drawing.Size(56, 13);
            this.procedureLabel.TabIndex = 0;
            this.procedureLabel.Text = "Procedure";
            // 
            // MeBiosUI1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(852, 683);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeBiosUI1";
            this.Text = "Title";
            this.commentsSection.ResumeLayout(false);
            this.dataDisplaySection.ResumeLayout(false);
            this.innerPane1.ResumeLayout(false);
            this.procedureSection.ResumeLayout(false);
            this.procedureSection.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
