/*
 * Shows the user-editable automation parameters in a grid, one row per parameter grouped by
 * section, and writes edited values back to the shared AutomationParameters instance and its file.
 * On load, the grid is filled from that instance, and an empty FIT path is replaced with the FIT
 * tool path of the platform that matches the selected system. Each edited value is checked against
 * the type held in the hidden Unit column. An invalid value keeps the cell in edit mode and
 * disables OK. When OK is pressed after a change, a one-time snapshot of the parameters is written
 * before the new values are stored, and Load Defaults reads that snapshot back. Editing is blocked
 * while a test runs: at construction, when the form is shown, and through the package start and
 * end handlers.
 */
using Intel.PeTS.TDK.Plugins;
using System;
using System.Linq;
using System.Windows.Forms;
using Utils;
using APSCommon.General;
using Intel.PeTS.TDK;
using AMT_SW_GUI;
using KeyboardEmulatorUtils.Config;
using System.IO;
using System.Xml.Serialization;
using Utils.Configuration;
using System.Collections.Generic;
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Entiteis;
using System.Security.AccessControl;
using Utils.PlatfromDefinitions;

namespace ComplianceTool
{
    public partial class AutomationConfigurations : BaseForm
    {
        private MainDesign _myMainDesihPtr;
        private bool _editMode;
        private List<string> _toRemoveList;
        public bool ParametersChanged { get; private set; }
        /// <summary>
        /// Holds no entries at construction; the methods below never read it.
        /// </summary>
        private Dictionary<string, string> OriginalValues;
        /// <summary>
        /// Its member names are the only values accepted for a parameter of type TestAnswersSource,
        /// compared exactly, so "imagevalues" is rejected.
        /// </summary>
        public enum TestAnswersSource
        {
            QuestionsToUser,
            ImageValues
        }
        private string WARN_EDIT_PARAMETERS_WHILE_RUN = "You can not edit the automation parameters during test execution.";
        private ErrorProvider errorProvider = new ErrorProvider();
        internal AutomationConfigurations(MainDesign MainForm, bool editMode)
        {
            InitializeComponent();
            this._myMainDesihPtr = MainForm;
            this._editMode = editMode;
            ColumnSection.ReadOnly = true;
            ColumnPara.ReadOnly = true;
            ColumnDescription.ReadOnly = true;
            ColumnType.Visible = false;
            grdAutomationParamters.Dock = DockStyle.None;
            _toRemoveList = new List<string>();
            ParametersChanged = false;
            OriginalValues = new Dictionary<string, string>();
            // During a test run the Load Defaults, OK and Cancel buttons start disabled, and the
            // Shown handler also makes the grid read-only.
            if (_myMainDesihPtr.RunningState != Status.NotRunning)
            {
                amT_OuterButton1.Enabled = false;
                ButtonOK.Enabled = false;
                ButtonCancel.Enabled = false;
            }
        }
        /// <summary>
        /// Matches a package-end event signature; it unlocks the grid, OK and Cancel again but
        /// leaves Load Defaults as it is.
        /// </summary>
        public void AllowEditing(object sender, PackageEndEventArgs eventArgs)
        {
            AllowEdit(true);
            Refresh();
        }

        /// <summary>
        /// Matches a package-start event signature, so an open form locks itself when a test
        /// starts.
        /// </summary>
        public void DisallowEditing(object sender, PackageStartEventArgs eventArgs)
        {
            AllowEdit(false);
            Refresh();
        }

        /// <summary>
        /// Only the grid's ReadOnly flag and the OK and Cancel buttons are switched; Load Defaults
        /// is not touched here.
        /// </summary>
        private void AllowEdit(bool allowEdit)
        {
            grdAutomationParamters.ReadOnly = !allowEdit;
            ButtonOK.Enabled = allowEdit;
            ButtonCancel.Enabled = allowEdit;
        }
        /// <summary>
        /// ParametersChanged is reset before binding, so a reopened form starts unchanged.
        /// </summary>
        private void AutomationParameters_Load(object sender, EventArgs e)
        {
            this.ParametersChanged = false;
            BindParametersGrid(AutomationParameters.Instance);
        }

        /// <summary>
        /// Create the datgrid
        /// </summary>

        private void BindParametersGrid(List<Section> Sections)
        {
            // An exception anywhere below is reported in a message box, and the grid keeps
            // whatever rows were added before the failure.
            try
            {
                var openForms = Application.OpenForms.OfType<MainDesign>();
                SystemEntity systemEntity = new SystemEntity();
                // Without an open MainDesign, the entity stays a new empty SystemEntity, and the
                // null checks below then leave fitPath empty.
                if (openForms.Any())
                {
                    systemEntity = ConfigCore.ConfigEngine.ConfigRepository.Instance.GetSelectedOrFirstEntity(ConfigCore.DataStructure.Entiteis.EntityRole.SYSTEM_MACHINE) as SystemEntity;
                }
                string fitPath = string.Empty;
                if (systemEntity != null && systemEntity.SystemBlock != null && systemEntity.SystemBlock.PlatformData != null)
                {
                    PlatformVersion platfromVersion = systemEntity.SystemBlock.PlatformData.Platform;
                    // The platform is matched by comparing its ToString() with APSPlatformVersion;
                    // with no match, fitPath stays empty.
                    var supportedPlatform = SupportedPlatformsConfigurations.Instance.SupportedPlatforms.FirstOrDefault(s => s.APSPlatformVersion == platfromVersion.ToString());
                    if (supportedPlatform != null)
                    {
                        fitPath = SupportedPlatformsConfigurations.Instance.SelectSystemTool(SystemToolType.FIT.ToString(), supportedPlatform.ID.ToString()).Path;
                    }
                }

                // Removing the current row moves the selection to another row, so the loop runs
                // until no row remains; this lets Load Defaults rebind without duplicating rows.
                while (grdAutomationParamters.CurrentRow != null)
                    grdAutomationParamters.Rows.Remove(grdAutomationParamters.CurrentRow);

                foreach (var section in Sections)
                {
                    // Sections not editable by the user get no rows, so UpdateAutomationParameters
                    // never writes to them.
                    if (section.EditableByUser)
                    {
                        foreach (var parameter in section.AutomationParameter)
                        {
                            if (section.SectionName.Equals("FIT") && parameter.Name.Equals("FITPath") && string.IsNullOrEmpty(parameter.Value))
                            {
                                // The value is written into the source parameter object itself,
                                // not only into the grid, so the bound list keeps the resolved
                                // path.
                                parameter.Value = fitPath;
                            }
                            // The values must follow the designer's column order: Section,
                            // Parameter, Value, Description, Type (the grid has no column for a sixth
                            // value, which Mono refuses). Other code reads the type by the name
                            // "ColumnType" and the value by the index 2.
                            grdAutomationParamters.Rows.Add(section.SectionName, parameter.Name, parameter.Value, parameter.Description, parameter.Type);
                        }

                    }
                }

                grdAutomationParamters.ReadOnly = false;
                grdAutomationParamters.Dock = DockStyle.None;
            }
            catch (Exception ex)
            {
                ProgramMessage.ShowErrorMessage(String.Format("Error while reading automation configurations: {0}", ex.Message), "Error");
            }
        }
        #region event handlers


        /// <summary>
        /// Any cell change marks the form as changed, including values set by the file dialog; OK
        /// then saves.
        /// </summary>
        private void amT_DataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            ParametersChanged = true;
        }


        private void amT_DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The cast assumes the cell holds a string. A null value becomes an empty string, so
            // later reads of the cell never see null.
            if (string.IsNullOrEmpty((string)grdAutomationParamters.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
            {
                grdAutomationParamters.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
            }
            errorProvider.Clear();
        }

        private void PackageParameters_Shown(object sender, EventArgs e)
        {
            // A test already running when the form appears gets a warning, and the grid is locked
            // as well as the buttons.
            if (_myMainDesihPtr.RunningState != Status.NotRunning)
            {
                MessageManager.ShowWarningMessage(WARN_EDIT_PARAMETERS_WHILE_RUN, "Warning", MessageBoxButtons.OK, this);
                AllowEdit(false);
                Refresh();
            }
        }
        #endregion
        private void amT_DataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the Value column is validated; the other visible columns are read-only.
            string columnNewValue = "ColumnVal";
            if (grdAutomationParamters.Columns[e.ColumnIndex].Name == columnNewValue)
            {
                ValidateValues(e, columnNewValue);
            }
        }


        private void ValidateValues(DataGridViewCellValidatingEventArgs e, string valueColumn)
        {
            // ErrorProvider is a field and lives for the whole form; the blink style is set again
            // on each validation.
            grdAutomationParamters.Refresh();
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            // The type comes from the hidden Unit column as an enum name; Enum.Parse throws if
            // that text is not a member of AutoParameterTypes.
            AutoParameterTypes type = (AutoParameterTypes)Enum.Parse(typeof(AutoParameterTypes), grdAutomationParamters["ColumnType", e.RowIndex].Value.ToString());
            var newVal = e.FormattedValue.ToString();
            // The old error is cleared first, so a corrected value removes its mark; if the new
            // value is also wrong, the mark is set again below.
            grdAutomationParamters[valueColumn, e.RowIndex].ErrorText = "";
            // Values are checked while no test runs (the only time they can be edited).
            if (_myMainDesihPtr.RunningState == Status.NotRunning)
            {
                switch (type)
                {
                    case AutoParameterTypes.BOOL:
                        // The comparison ignores case, so "True" and "FALSE" pass but "1" or "yes"
                        // fail.
                        if (!(newVal.ToLower() == "true" || newVal.ToLower() == "false"))
                        {
                            string err = "Invalid value. Value should be a boolean value";
                            ErrorEditor(e, err, valueColumn);
                        }
                        break;
                    case AutoParameterTypes.APSConnector:
                        // Enum.IsDefined with a string needs the exact member name, with the same
                        // case.
                        if (!Enum.IsDefined(typeof(APSConnector), newVal))
                        {
                            string err = "Invalid value. Value should be a valid APS connector name, e.g. Ex1";
                            ErrorEditor(e, err, valueColumn);
                        }
                        break;
                    case AutoParameterTypes.COMPort:
                        if (!Enum.IsDefined(typeof(COMPort), newVal))
                        {
                            string err = "Invalid value. Value should be a valid Communication Port name, e.g. COM1 ";
                            ErrorEditor(e, err, valueColumn);
                        }
                        break;
                    case AutoParameterTypes.FilePath:
                        // An empty or whitespace-only value is accepted, so a file path can be
                        // cleared; any other text must name an existing file.
                        if (!File.Exists(newVal) && !string.IsNullOrWhiteSpace(newVal) && !string.IsNullOrEmpty(newVal))
                        {
                            string err = "Invalid value. File does not exist ";
                            ErrorEditor(e, err, valueColumn);
                        }
                        break;
                    case AutoParameterTypes.TestAnswersSource:
                        string[] sources = Enum.GetNames(typeof(TestAnswersSource));
                        string allOprions = string.Join(",", sources);
                        // For example, with the enum above the message lists
                        // "QuestionsToUser,ImageValues".
                        if (!sources.Any(x => x == newVal))
                        {
                            string err = $"Invalid value. Value should be one of the following: {allOprions}";
                            ErrorEditor(e, err, valueColumn);
                        }
                        break;
                    default:
                        break;
                }
                // OK stays disabled while any cell in the grid still carries error text, not only
                // the cell just checked.
                if (HasErrorText(grdAutomationParamters))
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
        /// Marks the cell's error text, cancels validation so the cell stays in edit mode, and
        /// places the provider icon inside the editor's right edge.
        /// </summary>
        private void ErrorEditor(DataGridViewCellValidatingEventArgs e, string errorMessage, string valueColumn)
        {
            Control control = grdAutomationParamters.EditingControl;
            // With no active editing control, nothing is marked and validation is not cancelled.
            if (control != null)
            {
                grdAutomationParamters[valueColumn, e.RowIndex].ErrorText = errorMessage;
                e.Cancel = true;
                errorProvider.SetError(control, errorMessage);
                errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleRight);
                errorProvider.SetIconPadding(control, -15);
            }
        }

        /// <summary>
        /// Scans every cell of every row and stops at the first non-empty error text.
        /// </summary>
        private bool HasErrorText(DataGridView amT_DataGridView1)
        {
            foreach (DataGridViewRow row in amT_DataGridView1.Rows)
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
        /// OK also has DialogResult.OK, so the form closes either way; values are stored only if a
        /// cell changed or defaults were loaded.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (ParametersChanged)
                UpdateAutomationParameters();
        }

        private void UpdateAutomationParameters()
        {
            AutomationParameters automationAutoParameters = AutomationParameters.Instance;
            // The snapshot is taken before any grid value is copied in, so it holds the values as
            // they were before this save.
            SaveOriginalParamtersToFile(automationAutoParameters);
            foreach (DataGridViewRow row in grdAutomationParamters.Rows)
            {
                // Each row is matched back by section name and parameter name; the lookups assume
                // both still exist in the instance.
                var sectionName = row.Cells["ColumnSection"].Value.ToString();
                var paramName = row.Cells["ColumnPara"].Value.ToString();
                var value = row.Cells["ColumnVal"].Value == null ? "" : row.Cells["ColumnVal"].Value.ToString();

                var param = automationAutoParameters.FirstOrDefault(x => x.SectionName == sectionName).AutomationParameter.FirstOrDefault(p => p.Name == paramName);
                param.Value = value;
            }
            // The changed values are written to the in-memory instance first, then to the
            // parameters file in one step.
            automationAutoParameters.UpdateParametersFile();
        }

        private static void SaveOriginalParamtersToFile(AutomationParameters _automationParameters)
        {
            var path = AppConfig.AutomationParametersOriginalXML;
            // The snapshot is written only once, while no snapshot file exists, so later saves
            // never overwrite it and Load Defaults always returns the earliest saved state.
            if (!File.Exists(path))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(_automationParameters.GetType());
                using (TextWriter writer = new StreamWriter(path))
                {
                    xmlSerializer.Serialize(writer, _automationParameters);
                    // The rules are re-applied on Windows only; Mono has no file access rules.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        File.SetAccessControl(path, new FileSecurity(path, AccessControlSections.Access));
                    writer.Close();
                }
            }
        }

        private void amT_DataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Row 0 has no row above it, so its section name is always shown.
            if (e.RowIndex < 1)
            {
                return;
            }

            // Blanks a section name equal to the one in the row above. For example, sections FIT,
            // FIT, General are shown as FIT, blank, General; the stored value is unchanged.
            if (IsRepeatedCellValue(e.RowIndex, e.ColumnIndex))
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;
            }
        }

        private bool IsRepeatedCellValue(int rowIndex, int colIndex)
        {
            // Only column 0, the section column, is ever treated as repeated.
            if (colIndex != 0)
            {
                return false;
            }

            var curCell = grdAutomationParamters.Rows[rowIndex].Cells[colIndex];
            var prevCell = grdAutomationParamters.Rows[rowIndex - 1].Cells[colIndex];

            // Reference equality covers two nulls; otherwise both values are compared as strings.
            if (curCell.Value == prevCell.Value || (curCell.Value != null && prevCell.Value != null && curCell.Value.ToString() == prevCell.Value.ToString()))
                return true;

            return false;
        }

        private void amT_DataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Every cell loses its bottom border, so a single top border marks where each section
            // group starts.
            e.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;

            // Header cells (index -1) and row 0 keep the default top border.
            if (e.RowIndex < 1 || e.ColumnIndex < 0)
            {
                return;
            }

            if (IsRepeatedCellValue(e.RowIndex, e.ColumnIndex))
            {
                e.AdvancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            }
            else
            {
                e.AdvancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.Single;
            }
        }

        private void LoadDefault_Click(object sender, EventArgs e)
        {
            // The flag is set and OK enabled before anything is loaded, so OK saves the loaded
            // values even if no cell is edited afterwards.
            ParametersChanged = true;
            ButtonOK.Enabled = true;
            AutomationParameters defaultAutomationAutoParameters = null;
            // Without a snapshot file, the current instance is bound again, which shows the values
            // already in use.
            if (File.Exists(AppConfig.AutomationParametersOriginalXML))
            {
                defaultAutomationAutoParameters = XmlUtils.Deserialize<AutomationParameters>(AppConfig.AutomationParametersOriginalXML, null);
            }
            else
            {
                defaultAutomationAutoParameters = AutomationParameters.Instance;
            }
            BindParametersGrid(defaultAutomationAutoParameters);
        }

        /// <summary>
        /// Opens a file browser for file path values on a double click.
        /// </summary>
        private void autoDataGrid_DoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click on a column header has row index -1 and is ignored.
            if (e.RowIndex < 0)
            {
                return;
            }
            // The file browser is offered only while no test runs, when the values can be edited.
            if (_myMainDesihPtr.RunningState == Status.NotRunning)
            {
                AutoParameterTypes type = (AutoParameterTypes)Enum.Parse(typeof(AutoParameterTypes), grdAutomationParamters["ColumnType", e.RowIndex].Value.ToString());
                // Index 2 is the Value column in the designer's order; the dialog opens only for
                // FilePath parameters.
                if (e.ColumnIndex == 2)
                {
                    DataGridViewCell areacell = grdAutomationParamters.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if (type.Equals(AutoParameterTypes.FilePath))
                    {
                        using (OpenFileDialog ofd = new OpenFileDialog())
                        {
                            ofd.RestoreDirectory = false;
                            // When the cell already names an existing file, the dialog opens in
                            // that file's folder with the file selected; otherwise it opens with
                            // its default location.
                            if (File.Exists(areacell.Value.ToString()))
                            {
                                ofd.InitialDirectory = Path.GetDirectoryName(areacell.Value.ToString());
                                ofd.FileName = areacell.Value.ToString();
                            }
                            if (ofd.ShowDialog() == DialogResult.OK)
                            {
                                // Cancelling the dialog leaves the value unchanged; a chosen file
                                // replaces it and raises CellValueChanged.
                                areacell.Value = ofd.FileName;
                            }
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The ErrorProvider was not created in the components container, so it is disposed
            // separately.
            if (errorProvider != null)
            {
                errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
