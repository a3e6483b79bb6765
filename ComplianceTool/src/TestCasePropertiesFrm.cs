/*
 * Runs a dialog that edits a test case's name, description and required features. The constructors
 * copy these values from the test case into fields, splitting the raw comma-separated feature
 * string into features shown to the user and features kept hidden, by each feature's DisplayToUser
 * flag. Load puts the fields into the text boxes and validates them, and every later edit in any
 * of the three boxes validates again. Only when all three checks pass are the trimmed texts copied
 * back into the fields and OK enabled. OK writes the fields into the test case, rejoins hidden and
 * visible features, and raises buildTestCase and then PackageChangeEvent.
 */
using AMT_SW_GUI;
using Prerequisites.Core;
using System;
using System.Linq;
using System.Windows.Forms;
using TestCasesLib;
using Utils;

namespace ComplianceTool
{
    public class TestCasePropertiesFrm : BaseForm
    {
        /// <summary>
        /// The test case object that OK writes into; the caller's reference points to the same
        /// object, so the edits are visible there.
        /// </summary>
        private Intel.PeTS.TDK.ITestCase curTC;
        private string name;
        private string description;
        private string prerequisites;
        /// <summary>
        /// When true, a name that TestCaseManager already holds is accepted; CheckIfTestNameValid
        /// recomputes it whenever a uuid was given.
        /// </summary>
        private bool allowRename;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBoxDesc;
        private AMT_SW_GUI.AMT_Lable amT_Lbl_Name;
        private AMT_SW_GUI.AMT_Lable amT_Lbl_Desc;
        private System.Windows.Forms.TextBox textBoxName;
        private AMT_SW_GUI.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private AMT_SW_GUI.AMT_OuterButton btnCancel;
        private System.Windows.Forms.Button btnPrerequisites;
        private System.Windows.Forms.TextBox txtPrerequisites;
        private System.Windows.Forms.Label lblPrerequisites;

        public event Action PackageChangeEvent;
        public event Action<Intel.PeTS.TDK.ITestCase, int> buildTestCase;

        /// <summary>
        /// Passed to buildTestCase subscribers; stays -1 when the single-argument constructor is
        /// used.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// Guid.Empty means no stored test case is looked up during name validation.
        /// </summary>
        private Guid currentTCUuid = Guid.Empty;

        private ErrorProvider errorProviderName = new ErrorProvider();
        private ErrorProvider errorProviderDesc = new ErrorProvider();
        private ErrorProvider errorProviderPrereq = new ErrorProvider();
        /// <summary>
        /// Features with DisplayToUser false: kept out of the text box and put back in front of the
        /// visible list on save.
        /// </summary>
        private string HiddingPrerequisites = "";

        /// <summary>
        /// Splits the test case features into visible and hidden ones
        /// </summary>
        /// <param name="tc"> Test Case</param>
        /// <exception cref="ArgumentNullException"></exception>
        public TestCasePropertiesFrm(ref Intel.PeTS.TDK.ITestCase tc)
        {
            if (tc == null)
            {
                throw new ArgumentNullException("tc");
            }
            InitializeComponent();
            this.name = tc.Name;
            this.description = tc.Description;
            // With a null or empty raw string, prerequisites stays null and the hidden list stays
            // empty.
            if (!string.IsNullOrEmpty(tc.PrerequisitesRaw))
            {
                var PrerequisiteRaw = tc.PrerequisitesRaw;
                // Feature names are matched exactly against the comma-separated entries of the raw
                // string. Only features marked DisplayToUser go into the editable text.
                this.prerequisites = string.Join(",", PrerequisitesManager.Instance.GetAllPrerequisites().Where(x => x.DisplayToUser == true && PrerequisiteRaw.Split(',').Select(s => s.Trim()).Contains(x.Name)).Select(o => o.Name));
                HiddingPrerequisites = string.Join(",", PrerequisitesManager.Instance.GetAllPrerequisites().Where(x => x.DisplayToUser == false && PrerequisiteRaw.Split(',').Select(s => s.Trim()).Contains(x.Name)).Select(o => o.Name));
            }
            this.curTC = tc;

            // Error icons stay steady rather than blinking.
            this.errorProviderName.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProviderDesc.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProviderPrereq.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        /// <summary>
        /// Assign index value to TC
        /// </summary>
        /// <param name="tc"> Test Case</param>
        /// <param name="index"> index</param>
        /// <exception cref="ArgumentNullException">tc is null</exception>
        public TestCasePropertiesFrm(ref Intel.PeTS.TDK.ITestCase tc, int index)
        {
            {
                if (tc == null)
                {
                    throw new ArgumentNullException("tc");
                }
                InitializeComponent();
                this.name = tc.Name;
                this.description = tc.Description;
                // Unlike the first constructor, the filtering always runs here, so prerequisites
                // is never left null.
                string PrerequisiteRaw = "";
                if (!string.IsNullOrEmpty(tc.PrerequisitesRaw))
                {
                    PrerequisiteRaw = tc.PrerequisitesRaw;
                }
                this.prerequisites = string.Join(",", PrerequisitesManager.Instance.GetAllPrerequisites().Where(x => x.DisplayToUser == true && PrerequisiteRaw.Split(',').Select(s => s.Trim()).Contains(x.Name)).Select(o => o.Name));
                HiddingPrerequisites = string.Join(",", PrerequisitesManager.Instance.GetAllPrerequisites().Where(x => x.DisplayToUser == false && PrerequisiteRaw.Split(',').Select(s => s.Trim()).Contains(x.Name)).Select(o => o.Name));
            }
            this.curTC = tc;
            this.index = index;
        }

        /// <summary>
        /// Assign index value and enable renaming TC
        /// </summary>
        /// <param name="tc"> Test Case</param>
        /// <param name="index"> index</param>
        /// <param name="uuid">uuid</param>
        public TestCasePropertiesFrm(ref Intel.PeTS.TDK.ITestCase tc, int index, Guid uuid)
            : this(ref tc, index)
        {
            allowRename = true;
            currentTCUuid = uuid;
        }

        /// <summary>
        /// Assign values loaded to TC [event handler]
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void TestCasePropertiesFrm_Load(object sender, EventArgs e)
        {
            this.textBoxName.Text = this.name;
            this.txtPrerequisites.Text = this.prerequisites;
            this.textBoxDesc.Text = this.description;
            CheckIfTestPropertyValid();
        }

        /// <summary>
        /// Checks value accuracy [helper method]
        /// </summary>
        private void CheckIfTestPropertyValid()
        {
            // All three checks run before the combined test, so every error provider is updated on
            // each edit rather than stopping at the first failure.
            bool nameValid = CheckIfTestNameValid(textBoxName.Text);
            bool descValid = CheckIfTestDescriptionValid(textBoxDesc.Text);
            bool prereqValid = CheckIfTestPrereqValid(txtPrerequisites.Text);

            if (descValid && nameValid && prereqValid)
            {
                // Fields change only when everything is valid, so OK always commits the last fully
                // valid input. Prerequisites are stored untrimmed.
                name = textBoxName.Text.Trim();
                btnOK.Enabled = true;
                description = textBoxDesc.Text.Trim();
                btnOK.Enabled = true;
                prerequisites = txtPrerequisites.Text;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// Checks if tc name is valid [helper method]
        /// </summary>
        /// <param name="testName"> name</param>
        /// <returns>bool</returns>
        private bool CheckIfTestNameValid(string testName)
        {
            // Keeping the test case's stored name passes the uniqueness check, while changing to
            // any other existing name fails it. This overwrites the true set by the uuid
            // constructor.
            if (currentTCUuid != Guid.Empty)
            {
                if (TestCaseManager.Instance.GetTestCase(currentTCUuid).Name.Equals(textBoxName.Text.Trim()))
                {
                    allowRename = true;
                }
                else
                {
                    allowRename = false;
                }
            }

            var invalidChars = System.IO.Path.GetInvalidFileNameChars();
            var invalidCharsText = new String(invalidChars);

            // Builds the list for the error message only. Characters outside printable ASCII are
            // dropped and the rest are separated by two spaces. The check itself still uses the
            // full set in invalidChars.
            var result = string.Join<char>("  ", System.Text.RegularExpressions.Regex.Replace(invalidCharsText, @"[^\x20-\x7E]+", ""));
            string errMsg = "";
            // The checks run in order (empty, duplicate, encoded length, bad characters), and only
            // the first failure's message is shown.
            if (string.IsNullOrEmpty(testName.Trim()))
            {
                errMsg = "Test name cannot be empty.";
            }
            else if (TestCaseManager.Instance.ContainsTestCase(textBoxName.Text.Trim()) && !allowRename)
            {
                errMsg = "Test name must be a unique name. A test with the same name already exists.";
            }
            else if (SpecialUriEncoder.EncodeUriUnescapedCharacters(Uri.EscapeDataString(testName)).Length > 50)
            {
                errMsg = "The length of the encoded test name must not exceed the limit.";
            }
            else if (testName.IndexOfAny(invalidChars) != -1)
            {
                errMsg = "Test name cannot contain invalid characters which are " + result;
            }
            // An empty message clears the error icon.
            this.errorProviderName.SetError(this.textBoxName, errMsg);
            if (string.IsNullOrEmpty(errMsg))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool CheckIfTestPrereqValid(string testPrerequisites)
        {
            bool result = true;
            string errMsg = "";
            // Outer commas and spaces are stripped from the whole string, but entries are not
            // trimmed, so each must match a known feature name exactly. "A,B," passes if A and B
            // exist, while "A, B" fails on " B". Hidden features count as known. Empty input
            // always passes.
            if (!testPrerequisites.Trim(',', ' ').Split(',').All(o => PrerequisitesManager.Instance.GetAllPrerequisites().Any(s => s.Name == o)) && !string.IsNullOrEmpty(testPrerequisites))
            {
                result = false;
                errMsg = "Invalid feature name";
            }
            // The icon is attached to the edit button next to the text box.
            this.errorProviderPrereq.SetError(this.btnPrerequisites, errMsg);
            return result;
        }

        /// <summary>
        /// Checks accuracy of tc desc [helper method]
        /// </summary>
        /// <param name="testDesc"> description</param>
        /// <returns>bool</returns>
        private bool CheckIfTestDescriptionValid(string testDesc)
        {
            string errMsg = "";
            // Whitespace-only text counts as empty.
            if (string.IsNullOrEmpty(testDesc.Trim()))
            {
                errMsg = "Test description cannot be empty.";
            }
            this.errorProviderDesc.SetError(this.textBoxDesc, errMsg);
            if (string.IsNullOrEmpty(errMsg))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            CheckIfTestPropertyValid();
        }

        private void textBoxDesc_TextChanged(object sender, EventArgs e)
        {
            CheckIfTestPropertyValid();
        }

        /// <summary>
        /// Click ok button [event handler]
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK can only be clicked while enabled, so the fields hold validated, trimmed values
            // at this point.
            this.AssignChangesToTestCase();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Assign changes to TC [helper method]
        /// </summary>
        private void AssignChangesToTestCase()
        {
            this.curTC.Name = this.name;
            this.curTC.Description = this.description;
            // Example: hidden "B" and visible "A" give "B,A". With no hidden features the result
            // is ",A", the form the constructors and validator already tolerate by trimming and
            // exact matching.
            this.curTC.PrerequisitesRaw = HiddingPrerequisites + "," + this.prerequisites;
            if (this.buildTestCase != null)
            {
                // Subscribers get the updated test case and the index given to the constructor.
                this.buildTestCase.Invoke(this.curTC, this.index);
            }

            if (this.PackageChangeEvent != null)
            {
                // Raised after buildTestCase, so listeners see the already rebuilt test case.
                this.PackageChangeEvent.Invoke();
            }
        }

        /// <summary>
        /// Click Cancel button [event handler]
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult lets the caller distinguish Cancel from OK.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The feature picker starts from the current validated visible list, and whatever list
            // it holds when ShowDialog returns is copied back, whichever way it was closed.
            using (var configPrerequisites = new ConfigerPrerequisites())
            {
                configPrerequisites.prerequisites = prerequisites;
                configPrerequisites.ShowDialog();
                // Setting the text raises TextChanged, which validates the new list and updates
                // the OK button.
                txtPrerequisites.Text = configPrerequisites.prerequisites;
            }
        }

        private void txtPrerequisites_TextChanged(object sender, EventArgs e)
        {
            CheckIfTestPropertyValid();
        }

        /// <summary>
        /// Dispose components and error providers
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The error providers are created in field initializers rather than added to
            // components, so they are disposed here separately, whether or not disposing is true.
            if (errorProviderName != null)
                errorProviderName.Dispose();
            if (errorProviderDesc != null)
                errorProviderDesc.Dispose();
            if (errorProviderPrereq != null)
                errorProviderPrereq.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize Components [helper method]
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestCasePropertiesFrm));
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.amT_Lbl_Name = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lbl_Desc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.btnPrerequisites = new System.Windows.Forms.Button();
            this.txtPrerequisites = new System.Windows.Forms.TextBox();
            this.lblPrerequisites = new System.Windows.Forms.Label();
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.innerPane1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDesc.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxDesc.Location = new System.Drawing.Point(138, 37);
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Size = new System.Drawing.Size(197, 20);
            this.textBoxDesc.TabIndex = 31;
            this.textBoxDesc.TextChanged += new System.EventHandler(this.textBoxDesc_TextChanged);
            // 
            // amT_Lbl_Name
            // 
            this.amT_Lbl_Name.AutoSize = true;
            this.amT_Lbl_Name.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lbl_Name.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lbl_Name.Image")));
            this.amT_Lbl_Name.Location = new System.Drawing.Point(19, 17);
            this.amT_Lbl_Name.Name = "amT_Lbl_Name";
            this.amT_Lbl_Name.Size = new System.Drawing.Size(38, 13);
            this.amT_Lbl_Name.TabIndex = 28;
            this.amT_Lbl_Name.Text = "Name:";
            // 
            // amT_Lbl_Desc
            // 
            this.amT_Lbl_Desc.AutoSize = true;
            this.amT_Lbl_Desc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lbl_Desc.Image = ((System.Drawing.Image)(resources.GetObject("amT_Lbl_Desc.Image")));
            this.amT_Lbl_Desc.Location = new System.Drawing.Point(19, 40);
            this.amT_Lbl_Desc.Name = "amT_Lbl_Desc";
            this.amT_Lbl_Desc.Size = new System.Drawing.Size(63, 13);
            this.amT_Lbl_Desc.TabIndex = 29;
            this.amT_Lbl_Desc.Text = "Description:";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxName.Location = new System.Drawing.Point(138, 10);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(197, 20);
            this.textBoxName.TabIndex = 30;
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // innerPane1
            // 
            this.innerPane1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.Controls.Add(this.btnPrerequisites);
            this.innerPane1.Controls.Add(this.txtPrerequisites);
            this.innerPane1.Controls.Add(this.lblPrerequisites);
            this.innerPane1.Controls.Add(this.textBoxDesc);
            this.innerPane1.Controls.Add(this.textBoxName);
            this.innerPane1.Controls.Add(this.amT_Lbl_Desc);
            this.innerPane1.Controls.Add(this.amT_Lbl_Name);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.Location = new System.Drawing.Point(12, 12);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(364, 96);
            this.innerPane1.TabIndex = 32;
            // 
            // btnPrerequisites
            // 
            this.btnPrerequisites.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrerequisites.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrerequisites.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrerequisites.Image = global::ComplianceTool.Properties.Resources.icon_edit;
            this.btnPrerequisites.Location = new System.Drawing.Point(312, 63);
            this.btnPrerequisites.Name = "btnPrerequisites";
            this.btnPrerequisites.Size = new System.Drawing.Size(23, 20);
            this.btnPrerequisites.TabIndex = 34;
            this.btnPrerequisites.UseVisualStyleBackColor = true;
            this.btnPrerequisites.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtPrerequisites
            // 
            this.txtPrerequisites.Location = new System.Drawing.Point(138, 63);
            this.txtPrerequisites.Name = "txtPrerequisites";
            this.txtPrerequisites.Size = new System.Drawing.Size(168, 20);
            this.txtPrerequisites.TabIndex = 33;
            this.txtPrerequisites.TextChanged += new System.EventHandler(this.txtPrerequisites_TextChanged);
            // 
            // lblPrerequisites
            // 
            this.lblPrerequisites.AutoSize = true;
            this.lblPrerequisites.Location = new System.Drawing.Point(19, 66);
            this.lblPrerequisites.Name = "lblPrerequisites";
            this.lblPrerequisites.Size = new System.Drawing.Size(97, 13);
            this.lblPrerequisites.TabIndex = 32;
            this.lblPrerequisites.Text = "Required Featuers:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOK.Location = new System.Drawing.Point(218, 114);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 33;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCancel.Location = new System.Drawing.Point(299, 114);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 34;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TestCasePropertiesFrm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(386, 149);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.innerPane1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "TestCasePropertiesFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test Properties";
            this.Load += new System.EventHandler(this.TestCasePropertiesFrm_Load);
            this.innerPane1.ResumeLayout(false);
            this.innerPane1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
