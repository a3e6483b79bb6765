/*
 * Shows package parameters in a grid where their values, types and names can be edited, checks
 * each value against its chosen type, and on OK writes the rows back into GlobalParameterManager.
 * Without a test block name, the Load handler fills the grid from GlobalParameterManager. With a
 * test block name, the constructor fills it from the given dictionary and leaves out names that
 * are already general parameters. Delete queues names in _toRemoveList, and UpdateGlobalParameters
 * consumes that list. LoadDefaultParameters.Instance.OriginalValues holds the values that Load
 * Defaults falls back to. Package start and end events lock and unlock editing during a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AMT_SW_GUI;
using Intel.PeTS.TDK;
using PackagesManagerLib;
using TestCasesLib;
using Utils;
using Utils.GlobalParameter;
using Intel.PeTS.TDK.Plugins;
using System.Linq;


namespace ComplianceTool
{
    public partial class PackageParameters : BaseForm
    {
        /// <summary>
        /// Main form whose RunningState is read in the constructor and in Shown to lock the dialog
        /// during execution.
        /// </summary>
        private MainDesign _myMainDesihPtr;
        /// <summary>
        /// An empty value means global mode, where Load fills the rows; otherwise the constructor
        /// has already filled them and Load only sets the title.
        /// </summary>
        private string _tbName = string.Empty;
        /// <summary>
        /// Decides whether names and descriptions can be edited, whether the type column and the
        /// new and delete buttons are visible, and whether deletion works at all.
        /// </summary>
        private bool _editMode;

        /// <summary>
        /// Set by any cell value change, by a new row and by a delete; OK writes back only when it
        /// is true.
        /// </summary>
        public bool ParametersChanged { get; private set; }

        private String WARN_EDIT_PARAMETERS_WHILE_RUN;
        /// <summary>
        /// Original names of deleted rows, removed from GlobalParameterManager at the start of
        /// UpdateGlobalParameters and then cleared.
        /// </summary>
        List<string> _toRemoveList;


        /// <summary>
        /// PackageParametersTb is read only when tbName is non-empty, and it must then be non-null
        /// because the loop enumerates it.
        /// </summary>
        internal PackageParameters(MainDesign MainForm, bool editMode, Dictionary<string, GlobalParameterManager.GlobalParameterData> PackageParametersTb = null,string tbName="")
        {
            InitializeComponent();

            _myMainDesihPtr = MainForm;
            _editMode = editMode;
            // Only names and descriptions are locked in view mode; the value column stays
            // editable.
            ColumnPara.ReadOnly = !editMode;
            ColumnDescription.ReadOnly = !editMode;
            ColumnType.Visible = editMode;
            ButtonDeleteParameter.Visible = editMode;
            ButtonNewParameter.Visible = editMode;
            // The type combo holds the enum names, so every type cell parses back through
            // Enum.Parse during validation and saving.
            ColumnType.Items.AddRange(Enum.GetNames(typeof(ParameterValueTypes)));

            // These subscriptions let a package run that starts or ends while the dialog is open
            // toggle editing through AllowEdit.
            TestCaseManager.Instance.EventUtils.PackageStart += DisallowEditing;
            TestCaseManager.Instance.EventUtils.PackageEnd += AllowEditing;

            WARN_EDIT_PARAMETERS_WHILE_RUN = "You can not edit the package parameters during test execution.";

            // Keeps the grid on its anchors so it resizes with the form instead of docking.
            amT_DataGridView1.Dock = DockStyle.None;

            this._toRemoveList = new List<string>();
            ParametersChanged = false;

            //Test Block Specific parameters
            if (!string.IsNullOrEmpty(tbName))
            {
                _tbName = tbName;
                List<GeneralParameter> globalList = GeneralParameters.Instance;
                // Clears the recorded defaults so that those recorded next belong only to this
                // test block.
                LoadDefaultParameters.Instance.Clear();
                foreach (KeyValuePair<string, GlobalParameterManager.GlobalParameterData> d in PackageParametersTb)
                {
                    Boolean existInGlobal = false;
                    // A name that is found here is a general parameter and gets no row.
                    foreach (GeneralParameter par in globalList)
                    {
                        if (par.Name == d.Key)
                        {
                            existInGlobal = true;
                        }
                    }

                    if (!existInGlobal)
                    {
                        // The global value is used unless the test block supplies a non-empty one;
                        // for example, global "5" and block "" give "5", while block "7" gives
                        // "7".
                        string value = GlobalParameterManager.Instance[d.Key];
                        if (!string.IsNullOrEmpty(d.Value.Value))
                        {
                            value = d.Value.Value;
                        }
                        // The hidden last column keeps the name the row was loaded with, so a
                        // later rename can be detected on OK.
                        amT_DataGridView1.Rows.Add(d.Key, value, d.Value.Type.ToString(), d.Value.Description, d.Key);
                        // The shown value becomes the default that Load Defaults restores for this
                        // key.
                        LoadDefaultParameters.Instance.OriginalValues.Add(d.Key, value);
                    }

                }

            }

            // During a run every button is disabled from the start; Shown also warns and makes the
            // grid read-only.
            if (this._myMainDesihPtr.RunningState == Status.Running)
            {
                ButtonNewParameter.Enabled = false;
                ButtonDeleteParameter.Enabled = false;
                LoadDefault.Enabled = false;

                ButtonOK.Enabled = false;
                ButtonCancel.Enabled = false;
            }
        }

        /// <summary>
        /// Raised when a package finishes; this re-enables the grid and OK/Cancel but not New,
        /// Delete or Load Defaults.
        /// </summary>
        public void AllowEditing(object sender, PackageEndEventArgs eventArgs)
        {
            AllowEdit(true);
            this.Refresh();
        }
        /// <summary>
        /// Raised when a package starts; this makes the whole grid read-only and disables
        /// OK/Cancel.
        /// </summary>
        public void DisallowEditing(object sender, PackageStartEventArgs eventArgs)
        {
            AllowEdit(false);
            this.Refresh();
        }
        
        /// <summary>
        /// Sets up the search placeholder and, in global mode, adds one row per known parameter
        /// name.
        /// </summary>
        private void PackagelParameters_Load(object sender, EventArgs e)
        {

            SearchParameter.ForeColor = Color.Gray;
            SearchParameter.Text = "Type Parameter Name";
            this.Anchor = AnchorStyles.Right;
            if (string.IsNullOrEmpty(_tbName))
            {
                foreach (string name in GlobalParameterManager.Instance.Names)
                {
                    string value = string.Empty;
                    string description = string.Empty;

                    // A value already recorded in OriginalValues wins over the manager's current
                    // value, so the dialog reopens with the last value accepted on OK.
                    if (LoadDefaultParameters.Instance.OriginalValues.ContainsKey(name))
                    {
                        value = LoadDefaultParameters.Instance.OriginalValues[name];
                    }
                    else
                    {
                        value = GlobalParameterManager.Instance[name];
                    }

                    description = GlobalParameterManager.Instance.GetDescriptionByName(name);

                    ParameterValueTypes type = GlobalParameterManager.Instance.getTypeByName(name);

                    // Names starting with "@@" get no row, but they are still recorded as
                    // originals below.
                    if (!name.StartsWith("@@"))
                    {
                        amT_DataGridView1.Rows.Add(name, value, type.ToString(), description, name);
                    }

                    //only get the original parameters
                    if (!LoadDefaultParameters.Instance.OriginalValues.ContainsKey(name))
                    {
                        // Only the first value seen for a name is kept, so later openings do not
                        // overwrite the baseline.
                        LoadDefaultParameters.Instance.OriginalValues.Add(name, value);
                    }
                }
            }
            else
            {
                this.Text = this._tbName;
            }
            // Clears a grid-wide read-only flag; the column-level ReadOnly set in the constructor
            // still applies in view mode.
            amT_DataGridView1.ReadOnly = false;
            amT_DataGridView1.Dock = DockStyle.None;
            // With no rows there is nothing to delete.
            if (this.amT_DataGridView1.Rows.Count == 0)
            {
                ButtonDeleteParameter.Enabled = false;
            }

            // Resets the flag after filling, so the dialog starts in the unchanged state.
            ParametersChanged = false;
        }

        /// <summary>
        /// Reapplies the borderless style on every paint of the grid.
        /// </summary>
        private void amT_DataGridView1_Paint(object sender, PaintEventArgs e)
        {
            amT_DataGridView1.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Every edit marks the dialog as changed, but only a change of Type revalidates that row's
        /// value here; edits to values and names are checked in CellValidating.
        /// </summary>
        private void amT_DataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            ParametersChanged = true;
            const string valColName = "ColumnVal", typeColName = "ColumnType";
            if (amT_DataGridView1.Columns[e.ColumnIndex].Name == typeColName)
            {
                amT_DataGridView1.Refresh();

                // Type cells always hold enum names from the combo, so Parse succeeds for them.
                ParameterValueTypes type = (ParameterValueTypes)Enum.Parse(typeof(ParameterValueTypes), amT_DataGridView1[typeColName, e.RowIndex].Value.ToString());
                string val = amT_DataGridView1[valColName, e.RowIndex].Value.ToString();

                if (!GlobalParameterManager.Instance.IsValid(type, val))
                {
                    amT_DataGridView1[valColName, e.RowIndex].ErrorText = GlobalParameterManager.GetInvalidParameterErrorMessage(type);
                }
                else
                {
                    amT_DataGridView1[valColName, e.RowIndex].ErrorText = "";
                }
                // OK depends on the whole grid, so an error left in another row keeps OK disabled.
                if (HasErrorText(this.amT_DataGridView1))
                {
                    ButtonOK.Enabled = false;
                }
                else
                {
                    ButtonOK.Enabled = true;
                }

            }
        }

        /// <summary>
        /// Runs after CellValidating, so validation sees the empty text; then any cell left empty,
        /// in any column, is stored as "0".
        /// </summary>
        private void amT_DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (String.IsNullOrEmpty((string)amT_DataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
            {
                amT_DataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0";
            }
        }

        /// <summary>
        /// Warns for any state other than NotRunning, which is wider than the Running check in the
        /// constructor.
        /// </summary>
        private void PackageParameters_Shown(object sender, EventArgs e)
        {
            if (_myMainDesihPtr.RunningState != Status.NotRunning)
            {
                MessageManager.ShowWarningMessage(WARN_EDIT_PARAMETERS_WHILE_RUN, "Warning", MessageBoxButtons.OK, this);
                AllowEdit(false);
                this.Refresh();

            }

        }

        /// <summary>
        /// Toggles only the grid-wide read-only flag and the OK/Cancel buttons.
        /// </summary>
        private void AllowEdit(bool allowEdit)
        {
            amT_DataGridView1.ReadOnly = !allowEdit;
            ButtonOK.Enabled = allowEdit;
            ButtonCancel.Enabled = allowEdit;
        }

        /// <summary>
        /// Sets error text on a value or name cell and then re-enables or disables OK from the
        /// state of the whole grid.
        /// </summary>
        private void ValidatingCell(int columnIndex, int rowIndex)
        {
            const string valColName = "ColumnVal", typeColName = "ColumnType";

            if (amT_DataGridView1.Columns[columnIndex].Name == valColName)
            {
                amT_DataGridView1.Refresh();

                ParameterValueTypes type = (ParameterValueTypes)Enum.Parse(typeof(ParameterValueTypes), amT_DataGridView1[typeColName, rowIndex].Value.ToString());
                // Reads the cell's own formatted value, which is current because edits are
                // committed as soon as the cell becomes dirty.
                string val = amT_DataGridView1.Rows[rowIndex].Cells[columnIndex].FormattedValue.ToString();

                if (!GlobalParameterManager.Instance.IsValid(type, val))
                {
                    amT_DataGridView1[valColName, rowIndex].ErrorText = GlobalParameterManager.GetInvalidParameterErrorMessage(type);
                }
                else
                {
                    amT_DataGridView1[valColName, rowIndex].ErrorText = "";
                }
                if (HasErrorText(this.amT_DataGridView1))
                {
                    ButtonOK.Enabled = false;
                }
                else
                {
                    ButtonOK.Enabled = true;
                }
            }
            if (amT_DataGridView1.Columns[columnIndex].Name == "ColumnPara")
            {
                int cnt = 0;
                bool error = false;
                amT_DataGridView1.Refresh();

                // A name that is empty or only whitespace is flagged; EditedFormattedValue gives
                // the text still being edited.
                if (String.IsNullOrEmpty(amT_DataGridView1[0, rowIndex].EditedFormattedValue.ToString().Trim()))
                {
                    amT_DataGridView1["ColumnPara", rowIndex].ErrorText = "The parameter name must be unique and not Emtpy.";
                    amT_DataGridView1.Refresh();
                    error = true;
                }

                // Compares every other row's committed name with this row's edited text, exactly
                // and case-sensitively; cnt tracks the row index so the row itself is skipped. For
                // example, with rows "A" and "B", editing row 1 to "A" matches row 0, sets the
                // error and stops.
                foreach (DataGridViewRow r in this.amT_DataGridView1.Rows)
                {
                    if ((rowIndex != cnt) && (r.Cells[0].Value.ToString() == amT_DataGridView1[0, rowIndex].EditedFormattedValue.ToString()))
                    {
                        amT_DataGridView1["ColumnPara", rowIndex].ErrorText = "The parameter name must be unique and not Emtpy.";
                        amT_DataGridView1.Refresh();
                        error = true;
                        break;
                    }
                    // The error is cleared only while none was found, so an empty-name error set
                    // above is not undone by the loop.
                    if (!error)
                    {
                        amT_DataGridView1["ColumnPara", rowIndex].ErrorText = "";
                    }
                    cnt++;
                }
                if (HasErrorText(this.amT_DataGridView1))
                {
                    ButtonOK.Enabled = false;
                }
                else
                {
                    ButtonOK.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Never cancels validation; a bad cell only shows error text and disables OK.
        /// </summary>
        private void amT_DataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            ValidatingCell(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// Returns true if any cell in any row has non-empty error text.
        /// </summary>
        private bool HasErrorText(DataGridView amT_DataGridView)
        {
            foreach (DataGridViewRow row in amT_DataGridView.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.ErrorText.Length > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Delete removes the selected rows only in edit mode, through the same path as the button.
        /// </summary>
        private void amT_DataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (_editMode)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    ButtonDeleteParameter_Click(sender, null);
                }
            }
        }

        /// <summary>
        /// A new row gets an empty name, the OTHER type and an empty original name; validating its
        /// name column at once flags the empty name and disables OK until a name is typed.
        /// </summary>
        private void ButtonNewParameter_Click(object sender, EventArgs e)
        {
            this.ParametersChanged = true;
            this.amT_DataGridView1.Rows.Add(string.Empty, string.Empty, ParameterValueTypes.OTHER.ToString(), string.Empty, string.Empty);

            ButtonDeleteParameter.Enabled = true;
            ValidatingCell(0, this.amT_DataGridView1.Rows.Count == 0 ? 0 : this.amT_DataGridView1.Rows.Count - 1);
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK, so the dialog closes after this handler;
        /// nothing is written unless something changed.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            //update the return value
            if (ParametersChanged)
            {
                UpdateGlobalParameters();
            }
        }

        /// <summary>
        /// Queued deletions are applied before rows are saved, so a row that reuses a deleted name
        /// is not removed again after being set.
        /// </summary>
        private void UpdateGlobalParameters()
        {
            //remove the global parameters 
            foreach (string s in _toRemoveList)
            {
                GlobalParameterManager.Instance.RemoveGlobalParameter(s);
            }
            _toRemoveList.Clear();

            //add the global parameters
            try
            {
                foreach (DataGridViewRow row in this.amT_DataGridView1.Rows)
                {
                    string name = row.Cells["ColumnPara"].Value.ToString();
                    string originalName = row.Cells["ColumnOriginalName"].Value.ToString();
                    // Missing values and descriptions become empty strings; a null name or type
                    // throws, is caught below, and rows saved before it stay applied.
                    string value = row.Cells["ColumnVal"].Value != null ? row.Cells["ColumnVal"].Value.ToString() : "";
                    string description = row.Cells["ColumnDescription"].Value != null ? row.Cells["ColumnDescription"].Value.ToString() : string.Empty;
                    ParameterValueTypes type = (ParameterValueTypes)Enum.Parse(typeof(ParameterValueTypes), row.Cells["ColumnType"].Value.ToString());

                    GlobalParameterManager.Instance.SetGlobalParameter(name, value, type, description);
                    // The accepted value becomes the new baseline that Load and Load Defaults use.
                    LoadDefaultParameters.Instance.OriginalValues[name] = value;

                    // The new name is set before the old one is removed, and then references to
                    // the old name are rewritten.
                    if (name != originalName)
                    {
                        GlobalParameterManager.Instance.RemoveGlobalParameter(originalName);
                        UpdateTestBlockParameters(originalName, name);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageManager.ShowErrorMessage("Error in Loading Test Properties" + "\n" +
                                                        "Message: " + ex.Message, "Error");
            }
        }

        /// <summary>
        /// Rewrites parameter values that reference the old name as "$(old)", matched
        /// case-insensitively after trimming, in the package parameters and in every test case and
        /// test block; the replacement is upper-cased, so renaming "speed" to "Rate" turns
        /// "$(speed)" into "$(RATE)".
        /// </summary>
        private void UpdateTestBlockParameters(string oldName, string newName)
        {            
            // Now also replace all occurrences of the old name in the package, test cases and test blocks

            //Clone the collection to avoid collection modified exception
            foreach (KeyValuePair<string, ParameterInfo> param in (Parameters)TestCaseManager.Instance.PackageParameters.Clone())
            {
                // Empty values are skipped; only a value that is exactly the reference matches,
                // not one that merely contains it.
                if (!string.IsNullOrEmpty(param.Value.Value) && (param.Value.Value.ToUpper().Trim() == string.Format("$({0})", oldName).ToUpper().Trim()))
                {
                    TestCaseManager.Instance.PackageParameters.SetParameter(param.Key, string.Format("$({0})", newName).ToUpper().Trim(), typeof(string), false);
                }
            }


            foreach (ITestCase testcase in TestCaseManager.Instance.TestCases)
            {
                foreach (KeyValuePair<string, ParameterInfo> param in testcase.GetParameters())
                {
                    if (!string.IsNullOrEmpty(param.Value.Value) && (param.Value.Value.ToUpper().Trim() == string.Format("$({0})", oldName).ToUpper().Trim()))
                    {
                        testcase.SetParameter(param.Key, string.Format("$({0})", newName).ToUpper().Trim(), typeof(string), false);
                    }
                }

                foreach (ILogicTestBlock tb in testcase.TestBlocks)
                {
                    foreach (KeyValuePair<string, ParameterInfo> param in tb.GetParameters())
                    {
                        if (!string.IsNullOrEmpty(param.Value.Value) && (param.Value.Value.ToUpper().Trim() == string.Format("$({0})", oldName).ToUpper().Trim()))
                        {
                            tb.SetParameter(param.Key, string.Format("$({0})", newName).ToUpper().Trim(), typeof(string), false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each selected row is checked against the package file when one exists; a used parameter
        /// is reported with its locations and kept, and any other row is queued for removal and
        /// dropped from the grid.
        /// </summary>
        private void ButtonDeleteParameter_Click(object sender, EventArgs e)
        {

            if (_editMode)
            {

                this.ParametersChanged = true;
                foreach (DataGridViewRow row in amT_DataGridView1.SelectedRows)
                {
                    string originalName = row.Cells["ColumnOriginalName"].Value.ToString();
                    bool isUsed = false;
                    if (File.Exists(TestCaseManager.Instance.CurrentPacakgeFileName))
                    {
                        //Check if global parameter is used
                        isUsed = PackagesManagerLib.PackagesManager.Instance.CheckIfPackageParameterUsed(TestCaseManager.Instance.CurrentPacakgeFileName, originalName.ToLower());
                    }
                    if (isUsed)
                    {
                        // CheckWherePkgParamUsed builds the text that tells the user where the
                        // parameter is used.
                        ShowErrorMessage(PackagesManagerLib.PackagesManager.Instance.CheckWherePkgParamUsed(TestCaseManager.Instance.CurrentPacakgeFileName, originalName.ToLower()), "Package Parameter Error");
                    }
                    else
                    {
                        _toRemoveList.Add(originalName);
                        amT_DataGridView1.Rows.Remove(row);
                    }

                    if (HasErrorText(this.amT_DataGridView1))
                    {
                        ButtonOK.Enabled = false;
                    }
                    else
                    {
                        ButtonOK.Enabled = true;
                    }
                    if (this.amT_DataGridView1.Rows.Count == 0)
                    {
                        ButtonDeleteParameter.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shows an error box through MessageManager and returns its result.
        /// </summary>
        public static DialogResult ShowErrorMessage(string text, string caption)
        {
            return AMT_SW_GUI.MessageManager.ShowErrorMessage(text, caption);
        }

        /// <summary>
        /// Any answer other than Yes or No throws; otherwise returns true for Yes.
        /// </summary>
        private bool DisplayYesNoQuestion(string questionMsg, string testBlockTitle)
        {
            DialogResponse res = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoQuestion, questionMsg, testBlockTitle);
            if ((res != DialogResponse.Yes) && (res != DialogResponse.No))
            {
                throw new Exception("User did not produce input to the presented question");
            }

            return (res == DialogResponse.Yes);
        }

        /// <summary>
        /// Restores values by original name from the defaults file for the current package; when
        /// that gives null, values come from the package file's macros instead.
        /// </summary>
        private void LoadDefault_Click(object sender, EventArgs e)
        {
            string filePath = System.IO.Path.Combine(Utils.GlobalParameter.LoadDefaultParameters.Instance.ProjectPath, Utils.GlobalParameter.LoadDefaultParameters.Instance.XMLFileName);
            Dictionary<string, string> origTestblockParameters = LoadDefaultParameters.Instance.GetOriginalParameters(filePath, LoadDefaultParameters.Instance.CurrentPackageName, false);
            if (origTestblockParameters != null)
            {
                foreach (DataGridViewRow row in amT_DataGridView1.Rows)
                {
                    string key = row.Cells["ColumnOriginalName"].Value.ToString();
                    if (origTestblockParameters.ContainsKey(key))
                    {
                        string newValue;
                        // Attempt to get the value associated with the key
                        if (origTestblockParameters.TryGetValue(key, out newValue))
                        {
                            // Writing a cell raises CellValueChanged, which sets
                            // ParametersChanged, so OK will save the restored values.
                            row.Cells["ColumnVal"].Value = newValue; // Update the cell value
                        }
                    }
                    else
                    {
                        string newValue;
                        // Falls back to the value recorded when the dialog first saw this
                        // parameter.
                        if (LoadDefaultParameters.Instance.OriginalValues.TryGetValue(key, out newValue))
                        {
                            row.Cells["ColumnVal"].Value = newValue; // Update the cell value
                        }
                    }
                }
            }
            else
            {
                if (File.Exists(TestCaseManager.Instance.CurrentPacakgeFileName))
                {
                    PackagesManagerLib.PackagesManager.Instance.Load(TestCaseManager.Instance.CurrentPacakgeFileName);
                    List<Parameter> paramsList = PackagesManager.Instance.Package.Macros;

                    foreach (DataGridViewRow row in amT_DataGridView1.Rows)
                    {
                        string OriginalName = row.Cells["ColumnOriginalName"].Value.ToString();
                        if (GlobalParameterManager.Instance.Exist(OriginalName))
                        {
                            // Macro names match case-insensitively; SingleOrDefault throws if two
                            // macros match.
                            Parameter par = paramsList.SingleOrDefault(s => s.Name.Equals(OriginalName, StringComparison.InvariantCultureIgnoreCase));
                            if (par != null)
                            {
                                // Writes only when the macro value differs from the cell value.
                                if (!par.Value.Equals(row.Cells["ColumnVal"].Value))
                                {
                                    row.Cells["ColumnVal"].Value = par.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commits each pending edit as soon as the cell becomes dirty, so a Type combo choice
        /// raises CellValueChanged at once instead of only when the cell is left.
        /// </summary>
        private void amT_DataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            amT_DataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void SearchParameter_TextChanged(object sender, EventArgs e)
        {
            // The typed text is upper-cased before matching, and the placeholder text is ignored.
            // Rows are hidden when their upper-cased name does not contain that upper-cased text.
            // An empty search shows every row and clears the selection.
            string selectedName = SearchParameter.Text.ToUpper();
            // The comparison is upper-cased, so typing the placeholder phrase in any case is also
            // ignored.
            if (selectedName == "TYPE PARAMETER NAME")
            {
                return;
            }

            try
            {
                SearchParameter.ForeColor = Color.Black;

                foreach (DataGridViewRow row in amT_DataGridView1.Rows)
                {
                    // Each row is first made visible and then hidden if it does not match;
                    // matching rows are selected.
                    amT_DataGridView1.Rows[row.Index].Visible = true;
                    if (row.Cells[0].Value.ToString().ToUpper().Contains(selectedName))
                    {
                        row.Selected = true;
                    }
                    else
                    {
                        amT_DataGridView1.Rows[row.Index].Visible = false;
                    }
                }

                if (String.IsNullOrEmpty(selectedName))
                {
                    amT_DataGridView1.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a row with a null name, are shown in a message box instead of
                // propagating.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clearing the placeholder raises TextChanged with an empty search, which shows all rows
        /// and clears the selection.
        /// </summary>
        private void SearchParameter_Enter(object sender, EventArgs e)
        {
            if (SearchParameter.Text == "Type Parameter Name")
            {
                SearchParameter.Text = "";
            }
        }

        /// <summary>
        /// Setting the placeholder raises TextChanged, which returns early, so the gray color set
        /// next remains.
        /// </summary>
        private void SearchParameter_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(SearchParameter.Text))
            {
                SearchParameter.Text = "Type Parameter Name";
                SearchParameter.ForeColor = Color.Gray;
            }
        }
    }
}
