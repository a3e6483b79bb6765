/*
 * Builds a fixed dialog for choosing remote boot settings: a forced boot source or special
 * command, boot capability flags, and a firmware verbosity level. The constructor enables only the
 * controls that the given BootCapabilities supports, and it can remove some controls and shrink
 * the layout. Once the dialog closes, the caller reads DialogRes and then calls the three getters,
 * which turn the current control states into BootSourceEnum, BootOptionsFlags and
 * FirmwareVerbosityEnum values.
 */
using System;
using System.Windows.Forms;
using Intel.Manageability.BootControl;

namespace PIBootOptions
{
    internal class BootOptionsUI : Form
    {
        /// <summary>
        /// Becomes true only when OK is clicked; closing the form any other way leaves it false.
        /// </summary>
        public bool DialogRes { get; private set; }

        /// <summary>
        /// The parameterized constructor replaces this with the caller's object. The verbosity
        /// handler reads it on every toggle, so it must stay set for the form's lifetime.
        /// </summary>
        private readonly BootCapabilities _bootCapabilities = new BootCapabilities();

        //ctor
        public BootOptionsUI()
        {
            InitializeComponent();
            this.DialogRes = false;
        }

        /// <summary>
        /// bootCapabilities must not be null, because the enabling lines dereference it right after
        /// it is stored.
        /// </summary>
        public BootOptionsUI(string title, BootCapabilities bootCapabilities, bool hideSomeFeatures = false)
        {
            InitializeComponent();

            // The removed controls stay as fields with their default Checked of false, so the
            // getters still read them but the user cannot set them.
            if (hideSomeFeatures)
            {
                tbProcedure.Text = "\nPlease select one of the Special Commands, plus one or more of the System Boot Capabilities. \n\nNote: Some boot options will not be provided since they will be covered by other tests";
                lblNote.Text = "";
                btnOk.Text = "OK";
                // Remove force Progress events selection as it is covered in AMT_TC_004
                gbSystemFirmwareCapabilities.Controls.Remove(cbForcedProgressEvents);
                gbSystemFirmwareCapabilities.Controls.Remove(forceSecureBoot);
                gbSpecialCommands.Controls.Remove(rbForceCdOrDvdBoot);
                gbSpecialCommands.Controls.Remove(rbBiosSetup);
                // Moves the lower controls up into the space the removed ones leave, then shrinks
                // the client area to match.
                gbSystemFirmwareCapabilities.Location = new System.Drawing.Point(20, 300);
                lblNote.Location = new System.Drawing.Point(26, 480);
                btnOk.Location = new System.Drawing.Point(232, 550);
                this.ClientSize = new System.Drawing.Size(555, 600);
            }

            this.Text = title;
            _bootCapabilities = bootCapabilities;
            this.DialogRes = false;

            // NOP is always available
            rbNop.Enabled = true;

            // Radio buttons are enabled one-to-one from the capability flags. If the device
            // supports none of them, rbNop, which the designer checks by default, remains the only
            // choice.
            rbForcePxeBoot.Enabled = _bootCapabilities.PXEBoot;
            rbForceHardDriveBoot.Enabled = _bootCapabilities.HardDriveBoot;
            rbForceDiagnosticBoot.Enabled = _bootCapabilities.DiagnosticsBoot;
            rbForceCdOrDvdBoot.Enabled = _bootCapabilities.CdOrDvdBoot;
            rbBiosSetup.Enabled = _bootCapabilities.BiosSetup;
            rbBIOSPause.Enabled = _bootCapabilities.BiosPause;

            // system boot capabilities potential settings
            cbPowerButtonLock.Enabled = _bootCapabilities.LockPowerButton;
            cbResetButtonLock.Enabled = _bootCapabilities.LockResetButton;
            cbKeyboardLock.Enabled = _bootCapabilities.LockKeyboard;
            cbSleepButtonLock.Enabled = _bootCapabilities.LockSleepButton;
            cbUserPasswordBypass.Enabled = _bootCapabilities.UserPasswordBypass;
            cbForcedProgressEvents.Enabled = _bootCapabilities.ForceProgressEvents;
            cbConfigurationDataReset.Enabled = _bootCapabilities.ConfigurationDataReset;
            cbSafeMode.Enabled = _bootCapabilities.SafeMode;

            // The master checkbox is usable if at least one of the three verbosity levels is
            // supported.
            cbFirmwareVerbosity.Enabled = _bootCapabilities.FirmwareVerbosityQuiet || _bootCapabilities.FirmwareVerbosityScreenBlank || _bootCapabilities.FirmwareVerbosityVerbose;
            if (cbFirmwareVerbosity.Enabled)
            {
                // set the default verbosity verbose/quiet/screen blank by priority
                if (_bootCapabilities.FirmwareVerbosityVerbose)
                {
                    rbVerbosityVerbose.Checked = true;
                }
                else if (_bootCapabilities.FirmwareVerbosityQuiet)
                {
                    rbVerbosityQuiet.Checked = true;
                }
                else
                {
                    rbVerbosityScreenBlank.Checked = true;
                }
            }
            // The checkbox starts unchecked, so all three buttons begin disabled until the
            // CheckedChanged handler re-enables the supported ones.
            rbVerbosityQuiet.Enabled = _bootCapabilities.FirmwareVerbosityQuiet && cbFirmwareVerbosity.Checked;
            rbVerbosityScreenBlank.Enabled = _bootCapabilities.FirmwareVerbosityScreenBlank && cbFirmwareVerbosity.Checked;
            rbVerbosityVerbose.Enabled = _bootCapabilities.FirmwareVerbosityVerbose && cbFirmwareVerbosity.Checked;
        }

        /// <summary>
        /// Sealing the override means the title assignment in the constructor always runs this
        /// base-delegating setter and never a derived override.
        /// </summary>
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DialogRes = true;
            this.Close();
        }

        /// <summary>
        /// Each verbosity button is usable only when the master box is ticked and the device
        /// supports that level. Unticking disables all three but leaves the current selection
        /// checked.
        /// </summary>
        private void cbFirmwareVerbosity_CheckedChanged(object sender, EventArgs e)
        {
            rbVerbosityScreenBlank.Enabled = cbFirmwareVerbosity.Checked && _bootCapabilities.FirmwareVerbosityScreenBlank;
            rbVerbosityVerbose.Enabled = cbFirmwareVerbosity.Checked && _bootCapabilities.FirmwareVerbosityVerbose;
            rbVerbosityQuiet.Enabled = cbFirmwareVerbosity.Checked && _bootCapabilities.FirmwareVerbosityQuiet;

        }

#region Retrieving The Boot Options

        /// <summary>
        /// The buttons share one group, so at most one check succeeds. NOP, BIOS Setup and BIOS
        /// Pause all fall through to NoForceEnum; the last two are reported through
        /// GetDesiredBootOptionFlags instead.
        /// </summary>
        public BootSourceEnum GetDesiredootSource()
        {
            if (rbForcePxeBoot.Checked) return BootSourceEnum.ForcePXEBoot;
            if (rbForceHardDriveBoot.Checked) return BootSourceEnum.ForceHardDriveBoot;
            if (rbForceDiagnosticBoot.Checked) return BootSourceEnum.ForceDiagnosticBoot;
            if (rbForceCdOrDvdBoot.Checked) return BootSourceEnum.ForceCDDVDBoot;

            // NOP is not in the enum
            return BootSourceEnum.NoForceEnum;
        }

        /// <summary>
        /// Each checked control contributes its bit, and an unchecked one contributes literal 0,
        /// which converts to the enum. For example, Lock Power Button plus Safe Mode yields
        /// LockPowerButton | UseSafeMode, and nothing checked yields None.
        /// </summary>
        public BootOptionsFlags GetDesiredBootOptionFlags()
        {
            return  (  // clear
                     BootOptionsFlags.None
                     | (cbPowerButtonLock.Checked ? BootOptionsFlags.LockPowerButton : 0)
                     | (cbResetButtonLock.Checked ? BootOptionsFlags.LockResetButton : 0)
                     | (cbKeyboardLock.Checked ? BootOptionsFlags.LockKeyboard : 0)
                     | (cbSleepButtonLock.Checked ? BootOptionsFlags.LockSleepButton : 0)
                     | (cbUserPasswordBypass.Checked ? BootOptionsFlags.UserPasswordBypass : 0)
                     | (cbForcedProgressEvents.Checked ? BootOptionsFlags.ForceProgressEvents : 0)
                     | (cbConfigurationDataReset.Checked ? BootOptionsFlags.ConfigurationDataReset : 0)
                     | (cbSafeMode.Checked ? BootOptionsFlags.UseSafeMode : 0)
                     | (forceSecureBoot.Checked? BootOptionsFlags.SecureBoot : 0 )
                     | (rbBiosSetup.Checked ? BootOptionsFlags.BiosSetup : 0)
                     | (rbBIOSPause.Checked ? BootOptionsFlags.BiosPause : 0)
                   );
        }

        /// <summary>
        /// The -1 result is not a named member, so callers must test for it before using the value.
        /// </summary>
        public FirmwareVerbosityEnum GetDesiredFWVerbosity()
        { 
            // This returns the first checked level, tested in the order Screen Blank, Quiet,
            // Verbose; a checked box with no button selected falls through to -1.
            if (cbFirmwareVerbosity.Checked)
            {
                if (rbVerbosityScreenBlank.Checked) { return FirmwareVerbosityEnum.ScreenBlankVerbositySetup; }
                if (rbVerbosityQuiet.Checked) { return FirmwareVerbosityEnum.QuietVerbositySetup; }
                if (rbVerbosityVerbose.Checked) { return FirmwareVerbosityEnum.VerboseVerbositySetup; }
            }
            // Invalid
            return (FirmwareVerbosityEnum)(-1);
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbProcedure;
        private System.Windows.Forms.RichTextBox tbProcedure;
        private System.Windows.Forms.GroupBox gbSpecialCommands;
        /// <summary>
        /// These controls are public, so callers can read or preset them directly in addition to
        /// using the getters.
        /// </summary>
        public System.Windows.Forms.RadioButton rbForcePxeBoot;
        public System.Windows.Forms.RadioButton rbForceHardDriveBoot;
        public System.Windows.Forms.RadioButton rbForceDiagnosticBoot;
        public System.Windows.Forms.RadioButton rbForceCdOrDvdBoot;
        public System.Windows.Forms.RadioButton rbNop;
        private System.Windows.Forms.GroupBox gbSystemFirmwareCapabilities;
        public System.Windows.Forms.RadioButton rbVerbosityScreenBlank;
        public System.Windows.Forms.RadioButton rbVerbosityQuiet;
        public System.Windows.Forms.RadioButton rbVerbosityVerbose;
        public System.Windows.Forms.CheckBox cbPowerButtonLock;
        public System.Windows.Forms.CheckBox cbResetButtonLock;
        public System.Windows.Forms.CheckBox cbKeyboardLock;
        public System.Windows.Forms.CheckBox cbSleepButtonLock;
        public System.Windows.Forms.CheckBox cbUserPasswordBypass;
        public System.Windows.Forms.CheckBox cbConfigurationDataReset;
        public System.Windows.Forms.CheckBox cbFirmwareVerbosity;
        private AMT_SW_GUI.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_OuterButton btnOk;
        private System.Windows.Forms.Label lblNote;
        public System.Windows.Forms.CheckBox cbSafeMode;
        public System.Windows.Forms.RadioButton rbBiosSetup;
        public System.Windows.Forms.CheckBox forceSecureBoot;
        public System.Windows.Forms.CheckBox cbForcedProgressEvents;
        public System.Windows.Forms.RadioButton rbBIOSPause;

        /// <summary>
        /// The container holds the components registered with it, including the OK button, which is
        /// constructed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are created and nested, then resumed so that
        /// auto-sizing of the pane and group boxes runs once. The constructors call this first, so
        /// every field they touch already exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BootOptionsUI));
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.lblNote = new System.Windows.Forms.Label();
            this.gbSystemFirmwareCapabilities = new System.Windows.Forms.GroupBox();
            this.forceSecureBoot = new System.Windows.Forms.CheckBox();
            this.cbForcedProgressEvents = new System.Windows.Forms.CheckBox();
            this.cbSafeMode = new System.Windows.Forms.CheckBox();
            this.cbFirmwareVerbosity = new System.Windows.Forms.CheckBox();
            this.cbConfigurationDataReset = new System.Windows.Forms.CheckBox();
            this.rbVerbosityScreenBlank = new System.Windows.Forms.RadioButton();
            this.cbUserPasswordBypass = new System.Windows.Forms.CheckBox();
            this.cbSleepButtonLock = new System.Windows.Forms.CheckBox();
            this.cbKeyboardLock = new System.Windows.Forms.CheckBox();
            this.rbVerbosityQuiet = new System.Windows.Forms.RadioButton();
            this.cbResetButtonLock = new System.Windows.Forms.CheckBox();
            this.cbPowerButtonLock = new System.Windows.Forms.CheckBox();
            this.rbVerbosityVerbose = new System.Windows.Forms.RadioButton();
            this.gbSpecialCommands = new System.Windows.Forms.GroupBox();
            this.rbBiosSetup = new System.Windows.Forms.RadioButton();
            this.rbNop = new System.Windows.Forms.RadioButton();
            this.rbForceCdOrDvdBoot = new System.Windows.Forms.RadioButton();
            this.rbForceDiagnosticBoot = new System.Windows.Forms.RadioButton();
            this.rbForceHardDriveBoot = new System.Windows.Forms.RadioButton();
            this.rbForcePxeBoot = new System.Windows.Forms.RadioButton();
            this.gbProcedure = new System.Windows.Forms.GroupBox();
            this.tbProcedure = new System.Windows.Forms.RichTextBox();
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.rbBIOSPause = new System.Windows.Forms.RadioButton();
            this.innerPane1.SuspendLayout();
            this.gbSystemFirmwareCapabilities.SuspendLayout();
            this.gbSpecialCommands.SuspendLayout();
            this.gbProcedure.SuspendLayout();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.AutoScroll = true;
            this.innerPane1.AutoSize = true;
            this.innerPane1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.Controls.Add(this.lblNote);
            this.innerPane1.Controls.Add(this.gbSystemFirmwareCapabilities);
            this.innerPane1.Controls.Add(this.gbSpecialCommands);
            this.innerPane1.Controls.Add(this.gbProcedure);
            this.innerPane1.Dock = System.Windows.Forms.DockStyle.Top;
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane1.Location = new System.Drawing.Point(25, 25);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(499, 562);
            this.innerPane1.TabIndex = 5;
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblNote.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.lblNote.Location = new System.Drawing.Point(26, 547);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(368, 15);
            this.lblNote.TabIndex = 7;
            this.lblNote.Text = "Note: The Forced Progress Events option is tested in AMT_TC_004";
            // 
            // gbSystemFirmwareCapabilities
            // 
            this.gbSystemFirmwareCapabilities.AutoSize = true;
            this.gbSystemFirmwareCapabilities.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbSystemFirmwareCapabilities.Controls.Add(this.forceSecureBoot);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbForcedProgressEvents);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbSafeMode);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbFirmwareVerbosity);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbConfigurationDataReset);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.rbVerbosityScreenBlank);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbUserPasswordBypass);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbSleepButtonLock);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbKeyboardLock);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.rbVerbosityQuiet);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbResetButtonLock);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.cbPowerButtonLock);
            this.gbSystemFirmwareCapabilities.Controls.Add(this.rbVerbosityVerbose);
            this.gbSystemFirmwareCapabilities.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.gbSystemFirmwareCapabilities.Location = new System.Drawing.Point(20, 303);
            this.gbSystemFirmwareCapabilities.Name = "gbSystemFirmwareCapabilities";
            this.gbSystemFirmwareCapabilities.Size = new System.Drawing.Size(469, 241);
            this.gbSystemFirmwareCapabilities.TabIndex = 4;
            this.gbSystemFirmwareCapabilities.TabStop = false;
            this.gbSystemFirmwareCapabilities.Text = "System Boot Capabilities";
            // 
            // forceSecureBoot
            // 
            this.forceSecureBoot.AutoSize = true;
            this.forceSecureBoot.Enabled = false;
            this.forceSecureBoot.Location = new System.Drawing.Point(8, 185);
            this.forceSecureBoot.Name = "forceSecureBoot";
            this.forceSecureBoot.Size = new System.Drawing.Size(201, 17);
            this.forceSecureBoot.TabIndex = 38;
            this.forceSecureBoot.Text = "Force Secure Boot On IDER Session";
            this.forceSecureBoot.UseVisualStyleBackColor = true;
            // 
            // cbForcedProgressEvents
            // 
            this.cbForcedProgressEvents.AutoSize = true;
            this.cbForcedProgressEvents.Location = new System.Drawing.Point(8, 205);
            this.cbForcedProgressEvents.Name = "cbForcedProgressEvents";
            this.cbForcedProgressEvents.Size = new System.Drawing.Size(103, 17);
            this.cbForcedProgressEvents.TabIndex = 37;
            this.cbForcedProgressEvents.Text = "Progress Events";
            this.cbForcedProgressEvents.UseVisualStyleBackColor = true;
            // 
            // cbSafeMode
            // 
            this.cbSafeMode.AutoSize = true;
            this.cbSafeMode.Location = new System.Drawing.Point(8, 93);
            this.cbSafeMode.Name = "cbSafeMode";
            this.cbSafeMode.Size = new System.Drawing.Size(78, 17);
            this.cbSafeMode.TabIndex = 35;
            this.cbSafeMode.Text = "Safe Mode";
            this.cbSafeMode.UseVisualStyleBackColor = true;
            // 
            // cbFirmwareVerbosity
            // 
            this.cbFirmwareVerbosity.AutoSize = true;
            this.cbFirmwareVerbosity.Location = new System.Drawing.Point(8, 162);
            this.cbFirmwareVerbosity.Name = "cbFirmwareVerbosity";
            this.cbFirmwareVerbosity.Size = new System.Drawing.Size(158, 17);
            this.cbFirmwareVerbosity.TabIndex = 32;
            this.cbFirmwareVerbosity.Text = "Firmware Verbosity/Verbose";
            this.cbFirmwareVerbosity.UseVisualStyleBackColor = true;
            this.cbFirmwareVerbosity.CheckedChanged += new System.EventHandler(this.cbFirmwareVerbosity_CheckedChanged);
            // 
            // cbConfigurationDataReset
            // 
            this.cbConfigurationDataReset.AutoSize = true;
            this.cbConfigurationDataReset.Location = new System.Drawing.Point(8, 139);
            this.cbConfigurationDataReset.Name = "cbConfigurationDataReset";
            this.cbConfigurationDataReset.Size = new System.Drawing.Size(145, 17);
            this.cbConfigurationDataReset.TabIndex = 22;
            this.cbConfigurationDataReset.Text = "Configuration Data Reset";
            this.cbConfigurationDataReset.UseVisualStyleBackColor = true;
            // 
            // rbVerbosityScreenBlank
            // 
            this.rbVerbosityScreenBlank.AutoSize = true;
            this.rbVerbosityScreenBlank.Enabled = false;
            this.rbVerbosityScreenBlank.Location = new System.Drawing.Point(302, 161);
            this.rbVerbosityScreenBlank.Name = "rbVerbosityScreenBlank";
            this.rbVerbosityScreenBlank.Size = new System.Drawing.Size(89, 17);
            this.rbVerbosityScreenBlank.TabIndex = 12;
            this.rbVerbosityScreenBlank.Text = "Screen Blank";
            this.rbVerbosityScreenBlank.UseVisualStyleBackColor = true;
            // 
            // cbUserPasswordBypass
            // 
            this.cbUserPasswordBypass.AutoSize = true;
            this.cbUserPasswordBypass.Location = new System.Drawing.Point(8, 116);
            this.cbUserPasswordBypass.Name = "cbUserPasswordBypass";
            this.cbUserPasswordBypass.Size = new System.Drawing.Size(455, 17);
            this.cbUserPasswordBypass.TabIndex = 20;
            this.cbUserPasswordBypass.Text = "User Password Bypass - Please ensure to set a user BIOS password before confirming boot";
            this.cbUserPasswordBypass.UseVisualStyleBackColor = true;
            // 
            // cbSleepButtonLock
            // 
            this.cbSleepButtonLock.AutoSize = true;
            this.cbSleepButtonLock.Location = new System.Drawing.Point(8, 74);
            this.cbSleepButtonLock.Name = "cbSleepButtonLock";
            this.cbSleepButtonLock.Size = new System.Drawing.Size(114, 17);
            this.cbSleepButtonLock.TabIndex = 19;
            this.cbSleepButtonLock.Text = "Lock Sleep Button";
            this.cbSleepButtonLock.UseVisualStyleBackColor = true;
            // 
            // cbKeyboardLock
            // 
            this.cbKeyboardLock.AutoSize = true;
            this.cbKeyboardLock.Location = new System.Drawing.Point(8, 55);
            this.cbKeyboardLock.Name = "cbKeyboardLock";
            this.cbKeyboardLock.Size = new System.Drawing.Size(98, 17);
            this.cbKeyboardLock.TabIndex = 18;
            this.cbKeyboardLock.Text = "Lock Keyboard";
            this.cbKeyboardLock.UseVisualStyleBackColor = true;
            // 
            // rbVerbosityQuiet
            // 
            this.rbVerbosityQuiet.AutoSize = true;
            this.rbVerbosityQuiet.Enabled = false;
            this.rbVerbosityQuiet.Location = new System.Drawing.Point(242, 161);
            this.rbVerbosityQuiet.Name = "rbVerbosityQuiet";
            this.rbVerbosityQuiet.Size = new System.Drawing.Size(50, 17);
            this.rbVerbosityQuiet.TabIndex = 28;
            this.rbVerbosityQuiet.Text = "Quiet";
            this.rbVerbosityQuiet.UseVisualStyleBackColor = true;
            // 
            // cbResetButtonLock
            // 
            this.cbResetButtonLock.AutoSize = true;
            this.cbResetButtonLock.Location = new System.Drawing.Point(8, 36);
            this.cbResetButtonLock.Name = "cbResetButtonLock";
            this.cbResetButtonLock.Size = new System.Drawing.Size(115, 17);
            this.cbResetButtonLock.TabIndex = 17;
            this.cbResetButtonLock.Text = "Lock Reset Button";
            this.cbResetButtonLock.UseVisualStyleBackColor = true;
            // 
            // cbPowerButtonLock
            // 
            this.cbPowerButtonLock.AutoSize = true;
            this.cbPowerButtonLock.Location = new System.Drawing.Point(8, 18);
            this.cbPowerButtonLock.Name = "cbPowerButtonLock";
            this.cbPowerButtonLock.Size = new System.Drawing.Size(117, 17);
            this.cbPowerButtonLock.TabIndex = 16;
            this.cbPowerButtonLock.Text = "Lock Power Button";
            this.cbPowerButtonLock.UseVisualStyleBackColor = true;
            // 
            // rbVerbosityVerbose
            // 
            this.rbVerbosityVerbose.AutoSize = true;
            this.rbVerbosityVerbose.Enabled = false;
            this.rbVerbosityVerbose.Location = new System.Drawing.Point(172, 162);
            this.rbVerbosityVerbose.Name = "rbVerbosityVerbose";
            this.rbVerbosityVerbose.Size = new System.Drawing.Size(64, 17);
            this.rbVerbosityVerbose.TabIndex = 26;
            this.rbVerbosityVerbose.Text = "Verbose";
            this.rbVerbosityVerbose.UseVisualStyleBackColor = true;
            // 
            // gbSpecialCommands
            // 
            this.gbSpecialCommands.AutoSize = true;
            this.gbSpecialCommands.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbSpecialCommands.Controls.Add(this.rbBIOSPause);
            this.gbSpecialCommands.Controls.Add(this.rbBiosSetup);
            this.gbSpecialCommands.Controls.Add(this.rbNop);
            this.gbSpecialCommands.Controls.Add(this.rbForceCdOrDvdBoot);
            this.gbSpecialCommands.Controls.Add(this.rbForceDiagnosticBoot);
            this.gbSpecialCommands.Controls.Add(this.rbForceHardDriveBoot);
            this.gbSpecialCommands.Controls.Add(this.rbForcePxeBoot);
            this.gbSpecialCommands.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.gbSpecialCommands.Location = new System.Drawing.Point(20, 130);
            this.gbSpecialCommands.MinimumSize = new System.Drawing.Size(470, 0);
            this.gbSpecialCommands.Name = "gbSpecialCommands";
            this.gbSpecialCommands.Size = new System.Drawing.Size(470, 186);
            this.gbSpecialCommands.TabIndex = 2;
            this.gbSpecialCommands.TabStop = false;
            this.gbSpecialCommands.Text = "Special Commands";
            // 
            // rbBiosSetup
            // 
            this.rbBiosSetup.AutoSize = true;
            this.rbBiosSetup.Location = new System.Drawing.Point(20, 127);
            this.rbBiosSetup.Name = "rbBiosSetup";
            this.rbBiosSetup.Size = new System.Drawing.Size(111, 17);
            this.rbBiosSetup.TabIndex = 11;
            this.rbBiosSetup.Text = "Force BIOS Setup";
            this.rbBiosSetup.UseVisualStyleBackColor = true;
            // 
            // rbNop
            // 
            this.rbNop.AutoSize = true;
            this.rbNop.Checked = true;
            this.rbNop.Location = new System.Drawing.Point(20, 28);
            this.rbNop.Name = "rbNop";
            this.rbNop.Size = new System.Drawing.Size(48, 17);
            this.rbNop.TabIndex = 10;
            this.rbNop.TabStop = true;
            this.rbNop.Text = "NOP";
            this.rbNop.UseVisualStyleBackColor = true;
            // 
            // rbForceCdOrDvdBoot
            // 
            this.rbForceCdOrDvdBoot.AutoSize = true;
            this.rbForceCdOrDvdBoot.Location = new System.Drawing.Point(20, 150);
            this.rbForceCdOrDvdBoot.Name = "rbForceCdOrDvdBoot";
            this.rbForceCdOrDvdBoot.Size = new System.Drawing.Size(123, 17);
            this.rbForceCdOrDvdBoot.TabIndex = 8;
            this.rbForceCdOrDvdBoot.Text = "Force CD/DVD Boot";
            this.rbForceCdOrDvdBoot.UseVisualStyleBackColor = true;
            // 
            // rbForceDiagnosticBoot
            // 
            this.rbForceDiagnosticBoot.AutoSize = true;
            this.rbForceDiagnosticBoot.Location = new System.Drawing.Point(20, 89);
            this.rbForceDiagnosticBoot.Name = "rbForceDiagnosticBoot";
            this.rbForceDiagnosticBoot.Size = new System.Drawing.Size(130, 17);
            this.rbForceDiagnosticBoot.TabIndex = 6;
            this.rbForceDiagnosticBoot.Text = "Force Diagnostic Boot";
            this.rbForceDiagnosticBoot.UseVisualStyleBackColor = true;
            // 
            // rbForceHardDriveBoot
            // 
            this.rbForceHardDriveBoot.AutoSize = true;
            this.rbForceHardDriveBoot.Location = new System.Drawing.Point(20, 68);
            this.rbForceHardDriveBoot.Name = "rbForceHardDriveBoot";
            this.rbForceHardDriveBoot.Size = new System.Drawing.Size(129, 17);
            this.rbForceHardDriveBoot.TabIndex = 2;
            this.rbForceHardDriveBoot.Text = "Force Hard-drive Boot";
            this.rbForceHardDriveBoot.UseVisualStyleBackColor = true;
            // 
            // rbForcePxeBoot
            // 
            this.rbForcePxeBoot.AutoSize = true;
            this.rbForcePxeBoot.Location = new System.Drawing.Point(20, 48);
            this.rbForcePxeBoot.Name = "rbForcePxeBoot";
            this.rbForcePxeBoot.Size = new System.Drawing.Size(101, 17);
            this.rbForcePxeBoot.TabIndex = 0;
            this.rbForcePxeBoot.Text = "Force PXE Boot";
            this.rbForcePxeBoot.UseVisualStyleBackColor = true;
            // 
            // gbProcedure
            // 
            this.gbProcedure.Controls.Add(this.tbProcedure);
            this.gbProcedure.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.gbProcedure.Location = new System.Drawing.Point(20, 25);
            this.gbProcedure.Name = "gbProcedure";
            this.gbProcedure.Size = new System.Drawing.Size(472, 97);
            this.gbProcedure.TabIndex = 0;
            this.gbProcedure.TabStop = false;
            this.gbProcedure.Text = "Procedure";
            // 
            // tbProcedure
            // 
            this.tbProcedure.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.tbProcedure.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbProcedure.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.tbProcedure.Location = new System.Drawing.Point(6, 13);
            this.tbProcedure.Name = "tbProcedure";
            this.tbProcedure.ReadOnly = true;
            this.tbProcedure.Size = new System.Drawing.Size(465, 78);
            this.tbProcedure.TabIndex = 0;
            this.tbProcedure.Text = resources.GetString("tbProcedure.Text");
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnOk.Location = new System.Drawing.Point(232, 610);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(106, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "Perform Boot";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // rbBIOSPause
            // 
            this.rbBIOSPause.AutoSize = true;
            this.rbBIOSPause.Location = new System.Drawing.Point(20, 108);
            this.rbBIOSPause.Name = "rbBIOSPause";
            this.rbBIOSPause.Size = new System.Drawing.Size(83, 17);
            this.rbBIOSPause.TabIndex = 12;
            this.rbBIOSPause.Text = "BIOS Pause";
            this.rbBIOSPause.UseVisualStyleBackColor = true;
            // 
            // BootOptionsUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(549, 649);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnOk);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BootOptionsUI";
            this.Padding = new System.Windows.Forms.Padding(25, 25, 25, 45);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Remote Control Power Reset using Boot Options";
            this.innerPane1.ResumeLayout(false);
            this.innerPane1.PerformLayout();
            this.gbSystemFirmwareCapabilities.ResumeLayout(false);
            this.gbSystemFirmwareCapabilities.PerformLayout();
            this.gbSpecialCommands.ResumeLayout(false);
            this.gbSpecialCommands.PerformLayout();
            this.gbProcedure.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
