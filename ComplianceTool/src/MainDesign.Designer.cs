namespace ComplianceTool
{
    using AMT_SW_GUI;
    using System.Drawing;
    using PETSCustomControls;
    using PackagesManagerLib;

    partial class MainDesign
    {

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDesign));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.apS_Panel_Controls = new APS_Panel();
            this.lblPreprodWarning = new System.Windows.Forms.Label();
            this.btnSUT = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.Ip_panel = new System.Windows.Forms.Panel();
            this.arrowSut = new System.Windows.Forms.PictureBox();
            this.labelSut = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnInfo = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.component_Menu_Item_Main = new AMT_SW_GUI.Component_Menu_Item(this.components);
            this.toolStripMenuItemPackage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSearchTestCases = new System.Windows.Forms.ToolStripMenuItem();
            this.recentPackagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.newPackageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editPackageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runMultiplePackagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemPackageParam = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemStepsPane = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAPSControls = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.systemsUnderTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.powerProviderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GeneralParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FWSTSMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SysScope_InfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmVerifyPlatformDevices = new System.Windows.Forms.ToolStripMenuItem();
            this.RunSutConfigurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collectTestOperatorDataOnFailureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audibleNotificationsDuringTestingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSkipGetBatteryChargeRemaining = new System.Windows.Forms.ToolStripMenuItem();
            this.automationConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRun = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRunPackage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPause = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRunAutomatic = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFailureBehavior = new System.Windows.Forms.ToolStripMenuItem();
            this.goToNextStepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToNextSubTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToNextIterationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToNextTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAskUser = new System.Windows.Forms.ToolStripMenuItem();
            this.abortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenueItemReport = new System.Windows.Forms.ToolStripMenuItem();
            this.viewReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openReportFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateExcelTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmTools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsPrerequisitesManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMeHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorCompliancy = new System.Windows.Forms.ToolStripSeparator();
            this.imageListRun = new System.Windows.Forms.ImageList(this.components);
            this.panel5 = new System.Windows.Forms.Panel();
            this.backgroundWorkerTesting = new StoppableBackgroundWorker();
            this.openProjectFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuStripSteps = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripStepProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSelectStep = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripUnselectStep = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSelectStepAllBellow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSelectStepAllAbove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.deelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSelectSubTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripUnselectSubTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSelectAllAutomatedSubTests = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemReport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteStepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayStepInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.diplaySetupStepDiscriptoinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripTestCases = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemNewTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripClone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripUnselect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.failureBehaviorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nestStepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextSubTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextIterationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inheritToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSelectAllAutomated = new System.Windows.Forms.ToolStripMenuItem();
            this.deselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripShowCompliancyGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripViewTCReport = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListPause = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageListProgressIcons = new System.Windows.Forms.ImageList(this.components);
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.statusStripSut = new System.Windows.Forms.StatusStrip();
            this.networkStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.LocalAgentLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabellocalAgentConnectivity = new System.Windows.Forms.ToolStripStatusLabel();
            this.systemStateStatusTextLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.systemStateStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MEStateStatusTextLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MEStateStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.powerSourceStatusTextLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.powerSourceStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.counterStatusTextLable = new System.Windows.Forms.ToolStripStatusLabel();
            this.counterStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelGrids = new System.Windows.Forms.Panel();
            this.splitterGrids = new System.Windows.Forms.Splitter();
            this.panelUp = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.pictureBoxProcessing_Test = new System.Windows.Forms.PictureBox();
            this.DGV_TestCases = new System.Windows.Forms.DataGridView();
            this.TestCaseID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCaseRun = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.TestCaseName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCaseDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCaseRepeat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCaseFailureBehavior = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TestCaseStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelSperator = new System.Windows.Forms.Panel();
            this.innerGrid1 = new InnerGrid();
            this.panelDown = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.pictureBoxProcessing_step = new System.Windows.Forms.PictureBox();
            this.DGV_TestBlocks = new System.Windows.Forms.DataGridView();
            this.TestBlockID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestBlockRun = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.TestBlockName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestBlockDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestBlockParameter = new System.Windows.Forms.DataGridViewImageColumn();
            this.TestBlockFailureBehavior = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TestBlockStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestBlockSubTestName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.innerGrid2 = new InnerGrid();
            this.editTabControl = new AMT_SW_GUI.AMTFlatTabControl();
            this.tabToolkit = new System.Windows.Forms.TabPage();
            this.addTestSteps1 = new AddTestSteps();
            this.btnNewTest = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnNewPackage = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.tabProperties = new System.Windows.Forms.TabPage();
            this.stepsProperties = new StepsProperties();
            this.contextMenuStripProgressLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorSutsMenu = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSutManageItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SutsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStripSelection = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SplitterEditGrids = new System.Windows.Forms.SplitContainer();
            this.PanelEdit = new AMT_SW_GUI.InnerPane();
            this.CloseEditMode = new System.Windows.Forms.Button();
            this.tabRunMultiple = new AMT_SW_GUI.AMTFlatTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbxManualTests = new System.Windows.Forms.CheckBox();
            this.DGV_Packages = new System.Windows.Forms.DataGridView();
            this.PackageOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PackageRun = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PackageName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PackageStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReportPackage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.browseResultsDirectorybtn = new System.Windows.Forms.Button();
            this.txtPackagesResultsPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.browsePackagesDirectorybtn = new System.Windows.Forms.Button();
            this.txtPackagesDirectoryPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.contextMenuNewTest = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolsUpdaterInBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.aPSShowControlPanelTimer = new System.Windows.Forms.Timer(this.components);
            this.localAgentCheckBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.statusBarBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.openPackageDirectoryDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.savePackagesResultDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.contextMenuStripPackages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSelectAllPackages = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUnselectAllPackages = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.Ip_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowSut)).BeginInit();
            this.panel1.SuspendLayout();
            this.component_Menu_Item_Main.SuspendLayout();
            this.contextMenuStripSteps.SuspendLayout();
            this.contextMenuStripTestCases.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStripSut.SuspendLayout();
            this.panelGrids.SuspendLayout();
            this.panelUp.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProcessing_Test)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_TestCases)).BeginInit();
            this.panelDown.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProcessing_step)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_TestBlocks)).BeginInit();
            this.editTabControl.SuspendLayout();
            this.tabToolkit.SuspendLayout();
            this.tabProperties.SuspendLayout();
            this.contextMenuStripProgressLog.SuspendLayout();
            this.SutsMenuStrip.SuspendLayout();
            this.contextMenuStripSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitterEditGrids)).BeginInit();
            this.SplitterEditGrids.Panel1.SuspendLayout();
            this.SplitterEditGrids.Panel2.SuspendLayout();
            this.SplitterEditGrids.SuspendLayout();
            this.PanelEdit.SuspendLayout();
            this.tabRunMultiple.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Packages)).BeginInit();
            this.contextMenuNewTest.SuspendLayout();
            this.contextMenuStripPackages.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1019, 79);
            this.panel2.TabIndex = 9;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(893, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(126, 79);
            this.panel3.TabIndex = 3;
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel4.BackgroundImage")));
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Controls.Add(this.apS_Panel_Controls);
            this.panel4.Controls.Add(this.lblPreprodWarning);
            this.panel4.Controls.Add(this.btnSUT);
            this.panel4.Controls.Add(this.btnHelp);
            this.panel4.Controls.Add(this.Ip_panel);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(321, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(698, 79);
            this.panel4.TabIndex = 4;
            // 
            // apS_Panel_Controls
            // 
            this.apS_Panel_Controls.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.apS_Panel_Controls.BackColor = System.Drawing.Color.Transparent;
            this.apS_Panel_Controls.ConfigDeviceBlock = null;
            this.apS_Panel_Controls.Location = new System.Drawing.Point(19, 14);
            this.apS_Panel_Controls.Name = "apS_Panel_Controls";
            this.apS_Panel_Controls.Size = new System.Drawing.Size(304, 70);
            this.apS_Panel_Controls.TabIndex = 20;
            // 
            // lblPreprodWarning
            // 
            this.lblPreprodWarning.AutoSize = true;
            this.lblPreprodWarning.BackColor = System.Drawing.Color.White;
            this.lblPreprodWarning.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPreprodWarning.ForeColor = System.Drawing.Color.Red;
            this.lblPreprodWarning.Location = new System.Drawing.Point(3, 0);
            this.lblPreprodWarning.Name = "lblPreprodWarning";
            this.lblPreprodWarning.Size = new System.Drawing.Size(349, 21);
            this.lblPreprodWarning.TabIndex = 19;
            this.lblPreprodWarning.Text = "Pre-Production SW for testing purposes only";
            // 
            // btnSUT
            // 
            this.btnSUT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSUT.BackColor = System.Drawing.Color.Transparent;
            this.btnSUT.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnSUT.FlatAppearance.BorderSize = 0;
            this.btnSUT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSUT.ForeColor = System.Drawing.Color.Transparent;
            this.btnSUT.Image = ((System.Drawing.Image)(resources.GetObject("btnSUT.Image")));
            this.btnSUT.Location = new System.Drawing.Point(349, 29);
            this.btnSUT.Name = "btnSUT";
            this.btnSUT.Size = new System.Drawing.Size(30, 30);
            this.btnSUT.TabIndex = 13;
            this.btnSUT.UseVisualStyleBackColor = false;
            this.btnSUT.Click += new System.EventHandler(this.buttonSUT_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnHelp.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnHelp.FlatAppearance.BorderSize = 0;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.ForeColor = System.Drawing.Color.Transparent;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.Location = new System.Drawing.Point(547, 29);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(30, 30);
            this.btnHelp.TabIndex = 11;
            this.btnHelp.UseVisualStyleBackColor = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // Ip_panel
            // 
            this.Ip_panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Ip_panel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Ip_panel.BackgroundImage")));
            this.Ip_panel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Ip_panel.Controls.Add(this.arrowSut);
            this.Ip_panel.Controls.Add(this.labelSut);
            this.Ip_panel.Location = new System.Drawing.Point(380, 29);
            this.Ip_panel.Name = "Ip_panel";
            this.Ip_panel.Size = new System.Drawing.Size(160, 23);
            this.Ip_panel.TabIndex = 17;
            // 
            // arrowSut
            // 
            this.arrowSut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.arrowSut.Image = global::ComplianceTool.Properties.Resources.arrow_close;
            this.arrowSut.Location = new System.Drawing.Point(142, 8);
            this.arrowSut.Name = "arrowSut";
            this.arrowSut.Size = new System.Drawing.Size(15, 15);
            this.arrowSut.TabIndex = 18;
            this.arrowSut.TabStop = false;
            this.arrowSut.Click += new System.EventHandler(this.arrowSut_Click);
            // 
            // labelSut
            // 
            this.labelSut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSut.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelSut.Location = new System.Drawing.Point(2, 0);
            this.labelSut.Name = "labelSut";
            this.labelSut.Size = new System.Drawing.Size(155, 23);
            this.labelSut.TabIndex = 14;
            this.labelSut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelSut.TextChanged += new System.EventHandler(this.labelSut_TextChanged);
            this.labelSut.Click += new System.EventHandler(this.arrowSut_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.btnInfo);
            this.panel1.Controls.Add(this.btnRun);
            this.panel1.Controls.Add(this.btnReport);
            this.panel1.Controls.Add(this.btnAbort);
            this.panel1.Controls.Add(this.btnPause);
            this.panel1.Controls.Add(this.component_Menu_Item_Main);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(321, 79);
            this.panel1.TabIndex = 2;
            // 
            // btnInfo
            // 
            this.btnInfo.BackColor = System.Drawing.Color.Transparent;
            this.btnInfo.Enabled = false;
            this.btnInfo.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnInfo.FlatAppearance.BorderSize = 0;
            this.btnInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInfo.ForeColor = System.Drawing.Color.Transparent;
            this.btnInfo.Image = ((System.Drawing.Image)(resources.GetObject("btnInfo.Image")));
            this.btnInfo.Location = new System.Drawing.Point(187, 29);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(30, 30);
            this.btnInfo.TabIndex = 12;
            this.btnInfo.UseVisualStyleBackColor = false;
            this.btnInfo.Visible = false;
            // 
            // btnRun
            // 
            this.btnRun.BackColor = System.Drawing.Color.Transparent;
            this.btnRun.Enabled = false;
            this.btnRun.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnRun.FlatAppearance.BorderSize = 0;
            this.btnRun.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRun.ForeColor = System.Drawing.Color.Transparent;
            this.btnRun.ImageKey = "(none)";
            this.btnRun.Location = new System.Drawing.Point(40, 29);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(30, 30);
            this.btnRun.TabIndex = 11;
            this.btnRun.UseVisualStyleBackColor = false;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnReport
            // 
            this.btnReport.BackColor = System.Drawing.Color.Transparent;
            this.btnReport.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnReport.FlatAppearance.BorderSize = 0;
            this.btnReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReport.ForeColor = System.Drawing.Color.Transparent;
            this.btnReport.Image = ((System.Drawing.Image)(resources.GetObject("btnReport.Image")));
            this.btnReport.Location = new System.Drawing.Point(125, 29);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(30, 30);
            this.btnReport.TabIndex = 10;
            this.btnReport.UseVisualStyleBackColor = false;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnAbort
            // 
            this.btnAbort.BackColor = System.Drawing.Color.Transparent;
            this.btnAbort.Enabled = false;
            this.btnAbort.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnAbort.FlatAppearance.BorderSize = 0;
            this.btnAbort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAbort.ForeColor = System.Drawing.Color.Transparent;
            this.btnAbort.Image = ((System.Drawing.Image)(resources.GetObject("btnAbort.Image")));
            this.btnAbort.Location = new System.Drawing.Point(95, 29);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(30, 30);
            this.btnAbort.TabIndex = 10;
            this.btnAbort.UseVisualStyleBackColor = false;
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.Transparent;
            this.btnPause.Enabled = false;
            this.btnPause.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnPause.FlatAppearance.BorderSize = 0;
            this.btnPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPause.ForeColor = System.Drawing.Color.Transparent;
            this.btnPause.Image = ((System.Drawing.Image)(resources.GetObject("btnPause.Image")));
            this.btnPause.Location = new System.Drawing.Point(65, 29);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(30, 30);
            this.btnPause.TabIndex = 8;
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // component_Menu_Item_Main
            // 
            this.component_Menu_Item_Main.BackColor = System.Drawing.Color.Transparent;
            this.component_Menu_Item_Main.Dock = System.Windows.Forms.DockStyle.None;
            this.component_Menu_Item_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPackage,
            this.toolStripMenuItemView,
            this.settingsToolStripMenuItem,
            this.toolStripMenuItemRun,
            this.ToolStripMenueItemReport,
            this.tsmTools,
            this.toolStripMenuItemMeHelp});
            this.component_Menu_Item_Main.Location = new System.Drawing.Point(0, 0);
            this.component_Menu_Item_Main.Name = "component_Menu_Item_Main";
            this.component_Menu_Item_Main.Size = new System.Drawing.Size(526, 24);
            this.component_Menu_Item_Main.TabIndex = 13;
            this.component_Menu_Item_Main.Text = "component_Menu_Item_";
            // 
            // toolStripMenuItemPackage
            // 
            this.toolStripMenuItemPackage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpen,
            this.recentPackagesToolStripMenuItem,
            this.toolStripMenuItemSaveAs,
            this.toolStripMenuItemSave,
            this.newPackageToolStripMenuItem,
            this.editPackageToolStripMenuItem,
            this.runMultiplePackagesToolStripMenuItem,
            this.toolStripMenuItemSearchTestCases,
            this.toolStripSeparator1,
            this.toolStripMenuItemPackageParam,
            this.toolStripSeparator2,
            this.toolStripMenuItemExit});
            this.toolStripMenuItemPackage.Name = "toolStripMenuItemPackage";
            this.toolStripMenuItemPackage.Size = new System.Drawing.Size(63, 20);
            this.toolStripMenuItemPackage.Text = "Package";
            this.toolStripMenuItemPackage.Click += new System.EventHandler(this.toolStripMenuItemPackage_Click);
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.toolStripMenuItemOpen.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemOpen.Text = "Open...";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
            // 
            // toolStripMenuItemSearchTestCases
            // 
            this.toolStripMenuItemSearchTestCases.Name = "toolStripMenuItemSearchTestCases";
            this.toolStripMenuItemSearchTestCases.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.toolStripMenuItemSearchTestCases.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemSearchTestCases.Text = "Find Test Case...";
            this.toolStripMenuItemSearchTestCases.Click += new System.EventHandler(this.toolStripMenuItemSearchTestCases_Click);
            // 
            // recentPackagesToolStripMenuItem
            // 
            this.recentPackagesToolStripMenuItem.Name = "recentPackagesToolStripMenuItem";
            this.recentPackagesToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.recentPackagesToolStripMenuItem.Text = "Recent Packages";
            // 
            // toolStripMenuItemSaveAs
            // 
            this.toolStripMenuItemSaveAs.Enabled = false;
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.toolStripMenuItemSaveAs.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemSaveAs.Text = "Save As...";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.toolStripMenuItemSaveAs_Click);
            // 
            // toolStripMenuItemSave
            // 
            this.toolStripMenuItemSave.Enabled = false;
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.toolStripMenuItemSave.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemSave.Text = "Save";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripMenuItemSave_Click_1);
            // 
            // newPackageToolStripMenuItem
            // 
            this.newPackageToolStripMenuItem.Name = "newPackageToolStripMenuItem";
            this.newPackageToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newPackageToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.newPackageToolStripMenuItem.Text = "New";
            this.newPackageToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // editPackageToolStripMenuItem
            // 
            this.editPackageToolStripMenuItem.Enabled = false;
            this.editPackageToolStripMenuItem.Name = "editPackageToolStripMenuItem";
            this.editPackageToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.editPackageToolStripMenuItem.Text = "Edit";
            this.editPackageToolStripMenuItem.Click += new System.EventHandler(this.editPackageToolStripMenuItem_Click);
            // 
            // runMultiplePackagesToolStripMenuItem
            // 
            this.runMultiplePackagesToolStripMenuItem.Name = "runMultiplePackagesToolStripMenuItem";
            this.runMultiplePackagesToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.runMultiplePackagesToolStripMenuItem.Text = "Run Multiple";
            this.runMultiplePackagesToolStripMenuItem.Click += new System.EventHandler(this.runMultiplePackagesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemPackageParam
            // 
            this.toolStripMenuItemPackageParam.Enabled = false;
            this.toolStripMenuItemPackageParam.Name = "toolStripMenuItemPackageParam";
            this.toolStripMenuItemPackageParam.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemPackageParam.Text = "Package Parameters...";
            this.toolStripMenuItemPackageParam.Click += new System.EventHandler(this.toolStripGlobalParam_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemExit.Text = "Exit";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.toolStripMenuItemExit_Click);
            // 
            // toolStripMenuItemView
            // 
            this.toolStripMenuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemStepsPane,
            this.toolStripMenuItemAPSControls});
            this.toolStripMenuItemView.Name = "toolStripMenuItemView";
            this.toolStripMenuItemView.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItemView.Text = "View";
            this.toolStripMenuItemView.Click += new System.EventHandler(this.toolStripMenuItemView_Click);
            // 
            // toolStripMenuItemStepsPane
            // 
            this.toolStripMenuItemStepsPane.Checked = true;
            this.toolStripMenuItemStepsPane.CheckOnClick = true;
            this.toolStripMenuItemStepsPane.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemStepsPane.Name = "toolStripMenuItemStepsPane";
            this.toolStripMenuItemStepsPane.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItemStepsPane.Text = "Steps Pane";
            this.toolStripMenuItemStepsPane.CheckStateChanged += new System.EventHandler(this.toolStripMenuItemStepsPane_CheckStateChanged);
            this.toolStripMenuItemStepsPane.Click += new System.EventHandler(this.toolStripMenuItemStepsPane_Click);
            // 
            // toolStripMenuItemAPSControls
            // 
            this.toolStripMenuItemAPSControls.Checked = true;
            this.toolStripMenuItemAPSControls.CheckOnClick = true;
            this.toolStripMenuItemAPSControls.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemAPSControls.Name = "toolStripMenuItemAPSControls";
            this.toolStripMenuItemAPSControls.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItemAPSControls.Text = "PETS Power Provider Controls";
            this.toolStripMenuItemAPSControls.Click += new System.EventHandler(this.toolStripMenuItemAPSControls_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.systemsUnderTestToolStripMenuItem,
            this.powerProviderToolStripMenuItem,
            this.GeneralParametersToolStripMenuItem,
            this.FWSTSMenuItem,
            this.SysScope_InfoToolStripMenuItem,
            this.tsmVerifyPlatformDevices,
            this.RunSutConfigurationMenuItem,
            this.collectTestOperatorDataOnFailureToolStripMenuItem,
            this.audibleNotificationsDuringTestingMenuItem,
            this.tsmSkipGetBatteryChargeRemaining,
            this.automationConfigurationToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // systemsUnderTestToolStripMenuItem
            // 
            this.systemsUnderTestToolStripMenuItem.Name = "systemsUnderTestToolStripMenuItem";
            this.systemsUnderTestToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.systemsUnderTestToolStripMenuItem.Text = "Systems Under Test...";
            this.systemsUnderTestToolStripMenuItem.Click += new System.EventHandler(this.systemsUnderTestToolStripMenuItem_Click);
            // 
            // powerProviderToolStripMenuItem
            // 
            this.powerProviderToolStripMenuItem.Name = "powerProviderToolStripMenuItem";
            this.powerProviderToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.powerProviderToolStripMenuItem.Text = "Current Power Provider...";
            this.powerProviderToolStripMenuItem.Click += new System.EventHandler(this.powerProviderToolStripMenuItem_Click);
            // 
            // GeneralParametersToolStripMenuItem
            // 
            this.GeneralParametersToolStripMenuItem.Name = "GeneralParametersToolStripMenuItem";
            this.GeneralParametersToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.GeneralParametersToolStripMenuItem.Text = "General Parameters...";
            this.GeneralParametersToolStripMenuItem.Click += new System.EventHandler(this.GeneralParametersToolStripMenuItem_Click);
            // 
            // FWSTSMenuItem
            // 
            this.FWSTSMenuItem.Checked = true;
            this.FWSTSMenuItem.CheckOnClick = true;
            this.FWSTSMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FWSTSMenuItem.Name = "FWSTSMenuItem";
            this.FWSTSMenuItem.Size = new System.Drawing.Size(304, 22);
            this.FWSTSMenuItem.Text = "Include FWSTS Data Collection";
            this.FWSTSMenuItem.Click += new System.EventHandler(this.FWSTSMenuItem_Click);
            // 
            // SysScope_InfoToolStripMenuItem
            // 
            this.SysScope_InfoToolStripMenuItem.Checked = true;
            this.SysScope_InfoToolStripMenuItem.CheckOnClick = true;
            this.SysScope_InfoToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SysScope_InfoToolStripMenuItem.Name = "SysScope_InfoToolStripMenuItem";
            this.SysScope_InfoToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.SysScope_InfoToolStripMenuItem.Text = "Include SysScope Information";
            this.SysScope_InfoToolStripMenuItem.Visible = false;
            this.SysScope_InfoToolStripMenuItem.Click += new System.EventHandler(this.IncludePITInfoToolStripMenuItem_Click);
            // 
            // tsmVerifyPlatformDevices
            // 
            this.tsmVerifyPlatformDevices.Checked = true;
            this.tsmVerifyPlatformDevices.CheckOnClick = true;
            this.tsmVerifyPlatformDevices.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmVerifyPlatformDevices.Name = "tsmVerifyPlatformDevices";
            this.tsmVerifyPlatformDevices.Size = new System.Drawing.Size(304, 22);
            this.tsmVerifyPlatformDevices.Text = "Run Verify Platform Devices Test Step";
            this.tsmVerifyPlatformDevices.Click += new System.EventHandler(this.tsmVerifyPlatformDevices_Click);
            // 
            // RunSutConfigurationMenuItem
            // 
            this.RunSutConfigurationMenuItem.CheckOnClick = true;
            this.RunSutConfigurationMenuItem.Name = "RunSutConfigurationMenuItem";
            this.RunSutConfigurationMenuItem.Size = new System.Drawing.Size(304, 22);
            this.RunSutConfigurationMenuItem.Text = "Run SUT Configuration";
            this.RunSutConfigurationMenuItem.Click += new System.EventHandler(this.RunSutConfigurationMenuItem_Click);
            // 
            // collectTestOperatorDataOnFailureToolStripMenuItem
            // 
            this.collectTestOperatorDataOnFailureToolStripMenuItem.CheckOnClick = true;
            this.collectTestOperatorDataOnFailureToolStripMenuItem.Name = "collectTestOperatorDataOnFailureToolStripMenuItem";
            this.collectTestOperatorDataOnFailureToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.collectTestOperatorDataOnFailureToolStripMenuItem.Text = "Collect Test Operator Data on Failure";
            this.collectTestOperatorDataOnFailureToolStripMenuItem.Click += new System.EventHandler(this.collectTestOperatorDataOnFailureToolStripMenuItem_Click);
            // 
            // audibleNotificationsDuringTestingMenuItem
            // 
            this.audibleNotificationsDuringTestingMenuItem.CheckOnClick = true;
            this.audibleNotificationsDuringTestingMenuItem.Name = "audibleNotificationsDuringTestingMenuItem";
            this.audibleNotificationsDuringTestingMenuItem.Size = new System.Drawing.Size(304, 22);
            this.audibleNotificationsDuringTestingMenuItem.Text = "Enable Audible Notifications During Testing";
            this.audibleNotificationsDuringTestingMenuItem.Click += new System.EventHandler(this.audibleNotificationsDuringTestingMenuItem_Click);
            // 
            // tsmSkipGetBatteryChargeRemaining
            // 
            this.tsmSkipGetBatteryChargeRemaining.Checked = true;
            this.tsmSkipGetBatteryChargeRemaining.CheckOnClick = true;
            this.tsmSkipGetBatteryChargeRemaining.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmSkipGetBatteryChargeRemaining.Name = "tsmSkipGetBatteryChargeRemaining";
            this.tsmSkipGetBatteryChargeRemaining.Size = new System.Drawing.Size(382, 26);
            this.tsmSkipGetBatteryChargeRemaining.Text = "Skip Battery Charge Check";
            this.tsmSkipGetBatteryChargeRemaining.Click += new System.EventHandler(this.RunGetBatteryChargeRemainingTestStepToolStripMenuItem_Click);
            // 
            // automationConfigurationToolStripMenuItem
            // 
            this.automationConfigurationToolStripMenuItem.Name = "automationConfigurationToolStripMenuItem";
            this.automationConfigurationToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.automationConfigurationToolStripMenuItem.Text = "Automation Configuration";
            this.automationConfigurationToolStripMenuItem.Click += new System.EventHandler(this.automationConfigurationToolStripMenuItem_Click);
            // 
            // toolStripMenuItemRun
            // 
            this.toolStripMenuItemRun.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemRunPackage,
            this.toolStripMenuItemPause,
            this.toolStripMenuItemCancel,
            this.toolStripSeparator6,
            this.toolStripMenuItemRunAutomatic,
            this.toolStripMenuItemFailureBehavior});
            this.toolStripMenuItemRun.Name = "toolStripMenuItemRun";
            this.toolStripMenuItemRun.Size = new System.Drawing.Size(40, 20);
            this.toolStripMenuItemRun.Text = "Run";
            // 
            // toolStripMenuItemRunPackage
            // 
            this.toolStripMenuItemRunPackage.Enabled = false;
            this.toolStripMenuItemRunPackage.Name = "toolStripMenuItemRunPackage";
            this.toolStripMenuItemRunPackage.Size = new System.Drawing.Size(211, 22);
            this.toolStripMenuItemRunPackage.Text = "Run Package";
            this.toolStripMenuItemRunPackage.Click += new System.EventHandler(this.toolStripMenuItemRunPackage_Click);
            // 
            // toolStripMenuItemPause
            // 
            this.toolStripMenuItemPause.Enabled = false;
            this.toolStripMenuItemPause.Name = "toolStripMenuItemPause";
            this.toolStripMenuItemPause.Size = new System.Drawing.Size(211, 22);
            this.toolStripMenuItemPause.Text = "Pause";
            this.toolStripMenuItemPause.Click += new System.EventHandler(this.toolStripMenuItemPause_Click);
            // 
            // toolStripMenuItemCancel
            // 
            this.toolStripMenuItemCancel.Enabled = false;
            this.toolStripMenuItemCancel.Name = "toolStripMenuItemCancel";
            this.toolStripMenuItemCancel.Size = new System.Drawing.Size(211, 22);
            this.toolStripMenuItemCancel.Text = "Stop";
            this.toolStripMenuItemCancel.Click += new System.EventHandler(this.toolStripMenuItemCancel_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(208, 6);
            // 
            // toolStripMenuItemRunAutomatic
            // 
            this.toolStripMenuItemRunAutomatic.Checked = true;
            this.toolStripMenuItemRunAutomatic.CheckOnClick = true;
            this.toolStripMenuItemRunAutomatic.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemRunAutomatic.Enabled = false;
            this.toolStripMenuItemRunAutomatic.Name = "toolStripMenuItemRunAutomatic";
            this.toolStripMenuItemRunAutomatic.Size = new System.Drawing.Size(211, 22);
            this.toolStripMenuItemRunAutomatic.Text = "Run Automatic Tests Only";
            this.toolStripMenuItemRunAutomatic.Visible = false;
            // 
            // toolStripMenuItemFailureBehavior
            // 
            this.toolStripMenuItemFailureBehavior.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToNextStepToolStripMenuItem,
            this.goToNextSubTestToolStripMenuItem,
            this.goToNextIterationToolStripMenuItem,
            this.goToNextTestToolStripMenuItem,
            this.toolStripMenuItemAskUser,
            this.abortToolStripMenuItem});
            this.toolStripMenuItemFailureBehavior.Enabled = false;
            this.toolStripMenuItemFailureBehavior.Name = "toolStripMenuItemFailureBehavior";
            this.toolStripMenuItemFailureBehavior.Size = new System.Drawing.Size(211, 22);
            this.toolStripMenuItemFailureBehavior.Text = "Package Failure Behavior";
            // 
            // goToNextStepToolStripMenuItem
            // 
            this.goToNextStepToolStripMenuItem.CheckOnClick = true;
            this.goToNextStepToolStripMenuItem.Name = "goToNextStepToolStripMenuItem";
            this.goToNextStepToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.goToNextStepToolStripMenuItem.Tag = PackagesManagerLib.TestItemFailureBehavior.NextStep;
            this.goToNextStepToolStripMenuItem.Text = "Next Step";
            this.goToNextStepToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemFailureBehavior_Click);
            // 
            // goToNextSubTestToolStripMenuItem
            // 
            this.goToNextSubTestToolStripMenuItem.Name = "goToNextSubTestToolStripMenuItem";
            this.goToNextSubTestToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.goToNextSubTestToolStripMenuItem.Tag = PackagesManagerLib.TestItemFailureBehavior.NextSubTest;
            this.goToNextSubTestToolStripMenuItem.Text = "Next Subtest";
            this.goToNextSubTestToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemFailureBehavior_Click);
            // 
            // goToNextIterationToolStripMenuItem
            // 
            this.goToNextIterationToolStripMenuItem.CheckOnClick = true;
            this.goToNextIterationToolStripMenuItem.Name = "goToNextIterationToolStripMenuItem";
            this.goToNextIterationToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.goToNextIterationToolStripMenuItem.Tag = PackagesManagerLib.TestItemFailureBehavior.NextIteration;
            this.goToNextIterationToolStripMenuItem.Text = "Next Iteration";
            this.goToNextIterationToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemFailureBehavior_Click);
            // 
            // goToNextTestToolStripMenuItem
            // 
            this.goToNextTestToolStripMenuItem.CheckOnClick = true;
            this.goToNextTestToolStripMenuItem.Name = "goToNextTestToolStripMenuItem";
            this.goToNextTestToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.goToNextTestToolStripMenuItem.Tag = PackagesManagerLib.TestItemFailureBehavior.NextTest;
            this.goToNextTestToolStripMenuItem.Text = "Next Test";
            this.goToNextTestToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemFailureBehavior_Click);
            // 
            // toolStripMenuItemAskUser
            // 
            this.toolStripMenuItemAskUser.CheckOnClick = true;
            this.toolStripMenuItemAskUser.Name = "toolStripMenuItemAskUser";
            this.toolStripMenuItemAskUser.Size = new System.Drawing.Size(145, 22);
            this.toolStripMenuItemAskUser.Tag = PackagesManagerLib.TestItemFailureBehavior.Manual;
            this.toolStripMenuItemAskUser.Text = "Manual";
            this.toolStripMenuItemAskUser.Click += new System.EventHandler(this.toolStripMenuItemFailureBehavior_Click);
            // 
            // abortToolStripMenuItem
            // 
            this.abortToolStripMenuItem.CheckOnClick = true;
            this.abortToolStripMenuItem.Name = "abortToolStripMenuItem";
            this.abortToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.abortToolStripMenuItem.Tag = PackagesManagerLib.TestItemFailureBehavior.Stop;
            this.abortToolStripMenuItem.Text = "Stop";
            this.abortToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemFailureBehavior_Click);
            // 
            // ToolStripMenueItemReport
            // 
            this.ToolStripMenueItemReport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewReportsToolStripMenuItem,
            this.openReportFolderToolStripMenuItem,
            this.generateExcelTemplateToolStripMenuItem});
            this.ToolStripMenueItemReport.Name = "ToolStripMenueItemReport";
            this.ToolStripMenueItemReport.Size = new System.Drawing.Size(54, 20);
            this.ToolStripMenueItemReport.Text = "Report";
            this.ToolStripMenueItemReport.Click += new System.EventHandler(this.ToolStripMenueItemReport_Click);
            // 
            // viewReportsToolStripMenuItem
            // 
            this.viewReportsToolStripMenuItem.Name = "viewReportsToolStripMenuItem";
            this.viewReportsToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.viewReportsToolStripMenuItem.Text = "View Reports";
            this.viewReportsToolStripMenuItem.Click += new System.EventHandler(this.viewReportsToolStripMenuItem_Click);
            // 
            // openReportFolderToolStripMenuItem
            // 
            this.openReportFolderToolStripMenuItem.Name = "openReportFolderToolStripMenuItem";
            this.openReportFolderToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.openReportFolderToolStripMenuItem.Text = "Open Report Folder";
            this.openReportFolderToolStripMenuItem.Click += new System.EventHandler(this.openReportFolderToolStripMenuItem_Click);
            // 
            // generateExcelTemplateToolStripMenuItem
            // 
            this.generateExcelTemplateToolStripMenuItem.Name = "generateExcelTemplateToolStripMenuItem";
            this.generateExcelTemplateToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.generateExcelTemplateToolStripMenuItem.Text = "Generate Results Worksheet";
            this.generateExcelTemplateToolStripMenuItem.Click += new System.EventHandler(this.generateExcelTemplateToolStripMenuItem_Click);
            // 
            // tsmTools
            // 
            this.tsmTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsPrerequisitesManagerToolStripMenuItem});
            this.tsmTools.Name = "tsmTools";
            this.tsmTools.Size = new System.Drawing.Size(47, 20);
            this.tsmTools.Text = "Tools";
            this.tsmTools.Click += new System.EventHandler(this.tsmTools_Click);
            // 
            // prerequisitesManager
            // 
            this.Name = "prerequisitesManager";
            this.toolsPrerequisitesManagerToolStripMenuItem.Text = "Prerequisites Manager";
            this.toolsPrerequisitesManagerToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.toolsPrerequisitesManagerToolStripMenuItem.Click += new System.EventHandler(this.ToolsPrerequisitesManagerToolStripMenuItem_Click);
            // 
            // toolStripMenuItemMeHelp
            // 
            this.toolStripMenuItemMeHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemMHelp,
            this.toolStripSeparator18,
            this.toolStripMenuItemAbout});
            this.toolStripMenuItemMeHelp.Name = "toolStripMenuItemMeHelp";
            this.toolStripMenuItemMeHelp.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItemMeHelp.Text = "Help";
            // 
            // toolStripMenuItemMHelp
            // 
            this.toolStripMenuItemMHelp.Name = "toolStripMenuItemMHelp";
            this.toolStripMenuItemMHelp.Size = new System.Drawing.Size(107, 22);
            this.toolStripMenuItemMHelp.Text = "Help";
            this.toolStripMenuItemMHelp.Click += new System.EventHandler(this.toolStripMenuItemMHelp_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(104, 6);
            // 
            // toolStripMenuItemAbout
            // 
            this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
            this.toolStripMenuItemAbout.Size = new System.Drawing.Size(107, 22);
            this.toolStripMenuItemAbout.Text = "About";
            this.toolStripMenuItemAbout.Click += new System.EventHandler(this.toolStripMenuItemAbout_Click);
            // 
            // toolStripSeparatorCompliancy
            // 
            this.toolStripSeparatorCompliancy.Name = "toolStripSeparatorCompliancy";
            this.toolStripSeparatorCompliancy.Size = new System.Drawing.Size(238, 6);
            // 
            // imageListRun
            // 
            this.imageListRun.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRun.ImageStream")));
            this.imageListRun.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRun.Images.SetKeyName(0, "icon_run.png");
            this.imageListRun.Images.SetKeyName(1, "icon_pause.png");
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Red;
            this.panel5.Location = new System.Drawing.Point(30, 109);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(529, 110);
            this.panel5.TabIndex = 12;
            // 
            // backgroundWorkerTesting
            // 
            this.backgroundWorkerTesting.WorkerReportsProgress = true;
            this.backgroundWorkerTesting.WorkerSupportsCancellation = true;
            this.backgroundWorkerTesting.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerTesting_DoWork);
            this.backgroundWorkerTesting.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerTesting_ProgressChanged);
            this.backgroundWorkerTesting.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerTesting_RunWorkerCompleted);
            // 
            // openProjectFileDialog
            // 
            this.openProjectFileDialog.DefaultExt = "xml";
            this.openProjectFileDialog.Filter = "PETS Package files (*.xml)|*.xml|All files (*.*)|*.*";
            this.openProjectFileDialog.Title = "Open Intel(R) PETS Package";
            // 
            // contextMenuStripSteps
            // 
            this.contextMenuStripSteps.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStepProperties,
            this.toolStripSeparator10,
            this.toolStripSelectStep,
            this.toolStripUnselectStep,
            this.toolStripSelectStepAllBellow,
            this.toolStripSelectStepAllAbove,
            this.toolStripMenuItemSelect,
            this.deelectAllToolStripMenuItem,
            this.toolStripSelectSubTest,
            this.toolStripUnselectSubTest,
            this.toolStripSelectAllAutomatedSubTests,
            this.toolStripSeparator11,
            this.toolStripMenuItemReport,
            this.toolStripSeparator8,
            this.deleteStepToolStripMenuItem,
            this.displayStepInformationToolStripMenuItem,
            this.diplaySetupStepDiscriptoinToolStripMenuItem});
            this.contextMenuStripSteps.Name = "contextMenuStripSteps";
            this.contextMenuStripSteps.Size = new System.Drawing.Size(291, 330);
            // 
            // toolStripStepProperties
            // 
            this.toolStripStepProperties.Name = "toolStripStepProperties";
            this.toolStripStepProperties.Size = new System.Drawing.Size(290, 22);
            this.toolStripStepProperties.Text = "Properties";
            this.toolStripStepProperties.Visible = false;
            this.toolStripStepProperties.Click += new System.EventHandler(this.toolStripMenuItemProperties_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(287, 6);
            this.toolStripSeparator10.Visible = false;
            // 
            // toolStripSelectStep
            // 
            this.toolStripSelectStep.Name = "toolStripSelectStep";
            this.toolStripSelectStep.Size = new System.Drawing.Size(290, 22);
            this.toolStripSelectStep.Text = "Select Test Step";
            this.toolStripSelectStep.Click += new System.EventHandler(this.toolStripSelectStep_Click);
            // 
            // toolStripUnselectStep
            // 
            this.toolStripUnselectStep.Name = "toolStripUnselectStep";
            this.toolStripUnselectStep.Size = new System.Drawing.Size(290, 22);
            this.toolStripUnselectStep.Text = "Unselect Test Step";
            this.toolStripUnselectStep.Click += new System.EventHandler(this.toolStripUnselectStep_Click);
            // 
            // toolStripSelectStepAllBellow
            // 
            this.toolStripSelectStepAllBellow.Name = "toolStripSelectStepAllBellow";
            this.toolStripSelectStepAllBellow.Size = new System.Drawing.Size(290, 22);
            this.toolStripSelectStepAllBellow.Text = "Select This Test Step And All Steps Below";
            this.toolStripSelectStepAllBellow.Click += new System.EventHandler(this.selectThisTestStepAndAllBellow_Click);
            // 
            // toolStripSelectStepAllAbove
            // 
            this.toolStripSelectStepAllAbove.Name = "toolStripSelectStepAllAbove";
            this.toolStripSelectStepAllAbove.Size = new System.Drawing.Size(290, 22);
            this.toolStripSelectStepAllAbove.Text = "Select This Test Step And All Steps Above";
            this.toolStripSelectStepAllAbove.Click += new System.EventHandler(this.selectThisTestStepAndAllAbove_Click);
            // 
            // toolStripMenuItemSelect
            // 
            this.toolStripMenuItemSelect.Name = "toolStripMenuItemSelect";
            this.toolStripMenuItemSelect.Size = new System.Drawing.Size(290, 22);
            this.toolStripMenuItemSelect.Text = "Select All Test Steps";
            this.toolStripMenuItemSelect.Click += new System.EventHandler(this.toolStripMenuItemSelect_Click);
            // 
            // deelectAllToolStripMenuItem
            // 
            this.deelectAllToolStripMenuItem.Name = "deelectAllToolStripMenuItem";
            this.deelectAllToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
            this.deelectAllToolStripMenuItem.Text = "Unselect All Test Steps";
            this.deelectAllToolStripMenuItem.Click += new System.EventHandler(this.deelectAllToolStripMenuItem_Click);
            // 
            // toolStripSelectSubTest
            // 
            this.toolStripSelectSubTest.Name = "toolStripSelectSubTest";
            this.toolStripSelectSubTest.Size = new System.Drawing.Size(290, 22);
            this.toolStripSelectSubTest.Text = "Select Sub Test";
            this.toolStripSelectSubTest.Click += new System.EventHandler(this.toolStripSelectSubTest_Click);
            // 
            // toolStripUnselectSubTest
            // 
            this.toolStripUnselectSubTest.Name = "toolStripUnselectSubTest";
            this.toolStripUnselectSubTest.Size = new System.Drawing.Size(290, 22);
            this.toolStripUnselectSubTest.Text = "Unselect Sub Test";
            this.toolStripUnselectSubTest.Click += new System.EventHandler(this.toolStripUnselectSubTest_Click);
            // 
            // toolStripSelectAllAutomatedSubTests
            // 
            this.toolStripSelectAllAutomatedSubTests.Enabled = false;
            this.toolStripSelectAllAutomatedSubTests.Name = "toolStripSelectAllAutomatedSubTests";
            this.toolStripSelectAllAutomatedSubTests.Size = new System.Drawing.Size(290, 22);
            this.toolStripSelectAllAutomatedSubTests.Text = "Select All Automated SubTests";
            this.toolStripSelectAllAutomatedSubTests.Click += new System.EventHandler(this.toolStripSelectAllAutomatedSubTests_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(287, 6);
            // 
            // toolStripMenuItemReport
            // 
            this.toolStripMenuItemReport.Enabled = false;
            this.toolStripMenuItemReport.Name = "toolStripMenuItemReport";
            this.toolStripMenuItemReport.Size = new System.Drawing.Size(290, 22);
            this.toolStripMenuItemReport.Text = "Report...";
            this.toolStripMenuItemReport.Click += new System.EventHandler(this.toolStripMenuItemReport_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(287, 6);
            // 
            // deleteStepToolStripMenuItem
            // 
            this.deleteStepToolStripMenuItem.Enabled = false;
            this.deleteStepToolStripMenuItem.Name = "deleteStepToolStripMenuItem";
            this.deleteStepToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
            this.deleteStepToolStripMenuItem.Text = "Delete Step";
            this.deleteStepToolStripMenuItem.Visible = false;
            this.deleteStepToolStripMenuItem.Click += new System.EventHandler(this.deleteStepToolStripMenuItem_Click);
            // 
            // displayStepInformationToolStripMenuItem
            // 
            this.displayStepInformationToolStripMenuItem.Name = "displayStepInformationToolStripMenuItem";
            this.displayStepInformationToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
            this.displayStepInformationToolStripMenuItem.Text = "Preview";
            this.displayStepInformationToolStripMenuItem.Click += new System.EventHandler(this.displayStepInformationToolStripMenuItem_Click);
            // 
            // diplaySetupStepDiscriptoinToolStripMenuItem
            // 
            this.diplaySetupStepDiscriptoinToolStripMenuItem.Name = "diplaySetupStepDiscriptoinToolStripMenuItem";
            this.diplaySetupStepDiscriptoinToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
            this.diplaySetupStepDiscriptoinToolStripMenuItem.Text = "Display Description && Troubleshooter";
            this.diplaySetupStepDiscriptoinToolStripMenuItem.Click += new System.EventHandler(this.diplaySetupStepDiscriptoinToolStripMenuItem_Click);
            // 
            // contextMenuStripTestCases
            // 
            this.contextMenuStripTestCases.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProperties,
            this.toolStripSeparator13,
            this.toolStripMenuItemNewTest,
            this.toolStripDelete,
            this.toolStripClone,
            this.toolStripMoveUp,
            this.toolStripMoveDown,
            this.toolStripSeparator15,
            this.toolStripSelect,
            this.toolStripUnselect,
            this.toolStripSelectAll,
            this.failureBehaviorToolStripMenuItem,
            this.toolStripSelectAllAutomated,
            this.deselectAllToolStripMenuItem,
            this.toolStripSeparatorCompliancy,
            this.toolStripShowCompliancyGuide,
            this.toolStripSeparator17,
            this.toolStripViewTCReport});
            this.contextMenuStripTestCases.Name = "contextMenuStripTestCases";
            this.contextMenuStripTestCases.Size = new System.Drawing.Size(242, 336);
            // 
            // toolStripProperties
            // 
            this.toolStripProperties.Name = "toolStripProperties";
            this.toolStripProperties.Size = new System.Drawing.Size(241, 22);
            this.toolStripProperties.Text = "Properties...";
            this.toolStripProperties.Click += new System.EventHandler(this.toolStripProperties_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(238, 6);
            // 
            // toolStripMenuItemNewTest
            // 
            this.toolStripMenuItemNewTest.Name = "toolStripMenuItemNewTest";
            this.toolStripMenuItemNewTest.Size = new System.Drawing.Size(241, 22);
            this.toolStripMenuItemNewTest.Text = "New";
            this.toolStripMenuItemNewTest.Click += new System.EventHandler(this.toolStripMenuItemNewTest_Click);
            // 
            // toolStripDelete
            // 
            this.toolStripDelete.Name = "toolStripDelete";
            this.toolStripDelete.Size = new System.Drawing.Size(241, 22);
            this.toolStripDelete.Text = "Delete";
            this.toolStripDelete.Click += new System.EventHandler(this.toolStripDelete_Click);
            // 
            // toolStripClone
            // 
            this.toolStripClone.Name = "toolStripClone";
            this.toolStripClone.Size = new System.Drawing.Size(241, 22);
            this.toolStripClone.Text = "Clone";
            this.toolStripClone.Click += new System.EventHandler(this.toolStripClone_Click);
            // 
            // toolStripMoveUp
            // 
            this.toolStripMoveUp.Name = "toolStripMoveUp";
            this.toolStripMoveUp.Size = new System.Drawing.Size(241, 22);
            this.toolStripMoveUp.Text = "Move Up";
            this.toolStripMoveUp.Click += new System.EventHandler(this.toolStripMoveUp_Click);
            // 
            // toolStripMoveDown
            // 
            this.toolStripMoveDown.Name = "toolStripMoveDown";
            this.toolStripMoveDown.Size = new System.Drawing.Size(241, 22);
            this.toolStripMoveDown.Text = "Move Down";
            this.toolStripMoveDown.Click += new System.EventHandler(this.toolStripMoveDown_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(238, 6);
            // 
            // toolStripSelect
            // 
            this.toolStripSelect.Name = "toolStripSelect";
            this.toolStripSelect.Size = new System.Drawing.Size(241, 22);
            this.toolStripSelect.Tag = "0";
            this.toolStripSelect.Text = "Select Test";
            this.toolStripSelect.Click += new System.EventHandler(this.toolStripSelect_Click);
            // 
            // toolStripUnselect
            // 
            this.toolStripUnselect.Name = "toolStripUnselect";
            this.toolStripUnselect.Size = new System.Drawing.Size(241, 22);
            this.toolStripUnselect.Tag = "0";
            this.toolStripUnselect.Text = "Unselect Test";
            this.toolStripUnselect.Click += new System.EventHandler(this.toolStripUnselect_Click);
            // 
            // toolStripSelectAll
            // 
            this.toolStripSelectAll.Name = "toolStripSelectAll";
            this.toolStripSelectAll.Size = new System.Drawing.Size(241, 22);
            this.toolStripSelectAll.Text = "Select All Tests";
            this.toolStripSelectAll.Click += new System.EventHandler(this.toolStripSelectAll_Click);
            // 
            // failureBehaviorToolStripMenuItem
            // 
            this.failureBehaviorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nestStepToolStripMenuItem,
            this.nextSubTestToolStripMenuItem,
            this.nextIterationToolStripMenuItem,
            this.nextTestToolStripMenuItem,
            this.manualToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.inheritToolStripMenuItem});
            this.failureBehaviorToolStripMenuItem.Name = "failureBehaviorToolStripMenuItem";
            this.failureBehaviorToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.failureBehaviorToolStripMenuItem.Text = "Failure Behavior";
            // 
            // nestStepToolStripMenuItem
            // 
            this.nestStepToolStripMenuItem.Name = "nestStepToolStripMenuItem";
            this.nestStepToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.nestStepToolStripMenuItem.Tag = "NextStep";
            this.nestStepToolStripMenuItem.Text = "Next Step";
            this.nestStepToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // nextSubTestToolStripMenuItem
            // 
            this.nextSubTestToolStripMenuItem.Name = "nextSubTestToolStripMenuItem";
            this.nextSubTestToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.nextSubTestToolStripMenuItem.Tag = "NextSubTest";
            this.nextSubTestToolStripMenuItem.Text = "Next Subtest";
            this.nextSubTestToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // nextIterationToolStripMenuItem
            // 
            this.nextIterationToolStripMenuItem.Name = "nextIterationToolStripMenuItem";
            this.nextIterationToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.nextIterationToolStripMenuItem.Tag = "NextIteration";
            this.nextIterationToolStripMenuItem.Text = "Next Iteration";
            this.nextIterationToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // nextTestToolStripMenuItem
            // 
            this.nextTestToolStripMenuItem.Name = "nextTestToolStripMenuItem";
            this.nextTestToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.nextTestToolStripMenuItem.Tag = "NextTest";
            this.nextTestToolStripMenuItem.Text = "Next Test";
            this.nextTestToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // manualToolStripMenuItem
            // 
            this.manualToolStripMenuItem.Name = "manualToolStripMenuItem";
            this.manualToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.manualToolStripMenuItem.Tag = "Manual";
            this.manualToolStripMenuItem.Text = "Manual";
            this.manualToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.stopToolStripMenuItem.Tag = "Stop";
            this.stopToolStripMenuItem.Text = "Stop";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // inheritToolStripMenuItem
            // 
            this.inheritToolStripMenuItem.Name = "inheritToolStripMenuItem";
            this.inheritToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.inheritToolStripMenuItem.Tag = "Inherit";
            this.inheritToolStripMenuItem.Text = "Inherit";
            this.inheritToolStripMenuItem.Click += new System.EventHandler(this.typeToolStripMenuItem_Click);
            // 
            // toolStripSelectAllAutomated
            // 
            this.toolStripSelectAllAutomated.Name = "toolStripSelectAllAutomated";
            this.toolStripSelectAllAutomated.Size = new System.Drawing.Size(241, 22);
            this.toolStripSelectAllAutomated.Text = "Select All Automated Tests";
            this.toolStripSelectAllAutomated.Click += new System.EventHandler(this.toolStripSelectAllAutomated_Click);
            // 
            // deselectAllToolStripMenuItem
            // 
            this.deselectAllToolStripMenuItem.Name = "deselectAllToolStripMenuItem";
            this.deselectAllToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.deselectAllToolStripMenuItem.Text = "Unselect All Tests";
            this.deselectAllToolStripMenuItem.Click += new System.EventHandler(this.deselectAllToolStripMenuItem_Click);
            // 
            // toolStripShowCompliancyGuide
            // 
            this.toolStripShowCompliancyGuide.Name = "toolStripShowCompliancyGuide";
            this.toolStripShowCompliancyGuide.Size = new System.Drawing.Size(241, 22);
            this.toolStripShowCompliancyGuide.Text = "Show Test In Compliancy Guide";
            this.toolStripShowCompliancyGuide.Click += new System.EventHandler(this.toolStripShowCompliancyGuide_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(238, 6);
            // 
            // toolStripViewTCReport
            // 
            this.toolStripViewTCReport.Enabled = false;
            this.toolStripViewTCReport.Name = "toolStripViewTCReport";
            this.toolStripViewTCReport.Size = new System.Drawing.Size(241, 22);
            this.toolStripViewTCReport.Text = "Report...";
            this.toolStripViewTCReport.Click += new System.EventHandler(this.toolStripViewTCReport_Click);
            // 
            // imageListPause
            // 
            this.imageListPause.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPause.ImageStream")));
            this.imageListPause.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPause.Images.SetKeyName(0, "icon_pause.png");
            this.imageListPause.Images.SetKeyName(1, "icon_run.png");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(931, 506);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(82, 91);
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // imageListProgressIcons
            // 
            this.imageListProgressIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListProgressIcons.ImageStream")));
            this.imageListProgressIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListProgressIcons.Images.SetKeyName(0, "icon_failed.png");
            this.imageListProgressIcons.Images.SetKeyName(1, "icon_succeed.png");
            this.imageListProgressIcons.Images.SetKeyName(2, "processing.gif");
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "icon_package.png");
            this.imageListIcons.Images.SetKeyName(1, "icon_test.png");
            this.imageListIcons.Images.SetKeyName(2, "icon_manual.png");
            this.imageListIcons.Images.SetKeyName(3, "table_subheader_center.png");
            this.imageListIcons.Images.SetKeyName(4, "table_subheader_seperator.png");
            // 
            // statusStripSut
            // 
            this.statusStripSut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(180)))));
            this.statusStripSut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusStripSut.BackgroundImage")));
            this.statusStripSut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.statusStripSut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.statusStripSut.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.networkStatusLabel,
            this.LocalAgentLabel,
            this.toolStripStatusLabellocalAgentConnectivity,
            this.systemStateStatusTextLabel,
            this.systemStateStatusLabel,
            this.MEStateStatusTextLabel,
            this.MEStateStatusLabel,
            this.powerSourceStatusTextLabel,
            this.powerSourceStatusLabel,
            this.counterStatusTextLable,
            this.counterStatusLabel});
            this.statusStripSut.Location = new System.Drawing.Point(0, 606);
            this.statusStripSut.Name = "statusStripSut";
            this.statusStripSut.Size = new System.Drawing.Size(1019, 22);
            this.statusStripSut.SizingGrip = false;
            this.statusStripSut.TabIndex = 15;
            this.statusStripSut.Text = "statusStripSut";
            // 
            // networkStatusLabel
            // 
            this.networkStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.networkStatusLabel.Margin = new System.Windows.Forms.Padding(10, 3, 0, 2);
            this.networkStatusLabel.Name = "networkStatusLabel";
            this.networkStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // LocalAgentLabel
            // 
            this.LocalAgentLabel.BackColor = System.Drawing.Color.Transparent;
            this.LocalAgentLabel.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.LocalAgentLabel.Name = "LocalAgentLabel";
            this.LocalAgentLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripStatusLabellocalAgentConnectivity
            // 
            this.toolStripStatusLabellocalAgentConnectivity.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatusLabellocalAgentConnectivity.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripStatusLabellocalAgentConnectivity.Name = "toolStripStatusLabellocalAgentConnectivity";
            this.toolStripStatusLabellocalAgentConnectivity.Size = new System.Drawing.Size(0, 17);
            this.toolStripStatusLabellocalAgentConnectivity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // systemStateStatusTextLabel
            // 
            this.systemStateStatusTextLabel.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.systemStateStatusTextLabel.Name = "systemStateStatusTextLabel";
            this.systemStateStatusTextLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // systemStateStatusLabel
            // 
            this.systemStateStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.systemStateStatusLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.systemStateStatusLabel.Name = "systemStateStatusLabel";
            this.systemStateStatusLabel.Size = new System.Drawing.Size(0, 17);
            this.systemStateStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MEStateStatusTextLabel
            // 
            this.MEStateStatusTextLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.MEStateStatusTextLabel.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.MEStateStatusTextLabel.Name = "MEStateStatusTextLabel";
            this.MEStateStatusTextLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // MEStateStatusLabel
            // 
            this.MEStateStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.MEStateStatusLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.MEStateStatusLabel.Name = "MEStateStatusLabel";
            this.MEStateStatusLabel.Size = new System.Drawing.Size(0, 17);
            this.MEStateStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // powerSourceStatusTextLabel
            // 
            this.powerSourceStatusTextLabel.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.powerSourceStatusTextLabel.Name = "powerSourceStatusTextLabel";
            this.powerSourceStatusTextLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // powerSourceStatusLabel
            // 
            this.powerSourceStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.powerSourceStatusLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.powerSourceStatusLabel.Name = "powerSourceStatusLabel";
            this.powerSourceStatusLabel.Size = new System.Drawing.Size(0, 17);
            this.powerSourceStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // counterStatusTextLable
            // 
            this.counterStatusTextLable.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.counterStatusTextLable.Name = "counterStatusTextLable";
            this.counterStatusTextLable.Size = new System.Drawing.Size(0, 17);
            this.counterStatusTextLable.Visible = false;
            // 
            // counterStatusLabel
            // 
            this.counterStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.counterStatusLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.counterStatusLabel.Name = "counterStatusLabel";
            this.counterStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // panelGrids
            // 
            this.panelGrids.BackColor = System.Drawing.Color.Transparent;
            this.panelGrids.Controls.Add(this.splitterGrids);
            this.panelGrids.Controls.Add(this.panelUp);
            this.panelGrids.Controls.Add(this.panelDown);
            this.panelGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrids.Location = new System.Drawing.Point(0, 0);
            this.panelGrids.Name = "panelGrids";
            this.panelGrids.Size = new System.Drawing.Size(716, 506);
            this.panelGrids.TabIndex = 17;
            // 
            // splitterGrids
            // 
            this.splitterGrids.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterGrids.Location = new System.Drawing.Point(0, 281);
            this.splitterGrids.Name = "splitterGrids";
            this.splitterGrids.Size = new System.Drawing.Size(716, 3);
            this.splitterGrids.TabIndex = 0;
            this.splitterGrids.TabStop = false;
            this.splitterGrids.Visible = false;
            this.splitterGrids.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterGrids_SplitterMoved);
            // 
            // panelUp
            // 
            this.panelUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelUp.Controls.Add(this.panel6);
            this.panelUp.Controls.Add(this.innerGrid1);
            this.panelUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUp.Location = new System.Drawing.Point(0, 0);
            this.panelUp.Name = "panelUp";
            this.panelUp.Size = new System.Drawing.Size(716, 284);
            this.panelUp.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.pictureBoxProcessing_Test);
            this.panel6.Controls.Add(this.DGV_TestCases);
            this.panel6.Controls.Add(this.panelSperator);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(716, 284);
            this.panel6.TabIndex = 13;
            // 
            // pictureBoxProcessing_Test
            // 
            this.pictureBoxProcessing_Test.BackColor = System.Drawing.Color.White;
            this.pictureBoxProcessing_Test.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxProcessing_Test.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxProcessing_Test.Image")));
            this.pictureBoxProcessing_Test.Location = new System.Drawing.Point(719, 85);
            this.pictureBoxProcessing_Test.Name = "pictureBoxProcessing_Test";
            this.pictureBoxProcessing_Test.Size = new System.Drawing.Size(15, 15);
            this.pictureBoxProcessing_Test.TabIndex = 3;
            this.pictureBoxProcessing_Test.TabStop = false;
            this.pictureBoxProcessing_Test.Visible = false;
            // 
            // DGV_TestCases
            // 
            this.DGV_TestCases.AllowUserToAddRows = false;
            this.DGV_TestCases.AllowUserToDeleteRows = false;
            this.DGV_TestCases.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(252)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGV_TestCases.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGV_TestCases.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGV_TestCases.BackgroundColor = System.Drawing.Color.White;
            this.DGV_TestCases.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGV_TestCases.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.RaisedVertical;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Silver;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGV_TestCases.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGV_TestCases.ColumnHeadersHeight = 30;
            this.DGV_TestCases.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGV_TestCases.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TestCaseID,
            this.TestCaseRun,
            this.TestCaseName,
            this.TestCaseDescription,
            this.TestCaseRepeat,
            this.TestCaseFailureBehavior,
            this.TestCaseStatus});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Gray;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.MenuText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGV_TestCases.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGV_TestCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGV_TestCases.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.DGV_TestCases.GridColor = System.Drawing.Color.DarkGray;
            this.DGV_TestCases.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.DGV_TestCases.Location = new System.Drawing.Point(0, 0);
            this.DGV_TestCases.Name = "DGV_TestCases";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_TestCases.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.DGV_TestCases.RowHeadersVisible = false;
            this.DGV_TestCases.RowHeadersWidth = 60;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            this.DGV_TestCases.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.DGV_TestCases.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGV_TestCases.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            this.DGV_TestCases.RowTemplate.Height = 24;
            this.DGV_TestCases.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV_TestCases.Size = new System.Drawing.Size(716, 272);
            this.DGV_TestCases.TabIndex = 5;
            this.DGV_TestCases.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_TestCases_CellMouseClick);
            this.DGV_TestCases.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_TestCases_CellMouseLeave);
            this.DGV_TestCases.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_TestCases_CellMouseMove);
            this.DGV_TestCases.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_TestCases_CellMouseUp);
            this.DGV_TestCases.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DGV_TestCases_CellPainting);
            this.DGV_TestCases.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_TestCases_CellValueChanged);
            this.DGV_TestCases.ColumnDividerDoubleClick += new System.Windows.Forms.DataGridViewColumnDividerDoubleClickEventHandler(this.DGV_TestCases_ColumnDividerDoubleClick);
            this.DGV_TestCases.CurrentCellDirtyStateChanged += new System.EventHandler(this.DGV_TestCases_DirtyChange);
            this.DGV_TestCases.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DGV_TestCases_EditingControlShowing);
            this.DGV_TestCases.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.DGV_TestCases_RowStateChanged);
            this.DGV_TestCases.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DGV_TestCases_Scroll);
            this.DGV_TestCases.SelectionChanged += new System.EventHandler(this.DGV_TestCases_SelectionChanged);
            this.DGV_TestCases.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DGV_TestCases_KeyUp);
            this.DGV_TestCases.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DGV_TestCases_MouseClick);
            // 
            // TestCaseID
            // 
            this.TestCaseID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.TestCaseID.DefaultCellStyle = dataGridViewCellStyle6;
            this.TestCaseID.FillWeight = 50F;
            this.TestCaseID.HeaderText = "ID";
            this.TestCaseID.MinimumWidth = 50;
            this.TestCaseID.Name = "TestCaseID";
            this.TestCaseID.ReadOnly = true;
            this.TestCaseID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestCaseID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestCaseID.Width = 50;
            // 
            // TestCaseRun
            // 
            this.TestCaseRun.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestCaseRun.FillWeight = 40F;
            this.TestCaseRun.HeaderText = "Run";
            this.TestCaseRun.MinimumWidth = 40;
            this.TestCaseRun.Name = "TestCaseRun";
            this.TestCaseRun.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestCaseRun.ToolTipText = "Enable/disable the test case";
            this.TestCaseRun.Width = 40;
            // 
            // TestCaseName
            // 
            this.TestCaseName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestCaseName.FillWeight = 230F;
            this.TestCaseName.HeaderText = "Test Name";
            this.TestCaseName.MinimumWidth = 70;
            this.TestCaseName.Name = "TestCaseName";
            this.TestCaseName.ReadOnly = true;
            this.TestCaseName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestCaseName.Width = 180;
            // 
            // TestCaseDescription
            // 
            this.TestCaseDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestCaseDescription.FillWeight = 330F;
            this.TestCaseDescription.HeaderText = "Description";
            this.TestCaseDescription.MinimumWidth = 70;
            this.TestCaseDescription.Name = "TestCaseDescription";
            this.TestCaseDescription.ReadOnly = true;
            this.TestCaseDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestCaseDescription.Width = 380;
            // 
            // TestCaseRepeat
            // 
            this.TestCaseRepeat.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestCaseRepeat.FillWeight = 50F;
            this.TestCaseRepeat.HeaderText = "Repeat";
            this.TestCaseRepeat.MinimumWidth = 50;
            this.TestCaseRepeat.Name = "TestCaseRepeat";
            this.TestCaseRepeat.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestCaseRepeat.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestCaseRepeat.Width = 50;
            // 
            // TestCaseFailureBehavior
            // 
            this.TestCaseFailureBehavior.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestCaseFailureBehavior.FillWeight = 112F;
            this.TestCaseFailureBehavior.HeaderText = "Failure Behavior";
            this.TestCaseFailureBehavior.Items.AddRange(new object[] {
            "NextStep",
            "NextSubTest",
            "NextIteration",
            "NextTest",
            "Manual",
            "Stop",
            "Inherit"});
            this.TestCaseFailureBehavior.MinimumWidth = 112;
            this.TestCaseFailureBehavior.Name = "TestCaseFailureBehavior";
            this.TestCaseFailureBehavior.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestCaseFailureBehavior.Width = 120;
            // 
            // TestCaseStatus
            // 
            this.TestCaseStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.TestCaseStatus.DefaultCellStyle = dataGridViewCellStyle7;
            this.TestCaseStatus.FillWeight = 120F;
            this.TestCaseStatus.HeaderText = "Status";
            this.TestCaseStatus.MinimumWidth = 120;
            this.TestCaseStatus.Name = "TestCaseStatus";
            this.TestCaseStatus.ReadOnly = true;
            this.TestCaseStatus.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestCaseStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panelSperator
            // 
            this.panelSperator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSperator.Location = new System.Drawing.Point(0, 272);
            this.panelSperator.Name = "panelSperator";
            this.panelSperator.Size = new System.Drawing.Size(716, 12);
            this.panelSperator.TabIndex = 6;
            this.panelSperator.Visible = false;
            // 
            // innerGrid1
            // 
            this.innerGrid1.BackColor = System.Drawing.Color.Transparent;
            this.innerGrid1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.innerGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerGrid1.Location = new System.Drawing.Point(0, 0);
            this.innerGrid1.Name = "innerGrid1";
            this.innerGrid1.Size = new System.Drawing.Size(716, 284);
            this.innerGrid1.TabIndex = 14;
            // 
            // panelDown
            // 
            this.panelDown.Controls.Add(this.panel8);
            this.panelDown.Controls.Add(this.innerGrid2);
            this.panelDown.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDown.Location = new System.Drawing.Point(0, 284);
            this.panelDown.Name = "panelDown";
            this.panelDown.Size = new System.Drawing.Size(716, 222);
            this.panelDown.TabIndex = 1;
            this.panelDown.Visible = false;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.pictureBoxProcessing_step);
            this.panel8.Controls.Add(this.DGV_TestBlocks);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(716, 222);
            this.panel8.TabIndex = 14;
            // 
            // pictureBoxProcessing_step
            // 
            this.pictureBoxProcessing_step.BackColor = System.Drawing.Color.White;
            this.pictureBoxProcessing_step.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxProcessing_step.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxProcessing_step.Image")));
            this.pictureBoxProcessing_step.Location = new System.Drawing.Point(748, 43);
            this.pictureBoxProcessing_step.Name = "pictureBoxProcessing_step";
            this.pictureBoxProcessing_step.Size = new System.Drawing.Size(15, 15);
            this.pictureBoxProcessing_step.TabIndex = 5;
            this.pictureBoxProcessing_step.TabStop = false;
            this.pictureBoxProcessing_step.Visible = false;
            // 
            // DGV_TestBlocks
            // 
            this.DGV_TestBlocks.AllowUserToAddRows = false;
            this.DGV_TestBlocks.AllowUserToDeleteRows = false;
            this.DGV_TestBlocks.AllowUserToResizeRows = false;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(252)))));
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            this.DGV_TestBlocks.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle8;
            this.DGV_TestBlocks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGV_TestBlocks.BackgroundColor = System.Drawing.Color.White;
            this.DGV_TestBlocks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGV_TestBlocks.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.RaisedVertical;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_TestBlocks.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.DGV_TestBlocks.ColumnHeadersHeight = 30;
            this.DGV_TestBlocks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGV_TestBlocks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TestBlockID,
            this.TestBlockRun,
            this.TestBlockName,
            this.TestBlockDescription,
            this.TestBlockParameter,
            this.TestBlockFailureBehavior,
            this.TestBlockStatus,
            this.TestBlockSubTestName});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.MenuText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGV_TestBlocks.DefaultCellStyle = dataGridViewCellStyle10;
            this.DGV_TestBlocks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGV_TestBlocks.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.DGV_TestBlocks.GridColor = System.Drawing.Color.DarkGray;
            this.DGV_TestBlocks.Location = new System.Drawing.Point(0, 0);
            this.DGV_TestBlocks.Name = "DGV_TestBlocks";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.InfoText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_TestBlocks.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.DGV_TestBlocks.RowHeadersVisible = false;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(138)))), ((int)(((byte)(149)))));
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(82)))), ((int)(((byte)(134)))));
            this.DGV_TestBlocks.RowsDefaultCellStyle = dataGridViewCellStyle12;
            this.DGV_TestBlocks.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGV_TestBlocks.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            this.DGV_TestBlocks.RowTemplate.Height = 24;
            this.DGV_TestBlocks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV_TestBlocks.Size = new System.Drawing.Size(716, 222);
            this.DGV_TestBlocks.TabIndex = 4;
            this.DGV_TestBlocks.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_TestBlocks_CellClick);
            this.DGV_TestBlocks.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_TestBlocks_CellMouseClick);
            this.DGV_TestBlocks.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_TestBlocks_CellMouseEnter);
            this.DGV_TestBlocks.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_TestBlocks_CellMouseLeave);
            this.DGV_TestBlocks.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_TestBlocks_CellMouseMove);
            this.DGV_TestBlocks.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_TestBlocks_CellMouseUp);
            this.DGV_TestBlocks.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DGV_TestBlocks_CellPainting);
            this.DGV_TestBlocks.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_TestBlocks_CellValueChanged);
            this.DGV_TestBlocks.ColumnDividerDoubleClick += new System.Windows.Forms.DataGridViewColumnDividerDoubleClickEventHandler(this.DGV_TestBlocks_ColumnDividerDoubleClick);
            this.DGV_TestBlocks.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DGV_TestBlocks_Scroll);
            this.DGV_TestBlocks.SelectionChanged += new System.EventHandler(this.DGV_TestBlocks_SelectionChanged);
            this.DGV_TestBlocks.DragDrop += new System.Windows.Forms.DragEventHandler(this.DGV_TestBlocks_DragDrop);
            this.DGV_TestBlocks.DragEnter += new System.Windows.Forms.DragEventHandler(this.DGV_TestBlocks_DragEnter);
            this.DGV_TestBlocks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DGV_TestBlocks_MouseDown);
            // 
            // TestBlockID
            // 
            this.TestBlockID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestBlockID.FillWeight = 50F;
            this.TestBlockID.HeaderText = "ID";
            this.TestBlockID.MinimumWidth = 50;
            this.TestBlockID.Name = "TestBlockID";
            this.TestBlockID.ReadOnly = true;
            this.TestBlockID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestBlockID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestBlockID.Width = 50;
            // 
            // TestBlockRun
            // 
            this.TestBlockRun.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestBlockRun.FillWeight = 40F;
            this.TestBlockRun.HeaderText = "Run";
            this.TestBlockRun.MinimumWidth = 40;
            this.TestBlockRun.Name = "TestBlockRun";
            this.TestBlockRun.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestBlockRun.Width = 40;
            // 
            // TestBlockName
            // 
            this.TestBlockName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestBlockName.FillWeight = 230F;
            this.TestBlockName.HeaderText = "Test Step Name";
            this.TestBlockName.MinimumWidth = 70;
            this.TestBlockName.Name = "TestBlockName";
            this.TestBlockName.ReadOnly = true;
            this.TestBlockName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestBlockName.Width = 180;
            // 
            // TestBlockDescription
            // 
            this.TestBlockDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestBlockDescription.FillWeight = 70F;
            this.TestBlockDescription.HeaderText = "Description";
            this.TestBlockDescription.MinimumWidth = 70;
            this.TestBlockDescription.Name = "TestBlockDescription";
            this.TestBlockDescription.ReadOnly = true;
            this.TestBlockDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestBlockDescription.Width = 430;
            // 
            // TestBlockParameter
            // 
            this.TestBlockParameter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestBlockParameter.FillWeight = 50F;
            this.TestBlockParameter.HeaderText = "Params";
            this.TestBlockParameter.MinimumWidth = 50;
            this.TestBlockParameter.Name = "TestBlockParameter";
            this.TestBlockParameter.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestBlockParameter.Width = 55;
            // 
            // TestBlockFailureBehavior
            // 
            this.TestBlockFailureBehavior.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TestBlockFailureBehavior.FillWeight = 112F;
            this.TestBlockFailureBehavior.HeaderText = "Failure Behavior";
            this.TestBlockFailureBehavior.Items.AddRange(new object[] {
            "NextStep",
            "NextSubTest",
            "NextIteration",
            "NextTest",
            "Manual",
            "Stop",
            "Inherit"});
            this.TestBlockFailureBehavior.MinimumWidth = 112;
            this.TestBlockFailureBehavior.Name = "TestBlockFailureBehavior";
            this.TestBlockFailureBehavior.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TestBlockFailureBehavior.Width = 116;
            // 
            // TestBlockStatus
            // 
            this.TestBlockStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TestBlockStatus.FillWeight = 120F;
            this.TestBlockStatus.HeaderText = "Status";
            this.TestBlockStatus.MinimumWidth = 120;
            this.TestBlockStatus.Name = "TestBlockStatus";
            this.TestBlockStatus.ReadOnly = true;
            this.TestBlockStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TestBlockSubTestName
            // 
            this.TestBlockSubTestName.HeaderText = "TestBlockSubTestName";
            this.TestBlockSubTestName.Name = "TestBlockSubTestName";
            this.TestBlockSubTestName.Visible = false;
            // 
            // innerGrid2
            // 
            this.innerGrid2.BackColor = System.Drawing.Color.Transparent;
            this.innerGrid2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.innerGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerGrid2.Location = new System.Drawing.Point(0, 0);
            this.innerGrid2.Name = "innerGrid2";
            this.innerGrid2.Size = new System.Drawing.Size(716, 222);
            this.innerGrid2.TabIndex = 12;
            // 
            // editTabControl
            //             
            this.editTabControl.ActiveTabBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(143)))), ((int)(((byte)(195)))));
            this.editTabControl.ActiveTabBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.editTabControl.ActiveTabTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.editTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTabControl.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(249)))), ((int)(((byte)(253)))));
            this.editTabControl.Controls.Add(this.tabToolkit);
            this.editTabControl.Controls.Add(this.tabProperties);
            this.editTabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.editTabControl.InactiveTabBorderColor = System.Drawing.Color.Empty;
            this.editTabControl.InactiveTabBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(151)))), ((int)(((byte)(188)))));
            this.editTabControl.InactiveTabTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.editTabControl.Location = new System.Drawing.Point(3, 5);
            this.editTabControl.Name = "editTabControl";
            this.editTabControl.SelectedIndex = 0;
            this.editTabControl.Size = new System.Drawing.Size(262, 499);
            this.editTabControl.TabIndex = 0;
            // 
            // tabToolkit
            // 
            this.tabToolkit.BackColor = System.Drawing.Color.Transparent;
            this.tabToolkit.Controls.Add(this.addTestSteps1);
            this.tabToolkit.Controls.Add(this.btnNewTest);
            this.tabToolkit.Controls.Add(this.btnNewPackage);
            this.tabToolkit.Location = new System.Drawing.Point(4, 24);
            this.tabToolkit.Name = "tabToolkit";
            this.tabToolkit.Padding = new System.Windows.Forms.Padding(3);
            this.tabToolkit.Size = new System.Drawing.Size(254, 470);
            this.tabToolkit.TabIndex = 1;
            this.tabToolkit.Text = "Steps Kit";
            // 
            // addTestSteps1
            // 
            this.addTestSteps1.AllowDrop = true;
            this.addTestSteps1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addTestSteps1.BackColor = System.Drawing.Color.White;
            this.addTestSteps1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.addTestSteps1.Location = new System.Drawing.Point(6, 36);
            this.addTestSteps1.Name = "addTestSteps1";
            this.addTestSteps1.Size = new System.Drawing.Size(241, 428);
            this.addTestSteps1.TabIndex = 3;
            // 
            // btnNewTest
            // 
            this.btnNewTest.BackColor = System.Drawing.Color.White;
            this.btnNewTest.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNewTest.BackgroundImage")));
            this.btnNewTest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNewTest.CanBeWide = false;
            this.btnNewTest.FlatAppearance.BorderSize = 0;
            this.btnNewTest.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnNewTest.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnNewTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnNewTest.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnNewTest.Image = global::ComplianceTool.Properties.Resources.icon_package;
            this.btnNewTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNewTest.Location = new System.Drawing.Point(113, 8);
            this.btnNewTest.Name = "btnNewTest";
            this.btnNewTest.Size = new System.Drawing.Size(75, 23);
            this.btnNewTest.TabIndex = 2;
            this.btnNewTest.Text = "New Test";
            this.btnNewTest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNewTest.UseVisualStyleBackColor = true;
            this.btnNewTest.Click += new System.EventHandler(this.btnNewTest_Click);
            // 
            // btnNewPackage
            // 
            this.btnNewPackage.BackColor = System.Drawing.Color.White;
            this.btnNewPackage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNewPackage.BackgroundImage")));
            this.btnNewPackage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNewPackage.CanBeWide = false;
            this.btnNewPackage.FlatAppearance.BorderSize = 0;
            this.btnNewPackage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnNewPackage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnNewPackage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewPackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnNewPackage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnNewPackage.Image = global::ComplianceTool.Properties.Resources.icon_package;
            this.btnNewPackage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNewPackage.Location = new System.Drawing.Point(7, 7);
            this.btnNewPackage.Name = "btnNewPackage";
            this.btnNewPackage.Size = new System.Drawing.Size(95, 23);
            this.btnNewPackage.TabIndex = 1;
            this.btnNewPackage.Text = "New Package";
            this.btnNewPackage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNewPackage.UseVisualStyleBackColor = true;
            this.btnNewPackage.Click += new System.EventHandler(this.btnNewPackage_Click);
            // 
            // tabProperties
            // 
            this.tabProperties.BackColor = System.Drawing.Color.Transparent;
            this.tabProperties.Controls.Add(this.stepsProperties);
            this.tabProperties.Location = new System.Drawing.Point(4, 24);
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.Padding = new System.Windows.Forms.Padding(3);
            this.tabProperties.Size = new System.Drawing.Size(254, 470);
            this.tabProperties.TabIndex = 0;
            this.tabProperties.Text = "Properties";
            // 
            // stepsProperties
            // 
            this.stepsProperties.BackColor = System.Drawing.Color.White;
            this.stepsProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepsProperties.Enabled = false;
            this.stepsProperties.Location = new System.Drawing.Point(3, 3);
            this.stepsProperties.Name = "stepsProperties";
            this.stepsProperties.Size = new System.Drawing.Size(248, 464);
            this.stepsProperties.TabIndex = 0;
            // 
            // contextMenuStripProgressLog
            // 
            this.contextMenuStripProgressLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCopy});
            this.contextMenuStripProgressLog.Name = "contextMenuStripProgressLog";
            this.contextMenuStripProgressLog.Size = new System.Drawing.Size(103, 26);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            this.toolStripMenuItemCopy.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCopy.Text = "Copy";
            // 
            // toolStripSeparatorSutsMenu
            // 
            this.toolStripSeparatorSutsMenu.Name = "toolStripSeparatorSutsMenu";
            this.toolStripSeparatorSutsMenu.Size = new System.Drawing.Size(155, 6);
            // 
            // toolStripSutManageItem
            // 
            this.toolStripSutManageItem.AutoSize = false;
            this.toolStripSutManageItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripSutManageItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSutManageItem.Name = "toolStripSutManageItem";
            this.toolStripSutManageItem.Size = new System.Drawing.Size(180, 22);
            this.toolStripSutManageItem.Text = "SUT Management...";
            this.toolStripSutManageItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripSutManageItem.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.toolStripSutManageItem.Click += new System.EventHandler(this.toolStripSutManageItem_Click);
            // 
            // SutsMenuStrip
            // 
            this.SutsMenuStrip.AutoSize = false;
            this.SutsMenuStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SutsMenuStrip.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SutsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparatorSutsMenu,
            this.toolStripSutManageItem});
            this.SutsMenuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.SutsMenuStrip.Name = "SutsMenuStrip";
            this.SutsMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.SutsMenuStrip.ShowItemToolTips = false;
            this.SutsMenuStrip.Size = new System.Drawing.Size(159, 30);
            this.SutsMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.SutsMenuStrip_Closed);
            this.SutsMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(SutsMenuStrip_Opening);
            this.SutsMenuStrip.Opened += new System.EventHandler(this.SutsMenuStrip_Opened);
           
                // 
                // contextMenuStripSelection
                // 
                this.contextMenuStripSelection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.unselectAllToolStripMenuItem});
                this.contextMenuStripSelection.Name = "contextMenuStripSelection";
                this.contextMenuStripSelection.Size = new System.Drawing.Size(137, 48);
                // 
                // selectAllToolStripMenuItem
                // 
                this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
                this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
                this.selectAllToolStripMenuItem.Text = "Select All";
                this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // unselectAllToolStripMenuItem
            // 
            this.unselectAllToolStripMenuItem.Name = "unselectAllToolStripMenuItem";
            this.unselectAllToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.unselectAllToolStripMenuItem.Text = "Unselect All";
            this.unselectAllToolStripMenuItem.Click += new System.EventHandler(this.unselectAllToolStripMenuItem_Click);
            // 
            // SplitterEditGrids
            // 
            this.SplitterEditGrids.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SplitterEditGrids.BackColor = System.Drawing.Color.Transparent;
            this.SplitterEditGrids.Location = new System.Drawing.Point(12, 81);
            this.SplitterEditGrids.Name = "SplitterEditGrids";
            // 
            // SplitterEditGrids.Panel1
            // 
            this.SplitterEditGrids.Panel1.Controls.Add(this.PanelEdit);
            // 
            // SplitterEditGrids.Panel2
            // 
            this.SplitterEditGrids.Panel2.Controls.Add(this.panelGrids);
            this.SplitterEditGrids.Size = new System.Drawing.Size(992, 506);
            this.SplitterEditGrids.SplitterDistance = 269;
            this.SplitterEditGrids.SplitterWidth = 7;
            this.SplitterEditGrids.TabIndex = 6;
            // 
            // PanelEdit
            // 
            this.PanelEdit.BackColor = System.Drawing.Color.Transparent;
            this.PanelEdit.BorderColor = System.Drawing.Color.Transparent;
            this.PanelEdit.Controls.Add(this.CloseEditMode);
            this.PanelEdit.Controls.Add(this.tabRunMultiple);
            this.PanelEdit.Controls.Add(this.editTabControl);
            this.PanelEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEdit.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(249)))), ((int)(((byte)(253)))));
            this.PanelEdit.Location = new System.Drawing.Point(0, 0);
            this.PanelEdit.Name = "PanelEdit";
            this.PanelEdit.RoundCorners = 5;
            this.PanelEdit.Size = new System.Drawing.Size(269, 506);
            this.PanelEdit.TabIndex = 0;
            // 
            // CloseEditMode
            // 
            this.CloseEditMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseEditMode.BackColor = System.Drawing.Color.DarkRed;
            this.CloseEditMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CloseEditMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.CloseEditMode.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.CloseEditMode.Location = new System.Drawing.Point(236, 0);
            this.CloseEditMode.Name = "CloseEditMode";
            this.CloseEditMode.Size = new System.Drawing.Size(27, 27);
            this.CloseEditMode.TabIndex = 4;
            this.CloseEditMode.Text = "X";
            this.CloseEditMode.UseVisualStyleBackColor = false;
            this.CloseEditMode.Click += new System.EventHandler(this.CloseEditMode_Click);
            // 
            // tabRunMultiple
            // 
            this.tabRunMultiple.ActiveTabBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(143)))), ((int)(((byte)(195)))));
            this.tabRunMultiple.ActiveTabBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.tabRunMultiple.ActiveTabTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.tabRunMultiple.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabRunMultiple.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(249)))), ((int)(((byte)(253)))));
            this.tabRunMultiple.Controls.Add(this.tabPage1);
            this.tabRunMultiple.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabRunMultiple.InactiveTabBorderColor = System.Drawing.Color.Empty;
            this.tabRunMultiple.InactiveTabBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(151)))), ((int)(((byte)(188)))));
            this.tabRunMultiple.InactiveTabTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.tabRunMultiple.Location = new System.Drawing.Point(3, 4);
            this.tabRunMultiple.Name = "tabRunMultiple";
            this.tabRunMultiple.SelectedIndex = 0;
            this.tabRunMultiple.Size = new System.Drawing.Size(262, 499);
            this.tabRunMultiple.TabIndex = 5;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.cbxManualTests);
            this.tabPage1.Controls.Add(this.DGV_Packages);
            this.tabPage1.Controls.Add(this.browseResultsDirectorybtn);
            this.tabPage1.Controls.Add(this.txtPackagesResultsPath);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.browsePackagesDirectorybtn);
            this.tabPage1.Controls.Add(this.txtPackagesDirectoryPath);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(254, 470);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "Run Multiple Packages";
            // 
            // cbxManualTests
            // 
            this.cbxManualTests.AutoSize = true;
            this.cbxManualTests.Checked = true;
            this.cbxManualTests.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxManualTests.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cbxManualTests.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.cbxManualTests.Location = new System.Drawing.Point(9, 108);
            this.cbxManualTests.Name = "cbxManualTests";
            this.cbxManualTests.Size = new System.Drawing.Size(150, 17);
            this.cbxManualTests.TabIndex = 37;
            this.cbxManualTests.Text = "Run automated tests only";
            this.cbxManualTests.UseVisualStyleBackColor = true;
            // 
            // DGV_Packages
            // 
            this.DGV_Packages.AllowDrop = true;
            this.DGV_Packages.AllowUserToAddRows = false;
            this.DGV_Packages.AllowUserToDeleteRows = false;
            this.DGV_Packages.AllowUserToResizeColumns = false;
            this.DGV_Packages.AllowUserToResizeRows = false;
            this.DGV_Packages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGV_Packages.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGV_Packages.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Tahoma", 8F);
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_Packages.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.DGV_Packages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGV_Packages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PackageOrder,
            this.PackageRun,
            this.PackageName,
            this.PackageStatus,
            this.ReportPackage});
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Tahoma", 8F);
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.MenuText;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGV_Packages.DefaultCellStyle = dataGridViewCellStyle14;
            this.DGV_Packages.GridColor = System.Drawing.SystemColors.ButtonHighlight;
            this.DGV_Packages.Location = new System.Drawing.Point(0, 131);
            this.DGV_Packages.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.DGV_Packages.MultiSelect = false;
            this.DGV_Packages.Name = "DGV_Packages";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Tahoma", 8F);
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_Packages.RowHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.DGV_Packages.RowHeadersVisible = false;
            this.DGV_Packages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV_Packages.Size = new System.Drawing.Size(254, 336);
            this.DGV_Packages.TabIndex = 14;
            this.DGV_Packages.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_Packages_CellClick);
            this.DGV_Packages.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_Packages_CellContentClick);
            this.DGV_Packages.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_Packages_CellMouseClick);
            this.DGV_Packages.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_Packages_CellMouseEnter);
            this.DGV_Packages.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_Packages_CellMouseLeave);
            this.DGV_Packages.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_Packages_CellMouseMove);
            this.DGV_Packages.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGV_Packages_CellMouseUp);
            this.DGV_Packages.DragDrop += new System.Windows.Forms.DragEventHandler(this.DGV_Packages_DragDrop);
            this.DGV_Packages.DragEnter += new System.Windows.Forms.DragEventHandler(this.DGV_Packages_DragEnter);
            this.DGV_Packages.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DGV_Packages_MouseDown);
            // 
            // PackageOrder
            // 
            this.PackageOrder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PackageOrder.FillWeight = 20F;
            this.PackageOrder.HeaderText = "#";
            this.PackageOrder.MinimumWidth = 20;
            this.PackageOrder.Name = "PackageOrder";
            this.PackageOrder.ReadOnly = true;
            this.PackageOrder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PackageRun
            // 
            this.PackageRun.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PackageRun.FillWeight = 32F;
            this.PackageRun.HeaderText = "Run";
            this.PackageRun.MinimumWidth = 32;
            this.PackageRun.Name = "PackageRun";
            // 
            // PackageName
            // 
            this.PackageName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PackageName.FillWeight = 220F;
            this.PackageName.HeaderText = "Name";
            this.PackageName.MinimumWidth = 150;
            this.PackageName.Name = "PackageName";
            this.PackageName.ReadOnly = true;
            this.PackageName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PackageStatus
            // 
            this.PackageStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PackageStatus.FillWeight = 110F;
            this.PackageStatus.HeaderText = "Status";
            this.PackageStatus.MinimumWidth = 110;
            this.PackageStatus.Name = "PackageStatus";
            this.PackageStatus.ReadOnly = true;
            this.PackageStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ReportPackage
            // 
            this.ReportPackage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ReportPackage.HeaderText = "ReportPackage";
            this.ReportPackage.Name = "ReportPackage";
            this.ReportPackage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ReportPackage.Visible = false;
            // 
            // browseResultsDirectorybtn
            // 
            this.browseResultsDirectorybtn.BackgroundImage = global::ComplianceTool.Properties.Resources.top_center_resize;
            this.browseResultsDirectorybtn.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.browseResultsDirectorybtn.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.browseResultsDirectorybtn.Location = new System.Drawing.Point(209, 77);
            this.browseResultsDirectorybtn.Name = "browseResultsDirectorybtn";
            this.browseResultsDirectorybtn.Size = new System.Drawing.Size(40, 29);
            this.browseResultsDirectorybtn.TabIndex = 12;
            this.browseResultsDirectorybtn.Text = "...";
            this.browseResultsDirectorybtn.UseVisualStyleBackColor = true;
            this.browseResultsDirectorybtn.Click += new System.EventHandler(this.browseResultsDirectorybtn_Click);
            // 
            // txtPackagesResultsPath
            // 
            this.txtPackagesResultsPath.Location = new System.Drawing.Point(9, 79);
            this.txtPackagesResultsPath.Name = "txtPackagesResultsPath";
            this.txtPackagesResultsPath.ReadOnly = true;
            this.txtPackagesResultsPath.Size = new System.Drawing.Size(194, 20);
            this.txtPackagesResultsPath.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(6, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 17);
            this.label1.TabIndex = 10;
            this.label1.Text = "Results Directory:";
            // 
            // browsePackagesDirectorybtn
            // 
            this.browsePackagesDirectorybtn.BackColor = System.Drawing.Color.Transparent;
            this.browsePackagesDirectorybtn.BackgroundImage = global::ComplianceTool.Properties.Resources.top_center_resize;
            this.browsePackagesDirectorybtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.browsePackagesDirectorybtn.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.browsePackagesDirectorybtn.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.browsePackagesDirectorybtn.Location = new System.Drawing.Point(209, 30);
            this.browsePackagesDirectorybtn.Name = "browsePackagesDirectorybtn";
            this.browsePackagesDirectorybtn.Size = new System.Drawing.Size(40, 29);
            this.browsePackagesDirectorybtn.TabIndex = 9;
            this.browsePackagesDirectorybtn.Text = "...";
            this.browsePackagesDirectorybtn.UseVisualStyleBackColor = false;
            this.browsePackagesDirectorybtn.Click += new System.EventHandler(this.browsePackagesDirectorybtn_Click);
            // 
            // txtPackagesDirectoryPath
            // 
            this.txtPackagesDirectoryPath.Location = new System.Drawing.Point(9, 31);
            this.txtPackagesDirectoryPath.Name = "txtPackagesDirectoryPath";
            this.txtPackagesDirectoryPath.ReadOnly = true;
            this.txtPackagesDirectoryPath.Size = new System.Drawing.Size(194, 20);
            this.txtPackagesDirectoryPath.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label2.Location = new System.Drawing.Point(6, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(135, 17);
            this.label2.TabIndex = 7;
            this.label2.Text = "Packages Directory:";
            // 
            // contextMenuNewTest
            // 
            this.contextMenuNewTest.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newTestToolStripMenuItem});
            this.contextMenuNewTest.Name = "contextMenuNewTest";
            this.contextMenuNewTest.Size = new System.Drawing.Size(107, 26);
            // 
            // newTestToolStripMenuItem
            // 
            this.newTestToolStripMenuItem.Name = "newTestToolStripMenuItem";
            this.newTestToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.newTestToolStripMenuItem.Text = "New";
            this.newTestToolStripMenuItem.Click += new System.EventHandler(this.newTestToolStripMenuItem_Click);
            // 
            // ToolsUpdaterInBackgroundWorker
            // 
            this.ToolsUpdaterInBackgroundWorker.WorkerSupportsCancellation = true;
            this.ToolsUpdaterInBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ToolsUpdaterInBackgroundWorker_DoWork);
            this.ToolsUpdaterInBackgroundWorker.RunWorkerCompleted += ToolsUpdaterInBackgroundWorker_RunWorkerCompleted;
            
       
            // 
            // aPSShowControlPanelTimer
            // 
            this.aPSShowControlPanelTimer.Enabled = true;
            this.aPSShowControlPanelTimer.Interval = 1000;
            // 
            // localAgentCheckBackgroundWorker
            // 
            this.localAgentCheckBackgroundWorker.WorkerReportsProgress = true;
            this.localAgentCheckBackgroundWorker.WorkerSupportsCancellation = true;
            this.localAgentCheckBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.localAgentCheckBackgroundWorker_DoWork);
            this.localAgentCheckBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.localAgentCheckBackgroundWorker_RunWorkerCompleted);
            // 
            // statusBarBackgroundWorker
            // 
            this.statusBarBackgroundWorker.WorkerReportsProgress = true;
            this.statusBarBackgroundWorker.WorkerSupportsCancellation = true;
            this.statusBarBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.statusBarBackgroundWorker_RunWorkerCompleted);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // contextMenuStripPackages
            // 
            this.contextMenuStripPackages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSelectAllPackages,
            this.toolStripMenuItemUnselectAllPackages});
            this.contextMenuStripPackages.Name = "contextMenuStripPackages";
            this.contextMenuStripPackages.Size = new System.Drawing.Size(189, 48);
            // 
            // toolStripMenuItemSelectAllPackages
            // 
            this.toolStripMenuItemSelectAllPackages.Name = "toolStripMenuItemSelectAllPackages";
            this.toolStripMenuItemSelectAllPackages.Size = new System.Drawing.Size(188, 22);
            this.toolStripMenuItemSelectAllPackages.Text = "Select All Packages";
            this.toolStripMenuItemSelectAllPackages.Click += new System.EventHandler(this.toolStripMenuItemSelectAllPackages_Click);
            // 
            // toolStripMenuItemUnselectAllPackages
            // 
            this.toolStripMenuItemUnselectAllPackages.Name = "toolStripMenuItemUnselectAllPackages";
            this.toolStripMenuItemUnselectAllPackages.Size = new System.Drawing.Size(188, 22);
            this.toolStripMenuItemUnselectAllPackages.Text = "Unselect All Packages";
            this.toolStripMenuItemUnselectAllPackages.Click += new System.EventHandler(this.toolStripMenuItemUnselectAllPackages_Click);
            // 
            // MainDesign
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1019, 628);
            this.Controls.Add(this.SplitterEditGrids);
            this.Controls.Add(this.statusStripSut);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.MenuText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.component_Menu_Item_Main;
            this.Name = "MainDesign";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Intel(R) Platform Enablement Test Suite ";
            this.Activated += new System.EventHandler(this.MainDesign_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainDesign_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainDesign_FormClosed);
            this.Load += new System.EventHandler(this.MainDesign_Load);
            this.Shown += new System.EventHandler(this.MainDesign_Shown);
            this.Move += new System.EventHandler(this.MainDesign_Move);
            this.Resize += new System.EventHandler(this.MainDesign_Resize);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.Ip_panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.arrowSut)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.component_Menu_Item_Main.ResumeLayout(false);
            this.component_Menu_Item_Main.PerformLayout();
            this.contextMenuStripSteps.ResumeLayout(false);
            this.contextMenuStripTestCases.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStripSut.ResumeLayout(false);
            this.statusStripSut.PerformLayout();
            this.panelGrids.ResumeLayout(false);
            this.panelUp.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProcessing_Test)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_TestCases)).EndInit();
            this.panelDown.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProcessing_step)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_TestBlocks)).EndInit();
            this.editTabControl.ResumeLayout(false);
            this.tabToolkit.ResumeLayout(false);
            this.tabProperties.ResumeLayout(false);
            this.contextMenuStripProgressLog.ResumeLayout(false);
            this.SutsMenuStrip.ResumeLayout(false);
            this.contextMenuStripSelection.ResumeLayout(false);
            this.SplitterEditGrids.Panel1.ResumeLayout(false);
            this.SplitterEditGrids.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitterEditGrids)).EndInit();
            this.SplitterEditGrids.ResumeLayout(false);
            this.PanelEdit.ResumeLayout(false);
            this.tabRunMultiple.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Packages)).EndInit();
            this.contextMenuNewTest.ResumeLayout(false);
            this.contextMenuStripPackages.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ImageList imageListRun;
        private AMT_SW_GUI.Component_Menu_Item component_Menu_Item_Main;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPackage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripMenuItem recentPackagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAs;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPackageParam;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStepsPane;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAPSControls;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRun;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRunPackage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPause;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCancel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRunAutomatic;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFailureBehavior;
        private System.Windows.Forms.ToolStripMenuItem goToNextStepToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem goToNextSubTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem goToNextIterationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem goToNextTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem abortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMeHelp;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbout;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxSUTs;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAskUser;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSteps;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTestCases;
        private System.Windows.Forms.ToolStripMenuItem toolStripProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewTest;
        private System.Windows.Forms.ToolStripMenuItem toolStripDelete;
        private System.Windows.Forms.ToolStripMenuItem toolStripClone;
        private System.Windows.Forms.ToolStripMenuItem toolStripMoveUp;
        private System.Windows.Forms.ToolStripMenuItem toolStripMoveDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripUnselect;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectAll;
        private System.Windows.Forms.ToolStripMenuItem failureBehaviorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nestStepToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextSubTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextIterationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inheritToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deselectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripShowCompliancyGuide;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem toolStripViewTCReport;
        private System.Windows.Forms.ImageList imageListPause;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.ImageList imageListProgressIcons;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenueItemReport;
        private System.Windows.Forms.ToolStripMenuItem viewReportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openReportFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateExcelTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSearchTestCases;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.ToolStripMenuItem deleteStepToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripProgressLog;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectAllAutomated;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem newPackageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem powerProviderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmTools;
        private System.Windows.Forms.ToolStripMenuItem toolsPrerequisitesManagerToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStripSut;
        private System.Windows.Forms.ToolStripMenuItem toolStripStepProperties;
        private System.Windows.Forms.ToolStripStatusLabel counterStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel networkStatusLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem deelectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorCompliancy;
        private System.Windows.Forms.ToolStripStatusLabel counterStatusTextLable;
        private System.Windows.Forms.ToolStripStatusLabel powerSourceStatusTextLabel;
        private System.Windows.Forms.ToolStripStatusLabel systemStateStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel systemStateStatusTextLabel;
        private System.Windows.Forms.ToolStripStatusLabel MEStateStatusTextLabel;
        private System.Windows.Forms.ToolStripStatusLabel MEStateStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel powerSourceStatusLabel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem systemsUnderTestToolStripMenuItem;
        private System.Windows.Forms.Label labelSut;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnInfo;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnSUT;
        private System.Windows.Forms.Panel Ip_panel;
        private System.Windows.Forms.PictureBox arrowSut;
        private System.Windows.Forms.SplitContainer SplitterEditGrids;
        private AMT_SW_GUI.InnerPane PanelEdit;
        private AddTestSteps addTestSteps1;
        private System.Windows.Forms.OpenFileDialog openProjectFileDialog;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSelection;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unselectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmVerifyPlatformDevices;
        private System.Windows.Forms.ToolStripMenuItem RunSutConfigurationMenuItem;
        private System.Windows.Forms.Panel panelGrids;
        private AMT_InnerButton btnNewTest;
        private AMT_InnerButton btnNewPackage;
        private System.Windows.Forms.ContextMenuStrip contextMenuNewTest;
        private System.Windows.Forms.ToolStripMenuItem newTestToolStripMenuItem;
        private System.Windows.Forms.Panel panelUp;
        private System.Windows.Forms.PictureBox pictureBoxProcessing_Test;
        private System.Windows.Forms.DataGridView DGV_TestCases;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestCaseID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn TestCaseRun;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestCaseName;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestCaseDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestCaseRepeat;
        private System.Windows.Forms.DataGridViewComboBoxColumn TestCaseFailureBehavior;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestCaseStatus;
        private System.Windows.Forms.Panel panelSperator;
        private InnerGrid innerGrid1;
        private System.Windows.Forms.Panel panelDown;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.PictureBox pictureBoxProcessing_step;
        private System.Windows.Forms.DataGridView DGV_TestBlocks;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestBlockID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn TestBlockRun;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestBlockName;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestBlockDescription;
        private System.Windows.Forms.DataGridViewImageColumn TestBlockParameter;
        private System.Windows.Forms.DataGridViewComboBoxColumn TestBlockFailureBehavior;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestBlockStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestBlockSubTestName;
        private InnerGrid innerGrid2;
        private System.Windows.Forms.Splitter splitterGrids;
        private AMT_SW_GUI.AMTFlatTabControl editTabControl;
        private System.Windows.Forms.TabPage tabToolkit;
        private System.Windows.Forms.TabPage tabProperties;
        private StepsProperties stepsProperties;
        private AMT_SW_GUI.AMTFlatTabControl tabRunMultiple;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button CloseEditMode;
        private System.Windows.Forms.DataGridView DGV_Packages;
        private System.Windows.Forms.DataGridViewTextBoxColumn PackageOrder;
        private System.Windows.Forms.DataGridViewCheckBoxColumn PackageRun;
        private System.Windows.Forms.DataGridViewTextBoxColumn PackageName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PackageStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReportPackage;
        private System.Windows.Forms.Button browseResultsDirectorybtn;
        private System.Windows.Forms.TextBox txtPackagesResultsPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button browsePackagesDirectorybtn;
        private System.Windows.Forms.TextBox txtPackagesDirectoryPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectStep;
        private System.Windows.Forms.ToolStripMenuItem toolStripUnselectStep;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectSubTest;
        private System.Windows.Forms.ToolStripMenuItem toolStripUnselectSubTest;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.Label lblPreprodWarning;
        private APS_Panel apS_Panel_Controls;
        private System.Windows.Forms.ToolStripMenuItem displayStepInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem diplaySetupStepDiscriptoinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectAllAutomatedSubTests;
        private System.Windows.Forms.ToolStripMenuItem RunCurrentStepToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem automationConfigurationToolStripMenuItem;
        private System.Windows.Forms.CheckBox cbxManualTests;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectStepAllBellow;
        private System.Windows.Forms.ToolStripMenuItem RunSingleTestStepToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RunSingleTestStepWithoutChangingStateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmSkipGetBatteryChargeRemaining;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem runMultiplePackagesToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog openPackageDirectoryDialog;
        private System.Windows.Forms.ContextMenuStrip SutsMenuStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSutsMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripSutManageItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripSelectStepAllAbove;
        private System.Windows.Forms.ToolStripStatusLabel LocalAgentLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabellocalAgentConnectivity;
        private System.ComponentModel.BackgroundWorker localAgentCheckBackgroundWorker;
        private System.ComponentModel.BackgroundWorker ToolsUpdaterInBackgroundWorker;
        private System.Windows.Forms.Button btnReportSut;
        private System.Windows.Forms.FolderBrowserDialog savePackagesResultDialog;
        private System.ComponentModel.BackgroundWorker statusBarBackgroundWorker;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAPSControlAdvancedSettings;
        private System.Windows.Forms.Timer timer;    
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPackages;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAllPackages;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnselectAllPackages;

        private StoppableBackgroundWorker backgroundWorkerTesting;
        private System.Windows.Forms.ToolStripMenuItem GeneralParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editPackageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FWSTSMenuItem;
        private PetsAddTestStepSelectionControl addTestSteps;
        private System.Windows.Forms.ToolStripMenuItem SysScope_InfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collectTestOperatorDataOnFailureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audibleNotificationsDuringTestingMenuItem;
        private System.Windows.Forms.Timer aPSShowControlPanelTimer;
    }
}
