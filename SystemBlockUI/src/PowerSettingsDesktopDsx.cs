/*
 * Edits the low-power settings (Deep Sx or SUS well down) of the SystemBlock inside a
 * configuration entity, as a page plugged in through the IConfigControl extension point.
 * LoadDataFromEntity fills the policy list by platform version, shows the server-only controls,
 * and sets the radio buttons from the stored LowPowerEnabled and LowPowerPolicyInBios values.
 * SaveDataToEntity maps the chosen controls back into the same block through ExportDataToSut. The
 * radio button handlers switch between the policy combo and the SUS panel, and the refresh button
 * reads the policy from the remote system's BIOS and shows it through DeepSxConfiguration. _block
 * is looked up from _entity on each use, so its users rely on LoadDataFromEntity having stored an
 * entity.
 */
using System;
using System.Windows.Forms;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using PowerDataStructure;
using AMT_SW_GUI;
using log4net;
using Mono.Addins;
using Utils.Exceptions;
using Utils;
using PetsPowerDataStructure;
using RemoteUtils;
using APSCommon.General;

namespace SystemBlockUI
{
    [Extension(typeof(IConfigControl))]
    public partial class PowerSettingsDesktopDsx : UserControl, IConfigControl
    {
        private static readonly ILog DebugLog = LogManager.GetLogger(typeof(PowerSettingsDesktopDsx));
        private GenericEntity _entity;
        /// <summary>
        /// These strings are both the combo items and the switch keys in ExportDataToSut and
        /// DeepSxConfiguration, so renaming one changes what is saved and loaded.
        /// </summary>
        private const string DEEP_SX_DISABLED = "DISABLED";
        private const string DEEP_S5_DESKTOP_Workstation = "S5_AC_DESKTOP_Workstation";
        private const string DEEP_S5_S4_DESKTOP_Workstation = "S5_S4_AC_DESKTOP_Workstation";
        public PowerSettingsDesktopDsx()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Disabling the UserControl also makes every child control unusable, without changing each
        /// child's own Enabled value.
        /// </summary>
        public void AllowEditing(bool allowEditing)
        {
            Enabled = allowEditing;
        }

        /// <summary>
        /// Returns false only when no SystemBlock is found; once past that check it returns true,
        /// even when the switch below throws and the exception is only logged.
        /// </summary>
        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            _entity = entity;
            var localBlock = _block;

            if (_entity == null || localBlock == null)
                return false;

            // Clearing first keeps repeated loads from adding the same items twice.
            cb_S4S5_policy.Items.Clear();

            // The comparison depends on the order of the PlatformVersion values. From Piketon630 on, the
            // S5-only entry is not offered.
            if ((int)localBlock.PlatformData.Platform >= (int)PlatformVersion.Piketon630)
            {
                cb_S4S5_policy.Items.Add(DEEP_SX_DISABLED);
                cb_S4S5_policy.Items.Add(DEEP_S5_S4_DESKTOP_Workstation);
            }
            else
            {
                cb_S4S5_policy.Items.Add(DEEP_SX_DISABLED);
                cb_S4S5_policy.Items.Add(DEEP_S5_DESKTOP_Workstation);
                cb_S4S5_policy.Items.Add(DEEP_S5_S4_DESKTOP_Workstation);
            }

            // The SUS well controls need a Whitley or later server; the check below is strictly
            // later than Whitley, so a Whitley server shows the SUS controls but not the S4/S5
            // checkbox.
            if (((int)localBlock.PlatformData.Platform >= (int)PlatformVersion.Whitley &&
                localBlock.PlatformData.PlatformType == PlatformType.Server))
            {
                rb_SUSWellDown.Visible = true;
                panelSUSradioButtons.Visible = true;
            }
            else
            {
                rb_SUSWellDown.Visible = false;
                panelSUSradioButtons.Visible = false;
            }

            if ((int)localBlock.PlatformData.Platform > (int)PlatformVersion.Whitley &&
                localBlock.PlatformData.PlatformType == PlatformType.Server)
            {
                gbxDontDistinguishS4S5.Visible = true;
                chkNoDistinguish.Checked = localBlock.PlatformData.DontDistinguishS4S5;
            }
            else
            {
                gbxDontDistinguishS4S5.Visible = false;
            }

            // Selects the DISABLED item so the LOW_POWER_DISABLE case below needs only to set the
            // radio buttons.
            if (localBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.LOW_POWER_DISABLE)
            {
                cb_S4S5_policy.Text = DEEP_SX_DISABLED;
            }

            try
            {
                switch (localBlock.PlatformData.LowPower.LowPowerEnabled)
                {
                    // Checking rb_DeepSx raises its handler only if it was not already checked;
                    // DeepSxConfiguration then picks the combo item from the stored BIOS policy.
                    case LowPowerConfiguration.S4_S5_LOW_POWER_ENABLE:
                        panelSUSradioButtons.Enabled = false;
                        rb_DeepSx.Checked = true;
                        DeepSxConfiguration(localBlock.PlatformData.LowPower.LowPowerPolicyInBios);
                        break;

                    case LowPowerConfiguration.SUS_WELL_UP_DOWN_ENABLE:
                    case LowPowerConfiguration.DISABLE_SUS_WELL_UP_DOWN:
                        // rb_SUSWellDown and rb_DeepSx share the control itself as their parent,
                        // so checking one unchecks the other and both CheckedChanged handlers may
                        // run.
                        rb_SUSWellDown.Checked = true;
                        cb_S4S5_policy.Enabled = false;
                        btnRefresh.Enabled = false;
                        // The Enabled radio is chosen only for SUS_WELL_UP_DOWN_ENABLE with a
                        // policy other than DISABLE_LOW_POWER_POLICY; for example,
                        // SUS_WELL_UP_DOWN_ENABLE with DISABLE_LOW_POWER_POLICY shows as Disabled,
                        // as does every DISABLE_SUS_WELL_UP_DOWN value.
                        if (localBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.SUS_WELL_UP_DOWN_ENABLE &&
                            localBlock.PlatformData.LowPower.LowPowerPolicyInBios != LowPowerPolicy.DISABLE_LOW_POWER_POLICY)
                        {
                            rb_SUSWellDownEnabled.Checked = true;
                            rb_SUSWellDownDisabled.Checked = false;
                        }
                        else
                        {
                            rb_SUSWellDownEnabled.Checked = false;
                            rb_SUSWellDownDisabled.Checked = true;
                        }

                        // Only S5_S4_AC_DESKTOP_Workstation selects "S4 and S5"; every other
                        // policy, including DISABLE_LOW_POWER_POLICY, selects "S5 only".
                        if (localBlock.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S5_S4_AC_DESKTOP_Workstation)
                            rb_S4S5.Checked = true;
                        else
                            rb_S5Only.Checked = true;
                        // When SUS well down is disabled the S4/S5 choice is greyed out, matching
                        // ExportDataToSut, which ignores it in that case.
                        UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked);
                        break;

                    case LowPowerConfiguration.LOW_POWER_DISABLE:
                        // Shown as Deep Sx with the DISABLED policy set above.
                        panelSUSradioButtons.Enabled = false;
                        rb_DeepSx.Checked = true;
                        break;

                    // Every other value lands here. The exception is only
                    // logged, and the method still returns true.
                    default:
                        throw new ArgumentOutOfRangeException("entity");
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(DebugLog);
            }

            return true;
        }

        private void UpdateGuIonSusWellUsageChange(bool disabled)
        {
            rb_S4S5.Enabled = !disabled;
            rb_S5Only.Enabled = !disabled;
        }

        /// <summary>
        /// Writes straight into the entity's SystemBlock; there is no separate copy to commit
        /// later.
        /// </summary>
        public bool SaveDataToEntity()
        {
            return ExportDataToSut();
        }

        /// <summary>
        /// The page applies only to Server and Desktop platforms.
        /// </summary>
        public bool PreRequisite()
        {
            if (_block.PlatformData.PlatformType == PlatformType.Server ||
                _block.PlatformData.PlatformType == PlatformType.Desktop)
                return true;
            return false;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        /// <summary>
        /// Only the Deep Sx mode is checked: it needs a non-empty policy text. In every other case
        /// the error icon on the label is cleared and msg stays empty.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            bool isValid = true;
            msg = string.Empty;

            if (rb_DeepSx.Checked && string.IsNullOrEmpty(cb_S4S5_policy.Text))
            {
                msg = "You must choose Deep S4 / S5 policy";
                GeneralValidateError(l_powerPolicy, msg);
                isValid = false;
            }
            else
            {
                CancelErrorProvider(l_powerPolicy);
            }

            return isValid;
        }

        public string GetPageTitle()
        {
            return "Power Settings";
        }


        /// <summary>
        /// Starts from Deep Sx with AC as the power source and then overwrites these values for the
        /// mode shown. If the SUS panel is disabled, or neither SUS radio is checked, the defaults
        /// stay in place and LowPowerPolicyInBios keeps its earlier value. The SUS branches return
        /// early, so DontDistinguishS4S5 is written only on the other paths. Any exception is
        /// logged and reported as false.
        /// </summary>
        private bool ExportDataToSut()
        {
            try
            {
                _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.S4_S5_LOW_POWER_ENABLE;
                _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.AC;

                if (rb_DeepSx.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.S4_S5_LOW_POWER_ENABLE;

                    switch (cb_S4S5_policy.Text)
                    {

                        case DEEP_SX_DISABLED:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.DISABLE_LOW_POWER_POLICY;
                            break;
                        case DEEP_S5_DESKTOP_Workstation:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5_AC_DESKTOP_Workstation;
                            break;
                        case DEEP_S5_S4_DESKTOP_Workstation:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5_S4_AC_DESKTOP_Workstation;
                            break;
                        // Text that matches none of the constants, such as an empty selection, is
                        // saved as UNDEFINED.
                        default:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.UNDEFINED;
                            break;
                    }
                }
                else if (rb_SUSWellDown.Checked)
                {
                    if (panelSUSradioButtons.Enabled)
                    {
                        if (rb_SUSWellDownEnabled.Checked)
                        {
                            // "S5 only" and "S4 and S5" map to the two AC desktop policies; the
                            // power source keeps the AC value set above.
                            _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.SUS_WELL_UP_DOWN_ENABLE;
                            if (rb_S4S5.Checked)
                                _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5_S4_AC_DESKTOP_Workstation;
                            else
                                _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5_AC_DESKTOP_Workstation;
                            return true;
                        }
                        else if (rb_SUSWellDownDisabled.Checked)
                        {
                            // Disabling SUS well down also clears the BIOS policy and sets the
                            // power source to UNDEFINED.
                            _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.DISABLE_SUS_WELL_UP_DOWN;
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.DISABLE_LOW_POWER_POLICY;
                            _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.UNDEFINED;
                            return true;
                        }
                    }
                }

                // A hidden checkbox always saves false, so a stale true is not kept for platforms
                // that do not show it.
                if (gbxDontDistinguishS4S5.Visible)
                {
                    _block.PlatformData.DontDistinguishS4S5 = chkNoDistinguish.Checked;
                }
                else
                {
                    _block.PlatformData.DontDistinguishS4S5 = false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(DebugLog);
                return false;
            }
        }

        private void GeneralValidateError(Control control, string msg)
        {
            this.errorProvider1.SetError(control, msg);
        }

        /// <summary>
        /// An empty message removes the ErrorProvider icon from the control.
        /// </summary>
        private void CancelErrorProvider(Control control)
        {
            this.errorProvider1.SetError(control, "");
        }

        /// <summary>
        /// Runs on both checking and unchecking. For an APS2 power provider, checking Deep Sx is
        /// refused. Unchecking it raises this handler again with Checked false, which then disables
        /// the combo, label and refresh button. The SUS panel is disabled on every path that gets
        /// past the APS2 check.
        /// </summary>
        private void CbDeepS4S5EnableCheckedChanged(object sender, EventArgs e)
        {
            var localDeviceBlock = _entity.Blocks.GetBlock(typeof(DeviceBlock)) as DeviceBlock;
            if (localDeviceBlock != null && rb_DeepSx.Checked && localDeviceBlock.Aps.ProviderType == PowerProviderType.APS2)
            {
                MessageManager.ShowErrorMessage("Note that APS 2 does not support testing Deep Sx states", "Illegal Data");
                rb_DeepSx.Checked = false;
                return;
            }

            this.cb_S4S5_policy.Enabled = rb_DeepSx.Checked;
            this.l_powerPolicy.Enabled = rb_DeepSx.Checked;
            btnRefresh.Enabled = rb_DeepSx.Checked;
            panelSUSradioButtons.Enabled = false;
        }

        /// <summary>
        /// Does not read Checked, so it runs the same way when the button is checked and when it is
        /// unchecked.
        /// </summary>
        private void rb_SUSWellDown_CheckedChanged(object sender, EventArgs e)
        {
            cb_S4S5_policy.Enabled = false;
            l_powerPolicy.Enabled = false;
            panelSUSradioButtons.Enabled = true;
        }

        /// <summary>
        /// Reads the policy from the remote system only after a successful ping and a positive
        /// agent check; if the agent check returns false, nothing is shown. Only the combo is
        /// updated, and nothing is saved until SaveDataToEntity runs.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (_entity == null || _block == null)
                return;

            if (_block.PlatformData.PlatformID == null)
                return;

            Cursor.Current = Cursors.WaitCursor;

            // With no default host network the address is empty, and that is what gets pinged.
            string sutOsAddress = _block.OsData.HostNetworks.Default?.Address ?? string.Empty;
            bool result  = Pinger.SendPing(sutOsAddress, Pinger.PingDestination.Wan);

            if (result)
            {
                try
                {
                    bool isAgentServiceAvailable = new PETSServicesClient(_entity,null,null).IsAgentServiceAvailable(2000, 10);

                    if (isAgentServiceAvailable)
                    {
                        try
                        {
                            PowerSource sutLowPowerSourcePolicy;
                            LowPowerPolicy sutLowPowerPolicy = RemoteSutInformation.GetPowerSettings(_entity,
                                out sutLowPowerSourcePolicy, _block.PlatformData.PlatformID, _block.PlatformData.PlatformType);
                            DeepSxConfiguration(sutLowPowerPolicy);
                        }
                        catch
                        {
                            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.MessageBox, "Can't get DeepSx configuration from SUTs bios");
                        }
                    }
                }
                catch
                {
                    UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.MessageBox, "There is no connectivity to local agent");

                }
            }
            else
            {
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.MessageBox, "There is no response to ping from SUT");
            }

            Cursor.Current = Cursors.Default;
        }

        private void btnRefresh_MouseHover(object sender, EventArgs e)
        {
            ttipRefresh.SetToolTip(btnRefresh, "Get DeepSx configuration from SUTs bios");
        }

        /// <summary>
        /// Maps a BIOS policy to a combo item; any policy other than the two AC desktop ones,
        /// including UNDEFINED, shows DISABLED. For example, S5_S4_AC_DESKTOP_Workstation selects
        /// "S5_S4_AC_DESKTOP_Workstation".
        /// </summary>
        private void DeepSxConfiguration(LowPowerPolicy sutLowPowerPolicy)
        {
            switch (sutLowPowerPolicy)
            {

                case LowPowerPolicy.S5_AC_DESKTOP_Workstation:
                    cb_S4S5_policy.Text = DEEP_S5_DESKTOP_Workstation;
                    break;
                case LowPowerPolicy.S5_S4_AC_DESKTOP_Workstation:
                    cb_S4S5_policy.Text = DEEP_S5_S4_DESKTOP_Workstation;
                    break;
                default:
                    cb_S4S5_policy.Text = DEEP_SX_DISABLED;
                    break;
            }
        }

        /// <summary>
        /// Looked up again on every access, so it always reflects the current _entity and
        /// dereferences it without a null check.
        /// </summary>
        private SystemBlock _block => _entity.Blocks.GetBlock<SystemBlock>();
    }
}
